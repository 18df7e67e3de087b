/*
 * Drives the asset register services through their public calls and checks both status codes and
 * the names the services join in. The `Asset` and `Type` helpers build fixtures, and each test
 * inserts rows and reads them back through `Get`. The tests cover asset CRUD, site scoping, asset
 * numbering, the asset type and brand lists, standards and breakdown reports. The services do not
 * share failure codes: the asset service answers 500 for an empty result or a bad code, the type
 * service answers 400, 302 or 404, and the brand and standard services mix 400 and 302.
 */
using System;
using System.Linq;
using ItServiceV1.Service.Ams;
using ItServiceV1.ViewModel.Ams;
using Xunit;

namespace ItServiceV1.Tests
{
    public class AmsRegisterTests : TestBase
    {
        /// <summary>
        /// Each default here is picked up by a later assertion. Status `2F` is listed as
        /// `Tersedia`, category `IT` as `Aset IT`, and type `LPT` is resolved through the type
        /// table. When no `received` date is given, a fixed date is used so that numbering stays
        /// stable.
        /// </summary>
        private static AssetViewModel Asset(string code, string site = "JKT", string status = "2F", string type = "LPT", DateTime? received = null) =>
            new AssetViewModel
            {
                asset_num = code, asset_name = "Laptop " + code, asset_status = status, asset_category = "IT", type_code = type,
                asset_site = site, asset_location = "Office", asset_received = received ?? new DateTime(2026, 1, 5), created_by = "1001"
            };

        /// <summary>
        /// The helper asserts 200 at once, so a failed setup fails on this line and not later as a
        /// missing joined `type_name`.
        /// </summary>
        private static void Type(string code, string name) =>
            Assert.Equal(200, new AssetTypeService().Insert(new AssetTypeViewModel { type_code = code, type_name = name }).StatusCode);

        [Fact]
        public void AssetRegister_InsertGetUpdateGetByUsedByDelete()
        {
            // Employee 2001 must exist before the update sets `used_by`. The holder's name, level
            // text and site are all read from this row.
            Employee("2001", "Rina", dept: "OPS", site: "TBN", kodeJb: "SPV");
            // Without this type row, `listed.type_name` would not resolve to `Laptop`.
            Type("LPT", "Laptop");
            var service = new AssetService();

            Assert.Equal(200, service.Insert(Asset("57-BSS-0126")).StatusCode);
            // `Get` takes the session site, a chosen site, a free-asset flag and an asset number.
            // A JKT session with an empty chosen site lists only the JKT assets.
            var listed = service.Get("JKT", "", null, null).Value.Single();
            Assert.Equal("Laptop", listed.type_name);
            Assert.Equal("Tersedia", listed.status_name);
            Assert.Equal("Aset IT", listed.category_name);

            // `Update` is keyed by `asset_num`. The same code with status `1U` and a holder
            // rewrites the stored row.
            var changed = Asset("57-BSS-0126", status: "1U");
            changed.used_by = "2001";
            Assert.Equal(200, service.Update(changed).StatusCode);
            var held = service.Get("JKT", "", null, "57-BSS-0126").Value.Single();
            Assert.Equal("Rina", held.used_name);
            // The employee's level code `SPV` comes back as `Jabatan SPV`. `used_site` is the
            // holder's site (TBN), not the asset's site (JKT).
            Assert.Equal("Jabatan SPV", held.used_level_desc);
            Assert.Equal("TBN", held.used_site);
            Assert.Equal("57-BSS-0126", service.GetByUsedBy("2001").Value.asset_num);

            Assert.Equal(200, service.Delete(changed).StatusCode);
            // After the only asset is deleted, both `Get` and `GetByUsedBy` report 500 rather than
            // an empty list.
            Assert.Equal(500, service.Get("JKT", "", null, null).StatusCode);
            Assert.Equal(500, service.GetByUsedBy("2001").StatusCode);

            // The holder 9999 has no employee row. The asset is still listed, with a null
            // `used_name`, so the holder lookup does not filter rows out.
            var departed = Asset("58-BSS-0126");
            departed.used_by = "9999";
            service.Insert(departed);
            Assert.Null(service.Get("JKT", "", null, "58-BSS-0126").Value.Single().used_name);
        }

