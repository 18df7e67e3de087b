/*
 * Exercises the SmartForm services against stored data: the gift declaration form, the suggestion
 * form, the fuel and lube weekly checklists, the questionnaire lookup, form login sessions and the
 * menu tree. Each test seeds rows through the library layers or the services, calls a service and
 * checks its StatusCode, StatusMessage or Value. The helpers Gift, Suggestion and Answers build
 * valid inputs, and the rejection tests blank one field at a time to show that each field is
 * required on its own. Checklist tests have to call Questions first, because Answers reads the
 * seeded questionnaire back through RefQuestionaireService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HrLibraryV1.Layer;
using HrLibraryV1.Model.Erp;
using ItLibraryV1.Layer.SmartForm;
using ItLibraryV1.Model.SmartForm;
using ItServiceV1.Service.SmartForm;
using ItServiceV1.ViewModel.SmartForm;
using Xunit;

namespace ItServiceV1.Tests
{
    /// <summary>
    /// The reference test expects Get to fail before any seeding, so each test assumes it starts
    /// with no rows stored.
    /// </summary>
    public class SmartFormTests : TestBase
    {
        /// <summary>
        /// Every form is dated 2 March 2026, so generated numbers carry the year 2026 and the
        /// checklists fall in month 3.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 3, 2);

        /// <summary>
        /// Seeds department OPS, categories K1 and K2, and one sub-category and one activity, both
        /// under K1. K2 has no children, which gives GetSubById and GetActivityById a category with
        /// an empty result.
        /// </summary>
        private static void GiftReferences()
        {
            var dept = new DeptLayer();
            dept.Insert(new MasterDept { KodeDP = "OPS", Nama = "Operasional" });
            new FormRef007SmapLayer().Insert(new FormRef007SmapModel { GivingCategory = "K1", GivingCategoryDesc = "Hadiah" });
            new FormRef007SmapLayer().Insert(new FormRef007SmapModel { GivingCategory = "K2", GivingCategoryDesc = "Jamuan" });
            new FormRefSub007SmapLayer().Insert(new FormRefSub007SmapModel { SubGivingCategory = "S1", GivingCategory = "K1", SubGivingCategoryDesc = "Barang" });
            new FormRefActivity007SmapLayer().Insert(new FormRefActivity007SmapModel { ActivityId = "A1", GivingCategory = "K1", ActivityDesc = "Hari raya" });
            dept.SaveChanges();
        }

        /// <summary>
        /// Builds a gift form with every required field filled and the codes seeded by
        /// GiftReferences, so Insert returns 200. The rejection test clears one field at a time
        /// from this baseline.
        /// </summary>
        private static Form007SmapViewModel Gift() =>
            new Form007SmapViewModel
            {
                nik_req = "2001", email_req = "rina@example.com", site_req = "TBN", giving_date = Day, giving_category = "K1", sub_giving_category = "S1",
                giving_activity = "A1", giving_to = "Pak Camat", giving_address = "Jl. Merdeka 1", giving_organization = "Kecamatan",
                giving_purpose = "Silaturahmi", giving_chronology = "Kunjungan", giving_price = 250000m, created_by = "2001"
            };

        [Fact]
        public void GiftDeclaration_InsertGetAndApprove()
        {
            Employee("2001", "Rina", dept: "OPS", site: "TBN");
            GiftReferences();
            var service = new Form007SmapService();

            Assert.Equal(200, service.Insert(Gift()).StatusCode);
            // The service fills in the requester name, department and category descriptions from
            // the seeded rows. The form number ends with the site, the form kind, the year of
            // giving_date and a sequence that starts at 1.
            var form = service.Get().Value.Single();
            Assert.EndsWith("/TBN/PENGAJUAN-PEMBERIAN/2026/1", form.form_no);
            Assert.Equal(("Rina", "Operasional"), (form.name_req, form.dept_req));
            Assert.Equal(("Hadiah", "Barang", "Hari raya"), (form.giving_category_desc, form.sub_giving_category_desc, form.giving_activity_desc));
            Assert.Equal("OUTSTANDING APPROVAL", form.approve_flag);

            // An approval with is_approve true changes approve_flag from "OUTSTANDING APPROVAL" to
            // "PENGAJUAN DISETUJUI".
            Assert.Equal(200, service.Approve(new Form007SmapViewModel { id_smap_giving = form.id_smap_giving, is_approve = true, approve_by = "3001" }).StatusCode);
            Assert.Equal("PENGAJUAN DISETUJUI", service.Get().Value.Single().approve_flag);

            // NIK 9999 has no employee row, so the stored form has a null name_req. The insert's
            // status is not checked here.
            var stranger = Gift();
            stranger.nik_req = "9999";
            service.Insert(stranger);
            Assert.Null(service.Get().Value.Single(x => x.nik_req == "9999").name_req);
        }

        [Fact]
        public void GiftInsert_RejectsEachMissingField_NumbersCountTheYear()
        {
            var service = new Form007SmapService();
            // Each action clears exactly one field, using "" or null. Every one must give a 400,
            // so each check runs on its own and not only when several fields are blank.
            Action<Form007SmapViewModel>[] blanks =
            {
                m => m.nik_req = "", m => m.email_req = null, m => m.giving_date = null, m => m.giving_category = "", m => m.giving_activity = null,
                m => m.giving_to = "", m => m.giving_address = null, m => m.giving_organization = "", m => m.giving_purpose = null, m => m.giving_chronology = ""
            };
            foreach (var blank in blanks)
            {
                var model = Gift();
                blank(model);
                Assert.Equal(400, service.Insert(model).StatusCode);
            }

            // None of the ten rejected inserts used up a sequence number. After this one
            // successful insert, GenerateReqNumber reports the next number, /2026/2, without
            // storing anything.
            service.Insert(Gift());
            Assert.EndsWith("/2026/2", service.GenerateReqNumber(Gift()));
            var nextYear = Gift();
            nextYear.giving_date = Day.AddYears(1);
            // Numbering restarts each year: a date in 2027 has no earlier forms, so its sequence
            // is 1.
            Assert.EndsWith("/2027/1", service.GenerateReqNumber(nextYear));
        }

        [Fact]
        public void GiftApprove_RejectsAnUnknownFormAndAMissingDecision()
        {
            var service = new Form007SmapService();
            service.Insert(Gift());
            // The layer model calls the key IdSmapGivingForm, while the view model calls it
            // id_smap_giving.
            var id = new Form007SmapLayer().Get().Single().IdSmapGivingForm;

            Assert.Equal(400, service.Approve(new Form007SmapViewModel { id_smap_giving = "nope", is_approve = true, approve_by = "3001" }).StatusCode);
            Assert.Equal(400, service.Approve(new Form007SmapViewModel { id_smap_giving = id, approve_by = "3001" }).StatusCode);
            Assert.Equal(400, service.Approve(new Form007SmapViewModel { id_smap_giving = id, is_approve = false }).StatusCode);
            // None of the three failed approvals (unknown id, no is_approve, no approve_by)
            // changed the stored IsApprove, which is still null.
            Assert.Null(new Form007SmapLayer().Get().Single().IsApprove);
        }

        [Fact]
        public void GiftReferences_ListAndFilterByCategory()
        {
            var service = new Ref007SmapService();
            // With no categories stored, Get returns 400 rather than an empty list.
            Assert.Equal(400, service.Get().StatusCode);
            GiftReferences();

            Assert.Equal(2, service.Get().Value.Count);
            Assert.Equal("Barang", service.GetSub().Value.Single().sub_category_desc);
            Assert.Equal("Hari raya", service.GetActivity().Value.Single().activity_desc);
            Assert.Equal("S1", service.GetSubById("K1").Value.Single().sub_category_id);
            Assert.Equal("A1", service.GetActivityById("K1").Value.Single().activity_id);
            // K2 exists but has no sub-category or activity, and the filtered lookups report that
            // as 400.
            Assert.Equal(400, service.GetSubById("K2").StatusCode);
            Assert.Equal(400, service.GetActivityById("K2").StatusCode);
        }

        private static Form009OdViewModel Suggestion() =>
            new Form009OdViewModel
            {
                ss_date = Day, ss_nik = "2001", ss_dept = "OPS", ss_site = "TBN", is_ss_safety = true, ss_title = "Rambu jalan",
                deviation_date = Day, deviation_loc = "Pit 2", deviation_relation = "Langsung", deviation_desc = "Rambu rusak",
                idea_desc = "Pasang rambu baru", process_desc = "Ganti tiang", benefit_desc = "Lebih aman", created_by = "2001"
            };

        [Fact]
        public void SuggestionForm_InsertGetAndGetByIdKeepItsOwnFields()
        {
            Employee("2001", "Rina", dept: "OPS", site: "TBN");
            var service = new Form009OdService();

            Assert.Equal(200, service.Insert(Suggestion()).StatusCode);
            var listed = service.Get().Value.Single();
            // Unlike the gift number, the suggestion number also carries the department code (OPS)
            // between the form kind and the year.
            Assert.EndsWith("/TBN/SS/OPS/2026/1", listed.ss_no);
            Assert.Equal("Rina", listed.ss_name);

            var form = service.GetById(listed.id_ss).Value;
            Assert.Equal(("Rambu rusak", "Pasang rambu baru", "Ganti tiang", "Lebih aman"), (form.deviation_desc, form.idea_desc, form.process_desc, form.benefit_desc));
            // GetById reports an unknown id as 404, while the other services shown use 400 for a
            // missing record.
            Assert.Equal(404, service.GetById("nope").StatusCode);
        }

        [Fact]
        public void SuggestionInsert_RejectsEachMissingField_NumbersCountTheYear()
        {
            var service = new Form009OdService();
            Action<Form009OdViewModel>[] blanks =
            {
                m => m.is_ss_safety = null, m => m.ss_title = "", m => m.deviation_date = null, m => m.deviation_loc = "", m => m.deviation_relation = null,
                m => m.deviation_desc = "", m => m.idea_desc = null, m => m.process_desc = "", m => m.benefit_desc = null
            };
            foreach (var blank in blanks)
            {
                var model = Suggestion();
                blank(model);
                Assert.Equal(400, service.Insert(model).StatusCode);
            }

            // is_ss_safety on its own is not required: with it null and is_ss_cost set to false (a
            // non-null value), the insert passes. Only the case where both flags are null is
            // rejected.
            var cost = Suggestion();
            cost.is_ss_safety = null;
            cost.is_ss_cost = false;
            Assert.Equal(200, service.Insert(cost).StatusCode);
            // The earlier inserts were all rejected, so the 200 insert above was the first; the
            // next number is therefore /2026/2.
            Assert.EndsWith("/2026/2", service.GenerateSsNumber(Suggestion()));
        }

        private static void Questions()
        {
            var layer = new FormRefQuestionaireLayer();
            // Creates 20 questions for form "031". Q1–Q10 are in group A and Q11–Q20 in group B,
            // with SortNo = 21 - i, so the order is reversed: Q10 gets 11 and sorts first in A,
            // and Q20 gets 1 and sorts first in B.
            for (var i = 1; i <= 20; i++)
                layer.Insert(new FormRefQuestionaireModel { IdQuestionaire = "Q" + i, QuestionaireGroup = i <= 10 ? "A" : "B", Questionaire = "Pertanyaan " + i, SortNo = 21 - i, QuestionaireForm = "031" });
            layer.SaveChanges();
        }

        private static List<FormRefQuestionaireViewModel> Answers(int count = 20, int yes = 15)
        {
            // Takes group A in sort order (Q10…Q1), then group B (Q20…Q11), keeping the first
            // count items. For example, count 19 drops Q11, the last one in B.
            var answers = new RefQuestionaireService().GetQuestionaire("A").Value.Concat(new RefQuestionaireService().GetQuestionaire("B").Value).Take(count).ToList();
            // The first yes answers get 1 and the rest get 0. With the default 15, all of A plus
            // Q20, Q19, Q18, Q17 and Q16 are 1, so Q1 is "YA". With yes 10, only A is 1, so Q20 is
            // "TIDAK".
            for (var i = 0; i < answers.Count; i++) answers[i].questionaire_val = i < yes ? 1 : 0;
            return answers;
        }

        [Fact]
        public void Questionaire_ReturnsTheGroupInSortOrder()
        {
            Questions();
            var service = new RefQuestionaireService();

            var group = service.GetQuestionaire("A").Value;

            Assert.Equal(10, group.Count);
            // Q10 has the lowest SortNo in group A (11), so an ascending sort puts it first.
            Assert.Equal("Q10", group[0].id_questionaire);
            // An unknown group yields 500, not an empty list.
            Assert.Equal(500, service.GetQuestionaire("C").StatusCode);
        }

        [Fact]
        public void FuelChecklist_InsertWeekGetDetailApproveAndSummary()
        {
            Employee("2001", "Rina", dept: "OPS", site: "TBN", kodeJb: "OPR");
            Questions();
            var service = new Form031LogService();
            var week1 = new Form031LogMasterViewModel { checklist_by = "2001", checklist_date = Day, checklist_year = 2026, checklist_month = 3, checklist_week = 1, created_by = "2001" };

            // The answers give 15 of 20 yes, so the week-1 average is 15 / 20 = 0.75. week_1 holds
            // the week number, and week_2 is null because nothing has been filed for it yet.
            Assert.Equal(200, service.Insert(week1, Answers()).StatusCode);
            var row = service.GetSummary().Value.Single();
            Assert.Equal((1, 0.75m, null), (row.week_1, row.avg_score_week_1, row.week_2));
            // The summary joins the employee record: kodeJb OPR appears as position "Jabatan OPR",
            // and month 3 appears as "Maret".
            Assert.Equal(("Rina", "Jabatan OPR", "TBN", "Maret"), (row.checklist_name, row.checklist_position, row.checklist_site, row.bulan_desc));
            Assert.Equal("OUTSTANDING FOGC", row.is_fogc_valid_week_1_flag);

            var detail = service.GetDetail(row.id_checklist, 1, null).Value;
            Assert.Equal(20, detail.Count);
            // Passing a group filters the details to that group's 10 questions. Passing null
            // returns all 20.
            Assert.Equal(10, service.GetDetail(row.id_checklist, 1, "B").Value.Count);
            Assert.Equal("YA", detail.Single(x => x.id_questionaire == "Q1").chcecklist_val_desc);
            // No week-2 form exists yet, so GetDetail returns an empty list rather than an error.
            Assert.Empty(service.GetDetail(row.id_checklist, 2, null).Value);

            // An update that carries only is_fogc_valid records the FOGC decision, and the section
            // approval stays outstanding.
            Assert.Equal(200, service.Update(new Form031LogMasterViewModel { id_checklist_fuel = row.id_checklist, checklist_week = 1, is_fogc_valid = true, fogc_by = "3001" }).StatusCode);
            var approved = service.GetSummary().Value.Single();
            Assert.Equal("APPROVE FOGC", approved.is_fogc_valid_week_1_flag);
            Assert.Equal("OUTSTANDING KASI/KABAG", approved.is_section_valid_week_1_flag);

            week1.checklist_week = 2;
            // Reusing the same master model with a new week number adds a second week to the same
            // summary row. All 20 yes gives 1.0, and the month-to-date figure is the mean of the
            // week averages: (0.75 + 1.0) / 2 = 0.875.
            Assert.Equal(200, service.Insert(week1, Answers(yes: 20)).StatusCode);
            var twoWeeks = service.GetSummary().Value.Single();
            Assert.Equal((2, 1m, 0.875m), (twoWeeks.week_2, twoWeeks.avg_score_week_2, twoWeeks.mtd));

            // This form is dated 1 May but filed for April, weeks 4 and 5. The status of the
            // week-4 insert is not checked. Week 5 is accepted, and both weeks fall into a single
            // new summary row, which makes two rows in all.
            var filledLate = new Form031LogMasterViewModel { checklist_by = "2001", checklist_date = new DateTime(2026, 5, 1), checklist_year = 2026, checklist_month = 4, checklist_week = 4 };
            service.Insert(filledLate, Answers());
            filledLate.checklist_week = 5;
            Assert.Equal(200, service.Insert(filledLate, Answers()).StatusCode);
            Assert.Equal(2, service.GetSummary().Value.Count);
        }

        [Fact]
        public void FuelChecklist_RejectsAShortListAWeekTwiceAndAMissingDecision_FogcBeforeSection()
        {
            Questions();
            var service = new Form031LogService();
            var week1 = new Form031LogMasterViewModel { checklist_by = "2001", checklist_date = Day, checklist_year = 2026, checklist_month = 3, checklist_week = 1 };

            // A list shorter than the 20 questions is rejected with this message.
            Assert.Equal("Checklist belum lengkap diisi", service.Insert(week1, Answers(count: 19)).StatusMessage);
            // A master with no date, year or month is refused with 500.
            Assert.Equal(500, service.Insert(new Form031LogMasterViewModel { checklist_by = "2001", checklist_week = 1 }, Answers()).StatusCode);
            // With no rows stored, GetSummary returns 500.
            Assert.Equal(500, service.GetSummary().StatusCode);
            Assert.Equal(200, service.Insert(week1, Answers()).StatusCode);
            // Filing the same week a second time for the same checklist is refused with 500.
            Assert.Equal(500, service.Insert(week1, Answers()).StatusCode);
            var id = service.GetSummary().Value.Single().id_checklist;

            // An update with neither decision, or with an unknown id, gives 400.
            Assert.Equal(400, service.Update(new Form031LogMasterViewModel { id_checklist_fuel = id, checklist_week = 1 }).StatusCode);
            Assert.Equal(400, service.Update(new Form031LogMasterViewModel { id_checklist_fuel = "nope", checklist_week = 1, is_fogc_valid = true }).StatusCode);
            // When one call carries both decisions, only the FOGC one is recorded. The section
            // result stays outstanding until a later call carries is_section_valid on its own.
            service.Update(new Form031LogMasterViewModel { id_checklist_fuel = id, checklist_week = 1, is_fogc_valid = false, is_section_valid = true });
            var row = service.GetSummary().Value.Single();
            Assert.Equal(("REJECT FOGC", "OUTSTANDING KASI/KABAG"), (row.is_fogc_valid_week_1_flag, row.is_section_valid_week_1_flag));
            service.Update(new Form031LogMasterViewModel { id_checklist_fuel = id, checklist_week = 1, is_section_valid = true });
            Assert.Equal("APPROVE KASI/KABAG", service.GetSummary().Value.Single().is_section_valid_week_1_flag);
        }

        [Fact]
        public void LubeChecklist_InsertWeekGetDetailApproveAndSummary()
        {
            Employee("2001", "Rina", dept: "OPS", site: "TBN");
            Questions();
            var service = new Form032LogService();
            var week3 = new Form032LogMasterViewModel { checklist_by = "2001", checklist_date = Day, checklist_year = 2026, checklist_month = 3, checklist_week = 3 };

            Assert.Equal(200, service.Insert(week3, Answers(yes: 10)).StatusCode);
            var row = service.GetSummary().Value.Single();
            // 10 yes of 20 gives 0.5. With week 3 the only week filed, the month-to-date figure
            // equals that single average, and week_1 is null.
            Assert.Equal((null, 3, 0.5m, 0.5m), (row.week_1, row.week_3, row.avg_score_week_3, row.mtd));
            Assert.Equal("Rina", row.checklist_name);
            Assert.Equal(10, service.GetDetail(row.id_checklist, 3, "A").Value.Count);
            Assert.Equal("TIDAK", service.GetDetail(row.id_checklist, 3, null).Value.Single(x => x.id_questionaire == "Q20").chcecklist_val_desc);

            Assert.Equal(200, service.Update(new Form032LogMasterViewModel { id_checklist_lube = row.id_checklist, checklist_week = 3, is_fogc_valid = true, fogc_by = "3001" }).StatusCode);
            var approved = service.GetSummary().Value.Single();
            Assert.Equal("APPROVE FOGC", approved.is_fogc_valid_week_3_flag);
            // The section flag reads "OUTSTANDING KASI/KABAG" even for week 2, which has no form,
            // so an unfiled week shows the same text as a pending one.
            Assert.Equal(("OUTSTANDING KASI/KABAG", "OUTSTANDING KASI/KABAG"), (approved.is_section_valid_week_2_flag, approved.is_section_valid_week_3_flag));

            var filledLate = new Form032LogMasterViewModel { checklist_by = "2001", checklist_date = new DateTime(2026, 5, 1), checklist_year = 2026, checklist_month = 4, checklist_week = 4 };
            service.Insert(filledLate, Answers());
            filledLate.checklist_week = 5;
            Assert.Equal(200, service.Insert(filledLate, Answers()).StatusCode);
            Assert.Equal(2, service.GetSummary().Value.Count);
        }

        [Fact]
        public void LubeChecklist_RejectsMissingDateOrWeekAShortListAWeekTwiceAndAMissingDecision()
        {
            Questions();
            var service = new Form032LogService();
            var week1 = new Form032LogMasterViewModel { checklist_by = "2001", checklist_date = Day, checklist_year = 2026, checklist_month = 3, checklist_week = 1 };

            // The lube insert refuses a master with no date, or one with a date but no week, with
            // 500 in each case.
            Assert.Equal(500, service.Insert(new Form032LogMasterViewModel { checklist_week = 1 }, Answers()).StatusCode);
            Assert.Equal(500, service.Insert(new Form032LogMasterViewModel { checklist_date = Day }, Answers()).StatusCode);
            // Five answers out of 20 are rejected with the same incomplete-list message as the
            // fuel form.
            Assert.Equal("Checklist belum lengkap diisi", service.Insert(week1, Answers(count: 5)).StatusMessage);
            Assert.Equal(200, service.Insert(week1, Answers()).StatusCode);
            Assert.Equal(500, service.Insert(week1, Answers()).StatusCode);
            var id = service.GetSummary().Value.Single().id_checklist;

            Assert.Equal(400, service.Update(new Form032LogMasterViewModel { id_checklist_lube = id, checklist_week = 1 }).StatusCode);
            Assert.Equal(400, service.Update(new Form032LogMasterViewModel { id_checklist_lube = "nope", checklist_week = 1, is_section_valid = true }).StatusCode);
            // As with fuel, the section value is ignored while a FOGC decision is in the same
            // call: section false here leaves the section outstanding.
            service.Update(new Form032LogMasterViewModel { id_checklist_lube = id, checklist_week = 1, is_fogc_valid = true, is_section_valid = false });
            Assert.Equal("OUTSTANDING KASI/KABAG", service.GetSummary().Value.Single().is_section_valid_week_1_flag);
            // Sent on its own, is_section_valid false is stored as "REJECT KASI/KABAG".
            service.Update(new Form032LogMasterViewModel { id_checklist_lube = id, checklist_week = 1, is_section_valid = false });
            Assert.Equal("REJECT KASI/KABAG", service.GetSummary().Value.Single().is_section_valid_week_1_flag);
        }

        [Fact]
        public void FormSession_ValidExpiredAndUnknown()
        {
            var layer = new FormSessionLoginLayer();
            // Session 7 spans the current time, from an hour ago to an hour ahead. Session 8 ended
            // two hours ago, so the expiry check runs against DateTime.Now.
            layer.Insert(new FormSessionLoginModel { no = 7, nik = "2001", log_on = DateTime.Now.AddHours(-1), log_off = DateTime.Now.AddHours(1) });
            layer.Insert(new FormSessionLoginModel { no = 8, nik = "2001", log_on = DateTime.Now.AddHours(-3), log_off = DateTime.Now.AddHours(-2) });
            layer.SaveChanges();
            var service = new FormSessionService();

            var valid = service.GetSession("2001", 7);
            Assert.Equal(200, valid.StatusCode);
            Assert.Equal("2001", valid.Value.nik);
            var expired = service.GetSession("2001", 8);
            // A session whose log_off time has passed returns 400 with a null Value, not the
            // stored record.
            Assert.Equal(400, expired.StatusCode);
            Assert.Null(expired.Value);
            Assert.Equal(400, service.GetSession("2001", 9).StatusCode);
            // Both the nik and the session number must match. Number 9 does not exist, and nik
            // 2002 does not own session 7.
            Assert.Equal(400, service.GetSession("2002", 7).StatusCode);
        }

        [Fact]
        public void Menu_ParentsWithChildren_FormDomainLinksCarryTheId()
        {
            var layer = new MenuMasterLayer();
            // The urutan values are inserted in reverse of the expected order, so the assertion on
            // names shows that parents are sorted by urutan and not by id or insert order.
            layer.Insert(new MenuMasterModel { id = 1, urutan = 2, nama = "Form", link = "/form" });
            layer.Insert(new MenuMasterModel { id = 2, urutan = 1, nama = "Aset", link = "/aset" });
            layer.Insert(new MenuMasterModel { id = 3, urutan = 1, nama = "Form 007", parent = 1, domain = "https://form.portal.example", link = "https://form.portal.example/007" });
            layer.Insert(new MenuMasterModel { id = 4, urutan = 2, nama = "Daftar aset", parent = 2, domain = "https://ams.portal.example", link = "/aset/daftar" });
            layer.SaveChanges();
            var service = new UserService();

            // The third argument is the value that gets appended to links on the form portal
            // domain.
            var menu = service.GetParent("2001", 7, "abc").Value;

            Assert.Equal(new[] { "Aset", "Form" }, menu.Select(x => x.nama));
            Assert.Equal("/aset/daftar", menu[0].children.Single().url);
            // Only the child on the form portal domain gets "?id=" plus that value. The other
            // child's relative link comes back unchanged.
            Assert.Equal("https://form.portal.example/007?id=abc", menu[1].children.Single().url);
            // GetChild(3) returns the entry whose own id is 3, and an unknown id such as 9 returns
            // an empty list.
            Assert.Equal("Form 007", service.GetChild(3).Value.Single().nama);
            Assert.Empty(service.GetChild(9).Value);
        }
    }
}
