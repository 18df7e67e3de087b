/*
 * Walks equipment requests through `RequestService`, from submission with attached files through
 * role-scoped listing to the staged approval chain. At the IT stage the request either creates a
 * new asset or reuses a stock one, and that step also creates a handout. Handout numbering and the
 * dashboard counts in `HomeService` are checked against the rows these steps produce. The
 * constructor seeds employees at two sites, type `LPT` and one asset in use at TBN. The `Submit`,
 * `Read` and `Process` helpers chain insert, read-back and per-level update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HrLibraryV1.Layer;
using HrLibraryV1.Model.Erp;
using ItServiceV1.Service.Ams;
using ItServiceV1.ViewModel.Ams;
using Xunit;

namespace ItServiceV1.Tests
{
    public class RequestTests : TestBase
    {
        /// <summary>
        /// Request numbers and the new-asset suffix come from the current date. The tests compare
        /// against this one captured value.
        /// </summary>
        private static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// xUnit builds a new instance for each test, so this seeding runs before every test.
        /// </summary>
        public RequestTests()
        {
            Employee("2001", "Rina", dept: "OPS", site: "TBN");
            Employee("2002", "Doni", dept: "HR", site: "TBN");
            Employee("2003", "Eka", dept: "OPS", site: "JKT");
            Employee("3001", "Andi", dept: "IT", site: "JKT", kodeJb: "ITS");
            Assert.Equal(200, new AssetTypeService().Insert(new AssetTypeViewModel { type_code = "LPT", type_name = "Laptop" }).StatusCode);
            // This asset, with status `1U` and spec `i3, 4GB`, later serves as a previous asset's
            // spec, as a stock asset and as the counter 57 that a new asset continues from.
            Assert.Equal(200, new AssetService().Insert(new AssetViewModel
            {
                asset_num = "57-BSS-0126", asset_name = "Laptop lama", asset_status = "1U", asset_category = "IT", type_code = "LPT",
                asset_site = "TBN", asset_spec = "i3, 4GB", asset_received = new DateTime(2026, 1, 5)
            }).StatusCode);
        }

        /// <summary>
        /// The access code `SSS` is listed as `Staff Site`. Setting `req_owning` matters, because a
        /// null value is rejected with 404.
        /// </summary>
        private static RequestViewModel NewRequest(string nik, string site) =>
            new RequestViewModel { req_nik = nik, req_site = site, req_date = Today, req_acc = "SSS", type_code = "LPT", req_spec = "Laptop i5", req_owning = 1, created_by = nik };

        /// <summary>
        /// Both file names are required. Blanking either one makes `Insert` answer 404.
        /// </summary>
        private static RequestDetailViewModel Files() =>
            new RequestDetailViewModel { jobdesc_file = "jd.pdf", jobdesc_path = "/f/jd.pdf", so_file = "so.pdf", so_path = "/f/so.pdf", dept_by = "2009" };

        /// <summary>
        /// The number is generated before the insert, because `Insert` stores whatever number the
        /// model carries. The id is then found by listing as the requester with role `SSS`.
        /// </summary>
        private static string Submit(string nik, string site, string prevAsset = null)
        {
            var service = new RequestService();
            var model = NewRequest(nik, site);
            model.prev_asset = prevAsset;
            model.req_number = service.GenerateReqNumber(model);
            Assert.Equal(200, service.Insert(model, Files()).StatusCode);
            return service.Get(site, "SSS", nik, null).Value.Single(x => x.req_number == model.req_number).req_id;
        }

        /// <summary>
        /// The read runs as a JKT session with role `SIH` and NIK 3001, which submits no requests
        /// in these tests. The listing test shows that `SIH` skips only the passed NIK's own
        /// requests.
        /// </summary>
        private static RequestViewModel Read(string reqId) =>
            new RequestService().GetById("JKT", "SIH", "3001", "IT", reqId).Value.Single();

        /// <summary>
        /// The current model and detail are read, the caller changes them, and the result is
        /// written back. `levelId` names the approval stage being applied.
        /// </summary>
        private static void Process(string reqId, string levelId, Action<RequestViewModel, RequestDetailViewModel> decide)
        {
            var model = Read(reqId);
            var detail = model.req_detail;
            decide(model, detail);
            Assert.Equal(200, new RequestService().Update(model, detail, levelId).StatusCode);
        }

        /// <summary>
        /// Recommendation 1 makes IT processing create a new asset with this spec, numbered after
        /// the highest stored counter, and create a handout.
        /// </summary>
        private static void ItWithNewAsset(string reqId) => Process(reqId, "SIS", (m, d) =>
        {
            m.it_is_process = true; m.asset_recommendation = 1; m.asset_spec = "i5, 16GB"; m.it_processed_by = "3001";
        });

        private static List<string> Seen(string site, string role, string nik, string dept = null) =>
            new RequestService().Get(site, role, nik, dept).Value.Select(x => x.req_id).ToList();

        [Fact]
        public void GenerateReqNumber_CountsTheSitesRequestsOfTheYear()
        {
            var service = new RequestService();
            // The format is `FPA`, a four-digit per-site counter, `ddMMyyyy` and the site. The
            // first TBN request is `FPA0001`.
            var day = Today.ToString("ddMMyyyy");
            Assert.Equal("FPA0001-" + day + "-TBN", service.GenerateReqNumber(NewRequest("2001", "TBN")));

            Submit("2001", "TBN");

            Assert.Equal("FPA0002-" + day + "-TBN", service.GenerateReqNumber(NewRequest("2001", "TBN")));
            // After one TBN request, TBN moves to `0002` but JKT stays at `0001`, because the
            // counter is per site.
            Assert.Equal("FPA0001-" + day + "-JKT", service.GenerateReqNumber(NewRequest("2003", "JKT")));
        }

        [Fact]
        public void SubmitRequest_ShowsItWithDeptLevelPreviousAssetAndOutstandingFlags()
        {
            var id = Submit("2001", "TBN", prevAsset: "57-BSS-0126");

            var request = new RequestService().Get("TBN", "SSS", "2001", null).Value.Single();
            Assert.Equal(id, request.req_id);
            Assert.Equal("Rina", request.req_name);
            Assert.Equal("OPS", request.req_dept);
            Assert.Equal("Laptop", request.type_name);
            Assert.Equal("Staff Site", request.req_acc_desc);
            // The previous asset's spec is looked up from `prev_asset` 57. The other fields come
            // from the employee and type rows.
            Assert.Equal("i3, 4GB", request.prev_asset_spec);
            // The flags a freshly submitted request shows, before any stage has acted on it.
            Assert.Equal("OUTSTANDING VALIDASI", request.approval_flag);
            Assert.Equal("PENGAJUAN OUTSTANDING APPROVAL KABAG/KASI", request.dept_flag);
            Assert.Equal("jd.pdf", request.req_detail.jobdesc_file);
            Assert.Equal("Rina", Read(id).created_name);
        }

        [Fact]
        public void InsertRequest_RejectsMissingFieldsAndANumberThatExists()
        {
            var service = new RequestService();
            var model = NewRequest("2001", "TBN");
            // A fixed number lets the second insert collide: it answers 302. Missing NIK, owning,
            // job-description file or structure file each answer 404.
            model.req_number = "FPA0001";
            Assert.Equal(200, service.Insert(model, Files()).StatusCode);

            Assert.Equal(302, service.Insert(model, Files()).StatusCode);
            var noNik = NewRequest("", "TBN");
            Assert.Equal(404, service.Insert(noNik, Files()).StatusCode);
            var noOwning = NewRequest("2001", "TBN");
            noOwning.req_owning = null;
            Assert.Equal(404, service.Insert(noOwning, Files()).StatusCode);
            var noJobdesc = Files();
            noJobdesc.jobdesc_file = "";
            Assert.Equal(404, service.Insert(NewRequest("2001", "TBN"), noJobdesc).StatusCode);
            var noStructure = Files();
            noStructure.so_file = null;
            Assert.Equal(404, service.Insert(NewRequest("2001", "TBN"), noStructure).StatusCode);
            // Only the first insert was stored, as seen by IT role `SIS` at TBN.
            Assert.Single(service.Get("TBN", "SIS", "3001", null).Value);
        }

        [Fact]
        public void RequestGet_RequesterDeptAndItRolesSeeTheirShare()
        {
            var rina = Submit("2001", "TBN");
            var doni = Submit("2002", "TBN");
            var eka = Submit("2003", "JKT");

            // The requester role sees only its own request. `SHO` at JKT sees the JKT requester's.
            Assert.Equal(new[] { rina }, Seen("TBN", "SSS", "2001"));
            Assert.Equal(new[] { eka }, Seen("JKT", "SHO", "2003"));
            // `KHO` with department OPS sees the OPS requests of both sites. `KSS` and `KST` stay
            // within their site and department.
            Assert.Equal(new[] { rina, eka }.OrderBy(x => x), Seen("JKT", "KHO", "9", "OPS").OrderBy(x => x));
            Assert.Equal(new[] { doni }, Seen("TBN", "KSS", "9", "HR"));
            Assert.Equal(new[] { rina }, Seen("TBN", "KST", "9", "OPS"));
            // `SIH` at JKT sees every site but leaves out requests by the passed NIK 2001. `SIS`
            // does the same but only for TBN.
            Assert.Equal(new[] { doni, eka }.OrderBy(x => x), Seen("JKT", "SIH", "2001").OrderBy(x => x));
            Assert.Equal(new[] { doni }, Seen("TBN", "SIS", "2001"));
            // HR (`SHR`) and `PMS` see nothing before department approval and IT processing.
            Assert.Empty(Seen("TBN", "SHR", "9"));
            Assert.Empty(Seen("TBN", "PMS", "9"));
        }

        [Fact]
        public void RequestChain_EachLevelMovesTheRequestAndItsFlags()
        {
            var id = Submit("2001", "TBN");

            // A requester-level update may replace the detail files.
            Process(id, "SSS", (m, d) => d.jobdesc_file = "jd-baru.pdf");
            Assert.Equal("jd-baru.pdf", Read(id).req_detail.jobdesc_file);

            // After the department head approves, `PMS` can see the request, but HR cannot until
            // IT has processed it.
            Process(id, "KST", (m, d) => { d.approval_dept = true; d.dept_by = "2009"; });
            Assert.Empty(Seen("TBN", "SHR", "9"));
            Assert.Equal(new[] { id }, Seen("TBN", "PMS", "9"));

            ItWithNewAsset(id);
            var afterIt = Read(id);
            var newAsset = afterIt.asset_number;
            // Asset 57 exists, so the new asset gets 58. The suffix is today's month and two-digit
            // year.
            Assert.Equal("58-BSS-" + Today.ToString("MMyy"), newAsset);
            Assert.Equal("SUDAH VALIDASI IT", afterIt.it_flag);
            Assert.Equal("OUTSTANDING HR", afterIt.hr_flag);
            Assert.Equal("PROCESS VALIDASI", afterIt.approval_flag);
            // Once IT has processed, HR sees the request, and cost control (`SCC`) does not yet.
            Assert.Equal(new[] { id }, Seen("TBN", "SHR", "9"));
            Assert.Empty(Seen("TBN", "SCC", "9"));

            Process(id, "SHR", (m, d) => { m.hr_is_process = true; m.mp_status = 1; m.hr_processed_by = "2002"; });
            // After the HR step, `SCC` sees the request even from a JKT session.
            Assert.Equal(new[] { id }, Seen("JKT", "SCC", "9"));
            Process(id, "SCC", (m, d) => { m.cc_is_process = true; m.budget_status = true; m.cc_processed_by = "3001"; });
            var validated = new RequestService().Get("TBN", "SSS", "2001", null).Value.Single();
            Assert.Equal("OUTSTANDING APPROVAL", validated.approval_flag);
            Assert.Equal("SUDAH VALIDASI CC", validated.cc_flag);
            // `asset_condition` is the new asset's status name.
            Assert.Equal("Tersedia", validated.asset_condition);

            // Each approver role sees the request only once the stage before it has approved. The
            // order is `PMS`, `CC`, `ITD`, `ITO`, `THT`, `DIR`.
            Assert.Empty(Seen("TBN", "CC", "9"));
            Process(id, "PMS", (m, d) => { d.approval_pm = true; d.pm_by = "3001"; });
            Assert.Empty(Seen("TBN", "PMS", "9"));
            Assert.Equal(new[] { id }, Seen("TBN", "CC", "9"));
            Process(id, "CC", (m, d) => { d.approval_cc = true; d.cc_by = "3001"; });
            Assert.Equal(new[] { id }, Seen("TBN", "ITD", "9"));
            Process(id, "ITD", (m, d) => { d.approval_it_dev = true; d.it_dev_by = "3001"; });
            Assert.Equal("PENGAJUAN OUTSTANDING APPROVAL IT OPS", Read(id).it_ops_flag);
            Assert.Equal(new[] { id }, Seen("TBN", "ITO", "9"));
            Assert.Empty(Seen("TBN", "THT", "9"));
            Process(id, "ITO", (m, d) => { d.approval_it_ops = true; d.it_ops_by = "3001"; });
            Assert.Equal(new[] { id }, Seen("TBN", "THT", "9"));
            Assert.Empty(Seen("TBN", "DIR", "9"));
            Process(id, "THT", (m, d) => { d.approval_thinktank = true; d.thinktank_by = "3001"; });
            Assert.Equal(new[] { id }, Seen("TBN", "DIR", "9"));
            // The director's rejection is stored with a remark. Listing as `DIR` afterwards shows
            // every stage's flag text.
            Process(id, "DIR", (m, d) => { d.approval_director = false; d.director_by = "3001"; d.director_remark = "Tunda"; });

            var done = new RequestService().Get("TBN", "DIR", "9", null).Value.Single();
            Assert.Equal("PENGAJUAN DI APPROVE KABAG/KASI", done.dept_flag);
            Assert.Equal("PENGAJUAN DI APPROVE IT OPS", done.it_ops_flag);
            Assert.Equal("PENGAJUAN DI APPROVE THINTANK", done.thinktank_flag);
            Assert.Equal("PENGAJUAN DI REJECT DIREKTUR", done.director_flag);
            Assert.Equal("Andi", done.req_detail.director_name);

            // The handout was created by the IT step and is found by a JKT session choosing TBN. A
            // new asset is described as `NEW`.
            var handout = new AssetHandoutService().Get("JKT", "TBN", "").Value.Single();
            Assert.Equal(newAsset, handout.asset_code);
            Assert.Equal("i5, 16GB", handout.asset_spec);
            Assert.Equal("Laptop", handout.type_name);
            Assert.Equal("NEW", handout.asset_recommendation_desc);
            Assert.Equal("Andi", handout.it_process_name);
            // No handout update has run, yet the accepting user's name resolves to the requester.
            Assert.Equal("Rina", handout.user_accept_name);

            // A second request, approved by `KSS`, continues the new-asset counter to 59.
            var second = Submit("2002", "TBN");
            Process(second, "KSS", (m, d) => { d.approval_dept = true; d.dept_by = "2009"; });
            Assert.Equal("PENGAJUAN DI APPROVE KABAG/KASI", Read(second).dept_flag);
            ItWithNewAsset(second);
            Assert.Equal(200, new AssetService().Get("JKT", "TBN", null, "59-BSS-" + Today.ToString("MMyy")).StatusCode);
        }

        [Fact]
        public void ItProcessingWithAStockAsset_FreesAndHandsOutThatAsset()
        {
            var id = Submit("2001", "TBN");

            // Recommendation 2 reuses stock asset 57. It is listed as `Tersedia` afterwards, its
            // handout reads `ASSET STOCK`, and no new asset is created.
            Process(id, "SIH", (m, d) => { m.it_is_process = true; m.asset_recommendation = 2; m.asset_number = "57-BSS-0126"; m.it_processed_by = "3001"; });

            Assert.Equal("Tersedia", new AssetService().Get("JKT", "TBN", null, "57-BSS-0126").Value.Single().status_name);
            var handout = new AssetHandoutService().Get("TBN", "", "").Value.Single();
            Assert.Equal("57-BSS-0126", handout.asset_code);
            Assert.Equal("ASSET STOCK", handout.asset_recommendation_desc);
            Assert.Single(new AssetService().Get("JKT", "TBN", null, null).Value);

            new AssetService().Delete(new AssetViewModel { asset_num = "57-BSS-0126" });
            // After the asset is deleted, the request is still listed, with a null
            // `asset_condition`.
            Assert.Null(new RequestService().Get("TBN", "SIS", "3001", null).Value.Single().asset_condition);
        }

        [Fact]
        public void DeleteRequest_RemovesItAndItsDetail()
        {
            var id = Submit("2001", "TBN");

            // The second argument is passed as null here. Deleting the same id again answers 404.
            Assert.Equal(200, new RequestService().Delete(new RequestViewModel { req_id = id }, null).StatusCode);

            Assert.Empty(Seen("TBN", "SIS", "3001"));
            Assert.Equal(404, new RequestService().Delete(new RequestViewModel { req_id = id }, null).StatusCode);
        }

        [Fact]
        public void Handouts_InsertThenItSideThenUserSide()
        {
            var service = new AssetHandoutService();
            var request = NewRequest("2001", "TBN");
            request.req_number = "FPA0001";
            new RequestService().Insert(request, Files());
            var number = service.GenerateHandoutNumber(request);
            // The handout number ends with the site, the year and an eight-digit per-site counter.
            // The next one is `00000002` once a handout is stored.
            Assert.EndsWith("/TBN/" + Today.Year + "/00000001", number);

            Assert.Equal(200, service.Insert(new AssetHandoutViewModel { handout_number = number, handout_site = "TBN", req_number = "FPA0001", asset_code = "57-BSS-0126", handout_date = Today }).StatusCode);
            Assert.EndsWith("/TBN/" + Today.Year + "/00000002", service.GenerateHandoutNumber(request));

            // The IT side and the user side are written in two separate updates. Both sets of
            // values survive, as the read below shows.
            Assert.Equal(200, service.Update(new AssetHandoutViewModel { handout_number = number, is_it_process = true, it_process_by = "3001", is_it_sign = true }).StatusCode);
            Assert.Equal(200, service.Update(new AssetHandoutViewModel { handout_number = number, is_user_accept = true, user_accept_by = "2001", is_user_sign = true }).StatusCode);
            // The employee is saved before the handout names it. For this employee,
            // `user_accept_lvl` comes back null.
            new EmployeeLayer().Insert(new MasterEmp { NIK = "2009", Nama = "Tono", KodeJB = "MGG", KodeDP = "OPS" });
            new EmployeeLayer().SaveChanges();
            var other = new AssetHandoutViewModel { handout_number = "H-2009", handout_site = "TBN", req_number = "FPA0001", asset_code = "57-BSS-0126" };
            service.Insert(other);
            service.Update(new AssetHandoutViewModel { handout_number = "H-2009", is_user_accept = true, user_accept_by = "2009" });
            Assert.Null(service.Get("TBN", "", "").Value.Single(x => x.handout_number == "H-2009").user_accept_lvl);

            var handout = service.Get("TBN", "", "").Value.Single(x => x.handout_number == number);
            Assert.True(handout.is_it_process);
            Assert.Equal("Andi", handout.it_process_name);
            Assert.True(handout.is_user_accept);
            Assert.Equal("Rina", handout.user_accept_name);
            Assert.Equal("OPS", handout.req_dept);
            Assert.Equal("Laptop lama", handout.asset_name);
        }

        [Fact]
        public void HandoutInsertAndUpdate_RejectMissingFieldsAndUnknownNumbers_GetFiltersBySite()
        {
            var service = new AssetHandoutService();

            // A missing request number, asset code or site each answer 500, and so does an update
            // of an unknown handout number.
            Assert.Equal(500, service.Insert(new AssetHandoutViewModel { asset_code = "57-BSS-0126", handout_site = "TBN" }).StatusCode);
            Assert.Equal(500, service.Insert(new AssetHandoutViewModel { req_number = "FPA0001", handout_site = "TBN" }).StatusCode);
            Assert.Equal(500, service.Insert(new AssetHandoutViewModel { req_number = "FPA0001", asset_code = "57-BSS-0126" }).StatusCode);
            Assert.Equal(500, service.Update(new AssetHandoutViewModel { handout_number = "nope", is_it_process = true }).StatusCode);

            foreach (var (nik, site) in new[] { ("2001", "TBN"), ("2003", "JKT") })
            {
                var request = NewRequest(nik, site);
                request.req_number = "FPA-" + site;
                new RequestService().Insert(request, Files());
                service.Insert(new AssetHandoutViewModel { handout_number = "H-" + site, handout_site = site, req_number = request.req_number, asset_code = "57-BSS-0126" });
            }
            // Handouts are scoped like assets. JKT choosing SBY finds none and gets 404, while a
            // TBN session ignores its chosen JKT.
            Assert.Equal(404, service.Get("JKT", "SBY", "").StatusCode);
            Assert.Equal("H-JKT", service.Get("JKT", "JKT", "").Value.Single().handout_number);
            Assert.Equal("H-TBN", service.Get("TBN", "JKT", "").Value.Single().handout_number);
        }

        [Fact]
        public void RequestServiceHandoutNumber_CountsTheSitesHandouts()
        {
            var request = NewRequest("2001", "TBN");
            // `RequestService` generates handout numbers in the same format as the handout
            // service.
            Assert.EndsWith("/TBN/" + Today.Year + "/00000001", new RequestService().GenerateHandoutNumber(request));

            ItWithNewAsset(Submit("2001", "TBN"));

            var handout = new AssetHandoutService().Get("TBN", "", "").Value.Single();
            // The IT step stored a handout numbered `00000001` with prefix `STB/IT-`. The next
            // generated number with its counter set back to 1 equals it.
            Assert.Equal(new RequestService().GenerateHandoutNumber(request).Replace("00000002", "00000001"), handout.handout_number);
            Assert.StartsWith("STB/IT-", handout.handout_number);
        }

        [Fact]
        public void Dashboard_CountsAssetsAndRequestsPutInThroughTheServices()
        {
            ItWithNewAsset(Submit("2001", "TBN"));
            Submit("2003", "JKT");
            var home = new HomeService();

            // A JKT session with department IT sees both assets, seeded 57 and new 58. Only the
            // new one counts as free, and both requests are outstanding.
            var all = home.Get("JKT", "IT").Value;
            Assert.Equal(2, all.total_asset);
            Assert.Equal(1, all.total_asset_free);
            Assert.Equal(2, all.total_request_outstanding);
            var tbn = home.Get("TBN", "HR").Value;
            // A TBN session with department HR sees the same two assets but no outstanding
            // requests.
            Assert.Equal(2, tbn.total_asset);
            Assert.Equal(0, tbn.total_request_outstanding);
        }

        [Fact]
        public void DashboardGraphs_ComputedFromTheStoredRows()
        {
            ItWithNewAsset(Submit("2001", "TBN"));
            Submit("2002", "TBN");
            var home = new HomeService();
            var now = DateTime.Now;

            var status = home.GetGraphStatus("TBN", now.Year, now.Month).Value.statusVal;
            // Counts are per status code. Status `4S` has no assets and comes back null, not 0. An
            // unknown site gives 404.
            Assert.Equal(1, status.Single(x => x.status_code == "2F").total_status);
            Assert.Equal(1, status.Single(x => x.status_code == "1U").total_status);
            Assert.Null(status.Single(x => x.status_code == "4S").total_status);
            Assert.Equal(404, home.GetGraphStatus("SBY").StatusCode);

            var population = home.GetPopulationAll().Value.Single();
            // The population has one row per site and type: two laptops at TBN.
            Assert.Equal(("TBN", "LPT", "Laptop", 2), (population.site, population.type_code, population.type_name, population.total_laptop.Value));

            var requests = home.GetTotalRequest("TBN", Today.Year, Today.Month).Value;
            // Requests are grouped by recommendation. The processed request has value 1, `Aset
            // Baru`, and the unprocessed one has null, labelled `Aset Stock`.
            Assert.Equal(1, requests.Single(x => x.asset_recommendation == 1).total_req);
            Assert.Equal("Aset Baru", requests.Single(x => x.asset_recommendation == 1).asset_rec_desc);
            Assert.Equal("Aset Stock", requests.Single(x => x.asset_recommendation == null).asset_rec_desc);
            // `month_name` is looked up in `DcMonth`, keyed by the month number as a string. An
            // earlier year has no requests and gives 404.
            Assert.Equal(BssCoreV2.Constant.AppConstant.MonthCode.DcMonth[Today.Month.ToString()], requests[0].month_name);
            Assert.Equal(404, home.GetTotalRequest("TBN", Today.Year - 1).StatusCode);
        }
    }
}