        [Fact]
        public void AssetInsertUpdateDelete_RejectADuplicateOrUnknownCode()
        {
            var service = new AssetService();
            service.Insert(Asset("57-BSS-0126"));

            // A duplicate insert, an update of an unknown code and a delete of an unknown code all
            // return the same 500.
            Assert.Equal(500, service.Insert(Asset("57-BSS-0126")).StatusCode);
            Assert.Equal(500, service.Update(Asset("99-BSS-0126")).StatusCode);
            Assert.Equal(500, service.Delete(Asset("99-BSS-0126")).StatusCode);
        }

        [Fact]
        public void AssetGet_SessionSiteJktMayChooseASite_FlagOneKeepsFreeAssets_IdFilters()
        {
            var service = new AssetService();
            service.Insert(Asset("1-BSS-0126", site: "JKT"));
            service.Insert(Asset("2-BSS-0126", site: "JKT", status: "1U"));
            service.Insert(Asset("3-BSS-0126", site: "TBN"));

            // Three assets are placed at two sites with two statuses, so one fixture shows site
            // scoping, the status flag and the number filter.
            Assert.Equal(new[] { "1-BSS-0126", "2-BSS-0126" }, service.Get("JKT", "", null, null).Value.Select(x => x.asset_num).OrderBy(x => x));
            // A JKT session may pick another site: choosing TBN returns only the TBN asset.
            Assert.Equal("3-BSS-0126", service.Get("JKT", "TBN", null, null).Value.Single().asset_num);
            // Any other session keeps its own site. A TBN session that asks for JKT still gets
            // only the TBN asset.
            Assert.Equal("3-BSS-0126", service.Get("TBN", "JKT", null, null).Value.Single().asset_num);
            // Flag "1" drops asset 2, whose status is `1U`, and keeps asset 1, whose status is
            // `2F`.
            Assert.Equal("1-BSS-0126", service.Get("JKT", "", "1", null).Value.Single().asset_num);
            // A null chosen site behaves like an empty one. Flag "0" applies no status filter, so
            // only the number picks asset 2.
            Assert.Equal("2-BSS-0126", service.Get("JKT", null, "0", "2-BSS-0126").Value.Single().asset_num);
            // An empty asset number is not treated like null. It is applied as a filter that
            // matches nothing, so the call gives 500.
            Assert.Equal(500, service.Get("JKT", "", null, "").StatusCode);
        }

        [Fact]
        public void GenerateNoAset_ContinuesFromTheHighestCounter()
        {
            var service = new AssetService();
            // Only `asset_received` is set, because the generator reads nothing else from the
            // model here.
            var july = new AssetViewModel { asset_received = new DateTime(2026, 7, 9) };
            // With no assets stored, the counter starts at 1. The suffix is the received month and
            // two-digit year, so July of '26 gives `0726`.
            Assert.Equal("1-BSS-0726", service.GenerateNoAset(july));

            service.Insert(Asset("57-BSS-0326", received: new DateTime(2026, 3, 1)));
            service.Insert(Asset("58-BSS-0126", received: new DateTime(2026, 1, 1)));
            service.Insert(Asset("12-BSS-0126", received: new DateTime(2026, 1, 1)));

            // Stored counters are 57, 58 and 12 with different suffixes. The highest, 58, plus one
            // gives 59, and the suffix still comes from the model's own month.
            Assert.Equal("59-BSS-0726", service.GenerateNoAset(july));
        }

        [Fact]
        public void AssetTypes_InsertGetUpdateDelete()
        {
            var service = new AssetTypeService();
            // An empty type table answers 404, not an empty list.
            Assert.Equal(404, service.Get().StatusCode);

            Type("LPT", "Laptop");
            // `Update` finds the type by `type_code` and replaces its name.
            Assert.Equal(200, service.Update(new AssetTypeViewModel { type_code = "LPT", type_name = "Notebook" }).StatusCode);
            Assert.Equal("Notebook", service.Get().Value.Single().type_name);

            Assert.Equal(200, service.Delete(new AssetTypeViewModel { type_code = "LPT" }).StatusCode);
            Assert.Equal(404, service.Get().StatusCode);
        }

        [Fact]
        public void AssetTypeInsert_RejectsMissingFieldsAndDuplicates_UpdateDeleteRejectUnknownCode()
        {
            Type("LPT", "Laptop");
            var service = new AssetTypeService();

            // A missing code or an empty name gives 400. A duplicate code, or a duplicate name
            // under a new code, gives 302.
            Assert.Equal(400, service.Insert(new AssetTypeViewModel { type_name = "PC" }).StatusCode);
            Assert.Equal(400, service.Insert(new AssetTypeViewModel { type_code = "PC", type_name = "" }).StatusCode);
            Assert.Equal(302, service.Insert(new AssetTypeViewModel { type_code = "LPT", type_name = "PC" }).StatusCode);
            Assert.Equal(302, service.Insert(new AssetTypeViewModel { type_code = "PC", type_name = "Laptop" }).StatusCode);
            // Updating or deleting an unknown type code answers 404.
            Assert.Equal(404, service.Update(new AssetTypeViewModel { type_code = "PC", type_name = "PC" }).StatusCode);
            Assert.Equal(404, service.Delete(new AssetTypeViewModel { type_code = "PC" }).StatusCode);
        }

        [Fact]
        public void AssetBrands_InsertGetUpdateDelete_WithDuplicateAndUnknownCodes()
        {
            var service = new AssetMerkService();
            // The brand service reports an empty list as 400, while the type service uses 404.
            Assert.Equal(400, service.Get().StatusCode);

            Assert.Equal(200, service.Insert(new AssetMerkViewModel { merk_code = "LNV", merk_name = "Lenovo" }).StatusCode);
            Assert.Equal(302, service.Insert(new AssetMerkViewModel { merk_code = "LNV", merk_name = "Lenovo" }).StatusCode);
            Assert.Equal(200, service.Update(new AssetMerkViewModel { merk_code = "LNV", merk_name = "Lenovo Group" }).StatusCode);
            Assert.Equal("Lenovo Group", service.Get().Value.Single().merk_name);
            // An unknown brand code on update gives 302, and so does deleting a brand that was
            // already removed.
            Assert.Equal(302, service.Update(new AssetMerkViewModel { merk_code = "HP", merk_name = "HP" }).StatusCode);

            Assert.Equal(200, service.Delete(new AssetMerkViewModel { merk_code = "LNV" }).StatusCode);
            Assert.Equal(302, service.Delete(new AssetMerkViewModel { merk_code = "LNV" }).StatusCode);
        }

        [Fact]
        public void Standards_InsertGetUpdateDelete_WithFiltersAndDuplicates()
        {
            Type("LPT", "Laptop");
            var service = new StandardizationService();
            // This standard carries all the key fields. Inserting the same values twice is
            // rejected with 302.
            var standard = new StandardizationViewModel { type_code = "LPT", standard_dept = "IT", standard_lvl = "STF", lvl_name = "Staff", standard_site = "JKT", standard_spec = "i5, 16GB" };

            Assert.Equal(200, service.Insert(standard).StatusCode);
            Assert.Equal(302, service.Insert(standard).StatusCode);
            // A second standard for another department is stored, which the count of 2 below
            // confirms.
            service.Insert(new StandardizationViewModel { type_code = "LPT", standard_dept = "OPS", standard_lvl = "STF", standard_spec = "i3" });

            // `Get(dept, id)` with both null lists every standard.
            Assert.Equal(2, service.Get(null, null).Value.Count);
            var it = service.Get("IT", null).Value.Single();
            Assert.Equal("Laptop", it.type_name);
            // The `id` is assigned by the service on insert and can then be used as the only
            // filter.
            Assert.Equal(it.id, service.Get(null, it.id).Value.Single().id);
            Assert.Equal(404, service.Get("HR", null).StatusCode);

            it.standard_spec = "i7, 32GB";
            Assert.Equal(200, service.Update(it).StatusCode);
            Assert.Equal("i7, 32GB", service.Get("IT", null).Value.Single().standard_spec);
            // An unknown `id` gives 400 on update. Deleting a standard that is already gone also
            // gives 400.
            Assert.Equal(400, service.Update(new StandardizationViewModel { id = "nope" }).StatusCode);

            Assert.Equal(200, service.Delete(it).StatusCode);
            Assert.Equal(400, service.Delete(it).StatusCode);
        }

        /// <summary>
        /// The helper sets IT acceptance to true and HR validation to false, so the two flags read
        /// as accepted and rejected. It also fills every field that `Insert` requires.
        /// </summary>
        private static AssetBreakdownViewModel Breakdown(string asset) =>
            new AssetBreakdownViewModel
            {
                reported_by = "2001", reported_dept = "OPS", reported_site = "TBN", reported_level = "SPV", type_code = "LPT", asset_number = asset,
                breakdown_desc = "Layar mati", breakdown_chronology = "Jatuh dari meja", is_accepted = true, accepted_by = "3001", is_hr_valid = false, hr_valid_by = "4001"
            };

        [Fact]
        public void BreakdownReports_InsertAndGetWithNamesAndFlags()
        {
            Employee("2001", "Rina", dept: "OPS", site: "TBN", kodeJb: "SPV");
            Employee("3001", "Andi");
            Employee("4001", "Hana", dept: "HR");
            Type("LPT", "Laptop");
            // The asset is placed at TBN so that the report's `asset_site` can be seen to come
            // from the asset row.
            new AssetService().Insert(Asset("57-BSS-0126", site: "TBN"));
            var service = new AssetBreakdownService();

            Assert.Equal(200, service.Insert(Breakdown("57-BSS-0126")).StatusCode);
            // `Get(session site, chosen site, dept)` from a JKT session with empty filters returns
            // every report.
            var result = service.Get("JKT", "", "");

            Assert.Equal(200, result.StatusCode);
            Assert.Equal(AppMessageSuccess, result.StatusMessage);
            var report = result.Value.Single();
            // The report number ends with the current year and a seven-digit counter. The first
            // report gets `/0000001`.
            Assert.EndsWith("/" + DateTime.Now.Year + "/0000001", report.breakdown_number);
            Assert.Equal("Rina", report.reported_name);
            Assert.Equal("Jabatan SPV", report.reported_level_desc);
            Assert.Equal("Laptop", report.type_name);
            Assert.Equal("TBN", report.asset_site);
            // `accepted_flag` and `hr_valid_flag` are text derived from the booleans set in
            // `Breakdown`. `hr_valid_name` is resolved from `hr_valid_by`.
            Assert.Equal("DITERIMA OLEH IT", report.accepted_flag);
            Assert.Equal("DITOLAK OLEH HR", report.hr_valid_flag);
            Assert.Equal("Hana", report.hr_valid_name);
        }

        private const string AppMessageSuccess = BssCoreV2.Localization.AppMessage.CORE_GET_SUCCESS;

        [Fact]
        public void BreakdownGet_FiltersByDeptAndSessionSite()
        {
            var service = new AssetBreakdownService();
            service.Insert(Breakdown("57-BSS-0126"));

            // The report is at site TBN for department OPS. A TBN session filtered on OPS finds
            // it, a JKT session filtered on HR gets a null `Value`, and an SBY session also gets
            // null.
            Assert.Single(service.Get("TBN", "", "OPS").Value);
            Assert.Null(service.Get("JKT", "", "HR").Value);
            Assert.Null(service.Get("SBY", "", "").Value);
        }

        [Fact]
        public void BreakdownInsert_RejectsEachMissingField()
        {
            var service = new AssetBreakdownService();
            // Each action blanks exactly one required field on a fresh model, and each one must be
            // rejected with 400.
            Action<AssetBreakdownViewModel>[] blanks =
            {
                m => m.reported_by = "", m => m.asset_number = null, m => m.breakdown_chronology = "",
                m => m.breakdown_desc = null, m => m.is_accepted = null, m => m.is_hr_valid = null
            };
            foreach (var blank in blanks)
            {
                var model = Breakdown("57-BSS-0126");
                blank(model);
                Assert.Equal(400, service.Insert(model).StatusCode);
            }
            // The null `Value` shows that none of the rejected reports was stored.
            Assert.Null(service.Get("JKT", "", "").Value);
        }

        [Fact]
        public void GenerateBreakdownNumber_CountsThisYearsReports()
        {
            var service = new AssetBreakdownService();
            var year = DateTime.Now.Year;
            // The number counts this year's reports plus one. After nine inserts it reads
            // `0000010`, which shows the width stays at seven digits. The asset "1" does not
            // exist, yet the inserts still succeed.
            Assert.EndsWith("/" + year + "/0000001", service.GenerateBreakdownNumber(Breakdown("1")));

            for (var i = 0; i < 9; i++) service.Insert(Breakdown("1"));

            Assert.EndsWith("/" + year + "/0000010", service.GenerateBreakdownNumber(Breakdown("1")));
        }
    }
}
