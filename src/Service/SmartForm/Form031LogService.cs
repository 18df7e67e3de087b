/*
 * Serves a fuel checklist form that keeps one master row per checker, year and month, answer rows
 * for each week, and approval columns for each week on the master. GetSummary reads the master
 * summaries and adds the checker's name, position and site from the employee and position tables,
 * plus a text label for each week's approval state. GetDetail returns one week's answers with
 * their questionnaire wording. Insert records a full week of answers and creates the monthly
 * master first when none exists. Update writes one approval decision into the columns of a chosen
 * week. GetSummary, GetDetail, Insert and Update each catch exceptions and report outcomes through
 * a status code and message instead of throwing.
 */
using BssCoreV2.Constant;
using BssCoreV2.Extension;
using BssCoreV2.Helper;
using BssCoreV2.Localization;
using HrLibraryV1.Model.Erp;
using ItLibraryV1.Layer.SmartForm;
using ItLibraryV1.Model.SmartForm;
using ItServiceV1.ViewModel.SmartForm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ItServiceV1.Service.SmartForm
{
    public class Form031LogService
    {
        /// <summary>
        /// Reads and writes both the master rows and their weekly answer rows; every save in this
        /// service goes through its SaveChanges.
        /// </summary>
        private Form031LogLayer _031logLayer;
        /// <summary>
        /// Source of question wording and groups, joined to answers by IdQuestionaire in GetDetail.
        /// </summary>
        private FormRefQuestionaireLayer _questionaireLayer;
        /// <summary>
        /// Employee table, matched by NIK against the master's checklist_by to fill in name and
        /// site.
        /// </summary>
        private HrLibraryV1.Layer.EmployeeLayer _empLayer;
        /// <summary>
        /// Position table, matched by KodeJB from the employee row to fill in the position name.
        /// </summary>
        private HrLibraryV1.Layer.JabatanLayer _jabLayer;
        /// <summary>
        /// Builds its own layer instances, so each service object works on its own set of layers.
        /// </summary>
        public Form031LogService()
        {
            this._031logLayer = new Form031LogLayer();
            this._questionaireLayer = new FormRefQuestionaireLayer();
            this._empLayer = new HrLibraryV1.Layer.EmployeeLayer();
            this._jabLayer = new HrLibraryV1.Layer.JabatanLayer();
        }

        /// <summary>
        /// Takes the four layers from the caller as given, with no null checks; a null layer fails
        /// only when a method first uses it, and that method's catch turns the failure into an
        /// error result.
        /// </summary>
        public Form031LogService(Form031LogLayer _031logLayer, FormRefQuestionaireLayer questionaireLayer, HrLibraryV1.Layer.EmployeeLayer empLayer, HrLibraryV1.Layer.JabatanLayer jabLayer)
        {
            this._031logLayer = _031logLayer;
            this._questionaireLayer = questionaireLayer;
            this._empLayer = empLayer;
            this._jabLayer = jabLayer;
        }

        /// <summary>
        /// Returns every monthly master with its weekly data, enriched per row. An empty summary
        /// gives status 500 with the empty-data message and no list, and a failure gives 500 with
        /// the extracted error.
        /// </summary>
        public ResultModel<List<ViewForm031LogViewModel>> GetSummary()
        {
            ResultModel<List<ViewForm031LogViewModel>> result = new ResultModel<List<ViewForm031LogViewModel>>();
            try
            {
                // All three sources are loaded in full up front; the loop below then looks up each
                // row's employee and position by scanning these sets.
                var summary = _031logLayer.GetSummary().AsQueryable();
                var employees = _empLayer.Get().AsQueryable();
                var jabatans = _jabLayer.Get().AsQueryable();

                // The empty case takes the else branch, so callers see a failure status instead of
                // an empty list.
                if (summary.Count() > 0)
                {
                    // Copies the stored columns into the view model one to one; the name,
                    // position, site, month text and flag fields are left for the loop to fill.
                    var data = summary.Select(x => new ViewForm031LogViewModel()
                    { 
                       id_checklist = x.IdChecklistFuelComp,
                       tahun = x.ChecklistYear,
                       bulan = x.ChecklistMonth,
                       checklist_by = x.ChecklistBy,
                       week_1 = x.Week1,
                       week_2 = x.Week2,
                       week_3 = x.Week3,
                       week_4 = x.Week4,
                       week_5 = x.Week5,
                       avg_score_week_1 = x.AverageScoreWeek1,
                       avg_score_week_2 = x.AverageScoreWeek2,
                       avg_score_week_3 = x.AverageScoreWeek3,
                       avg_score_week_4 = x.AverageScoreWeek4,
                       avg_score_week_5 = x.AverageScoreWeek5,
                       is_fogc_valid_week_1 = x.IsFogcValidWeek1,
                       is_fogc_valid_week_2 = x.IsFogcValidWeek2,
                       is_fogc_valid_week_3 = x.IsFogcValidWeek3,
                       is_fogc_valid_week_4 = x.IsFogcValidWeek4,
                       is_fogc_valid_week_5 = x.IsFogcValidWeek5,
                       is_section_valid_week_1 = x.IsSectionValidWeek1,
                       is_section_valid_week_2 = x.IsSectionValidWeek2,
                       is_section_valid_week_3 = x.IsSectionValidWeek3,
                       is_section_valid_week_4 = x.IsSectionValidWeek4,
                       is_section_valid_week_5 = x.IsSectionValidWeek5,
                       mtd = x.MonthToDate
                    }).ToList();

                    // Each row is enriched in place, so data already holds the finished rows when
                    // it is assigned to the result.
                    foreach (var item in data)
                    {
                        // The first employee whose NIK equals the checker id wins. With no match,
                        // the name, position and site fields stay unset rather than becoming empty
                        // strings.
                        var _dataEmp = employees.Where(x => x.NIK == item.checklist_by).FirstOrDefault();
                        if (_dataEmp != null)
                        {
                            // The position comes from the employee's KodeJB, so a found employee
                            // with an unknown position code gets an empty position name but still
                            // gets a name and site.
                            var _dataJabatans = jabatans.Where(x => x.KodeJB == _dataEmp.KodeJB).FirstOrDefault();
                            item.checklist_name = _dataEmp == null ? "" : _dataEmp.Nama;
                            item.checklist_position = _dataJabatans == null ? "" : _dataJabatans.Nama;
                            item.checklist_site = _dataEmp == null ? "" : _dataEmp.KodeST;
                        }

                        // The month number is turned into its string form and used as the lookup
                        // key for the display name. A failure in this lookup is caught below and
                        // fails the whole summary, not just this row.
                        item.bulan_desc = AppConstant.MonthCode.DcMonth[item.bulan.ToString()];

                        // Keterangan
                        if (item.is_fogc_valid_week_1 == true)
                            item.is_fogc_valid_week_1_flag = $"APPROVE FOGC";
                        else if (item.is_fogc_valid_week_1 == false)
                            item.is_fogc_valid_week_1_flag = $"REJECT FOGC";
                        else
                            item.is_fogc_valid_week_1_flag = $"OUTSTANDING FOGC";
                        // Same three-way mapping for the section-head approval of week 1: true
                        // gives APPROVE, false gives REJECT, and null, meaning not yet decided,
                        // gives OUTSTANDING.
                        if (item.is_section_valid_week_1 == true)
                            item.is_section_valid_week_1_flag = $"APPROVE KASI/KABAG";
                        else if (item.is_section_valid_week_1 == false)
                            item.is_section_valid_week_1_flag = $"REJECT KASI/KABAG";
                        else
                            item.is_section_valid_week_1_flag = $"OUTSTANDING KASI/KABAG";

                        // Weeks 2 to 5 repeat the week 1 pattern on their own columns, so a row
                        // where week 2 was approved by FOGC and not yet reviewed by the section
                        // shows APPROVE FOGC and OUTSTANDING KASI/KABAG.
                        if (item.is_fogc_valid_week_2 == true)
                            item.is_fogc_valid_week_2_flag = $"APPROVE FOGC";
                        else if (item.is_fogc_valid_week_2 == false)
                            item.is_fogc_valid_week_2_flag = $"REJECT FOGC";
                        else
                            item.is_fogc_valid_week_2_flag = $"OUTSTANDING FOGC";
                        if (item.is_section_valid_week_2 == true)
                            item.is_section_valid_week_2_flag = $"APPROVE KASI/KABAG";
                        else if (item.is_section_valid_week_2 == false)
                            item.is_section_valid_week_2_flag = $"REJECT KASI/KABAG";
                        else
                            item.is_section_valid_week_2_flag = $"OUTSTANDING KASI/KABAG";

                        if (item.is_fogc_valid_week_3 == true)
                            item.is_fogc_valid_week_3_flag = $"APPROVE FOGC";
                        else if (item.is_fogc_valid_week_3 == false)
                            item.is_fogc_valid_week_3_flag = $"REJECT FOGC";
                        else
                            item.is_fogc_valid_week_3_flag = $"OUTSTANDING FOGC";
                        if (item.is_section_valid_week_3 == true)
                            item.is_section_valid_week_3_flag = $"APPROVE KASI/KABAG";
                        else if (item.is_section_valid_week_3 == false)
                            item.is_section_valid_week_3_flag = $"REJECT KASI/KABAG";
                        else
                            item.is_section_valid_week_3_flag = $"OUTSTANDING KASI/KABAG";

                        if (item.is_fogc_valid_week_4 == true)
                            item.is_fogc_valid_week_4_flag = $"APPROVE FOGC";
                        else if (item.is_fogc_valid_week_4 == false)
                            item.is_fogc_valid_week_4_flag = $"REJECT FOGC";
                        else
                            item.is_fogc_valid_week_4_flag = $"OUTSTANDING FOGC";
                        if (item.is_section_valid_week_4 == true)
                            item.is_section_valid_week_4_flag = $"APPROVE KASI/KABAG";
                        else if (item.is_section_valid_week_4 == false)
                            item.is_section_valid_week_4_flag = $"REJECT KASI/KABAG";
                        else
                            item.is_section_valid_week_4_flag = $"OUTSTANDING KASI/KABAG";

                        if (item.is_fogc_valid_week_5 == true)
                            item.is_fogc_valid_week_5_flag = $"APPROVE FOGC";
                        else if (item.is_fogc_valid_week_5 == false)
                            item.is_fogc_valid_week_5_flag = $"REJECT FOGC";
                        else
                            item.is_fogc_valid_week_5_flag = $"OUTSTANDING FOGC";
                        // Week 5 is the last set, matching the five week columns the master
                        // carries; a month with fewer weeks simply leaves these null, so they read
                        // as OUTSTANDING.
                        if (item.is_section_valid_week_5 == true)
                            item.is_section_valid_week_5_flag = $"APPROVE KASI/KABAG";
                        else if (item.is_section_valid_week_5 == false)
                            item.is_section_valid_week_5_flag = $"REJECT KASI/KABAG";
                        else
                            item.is_section_valid_week_5_flag = $"OUTSTANDING KASI/KABAG";
                    }

                    // Success is reported only when at least one master row exists.
                    result.Value = data;
                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    result.StatusCode = 500;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data Kosong");
                }
            }
            catch (Exception ex)
            {
                // When the exception is wrapped two levels deep, the innermost exception's full
                // ToString is reported, type and stack trace included; otherwise only the outer
                // exception's message is used. For example, a failure wrapped once reports just
                // the wrapper's message.
                var error = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, error);
            }

            return result;
        }

        /// <summary>
        /// Returns the answers of one master id for one week, optionally narrowed to one
        /// questionnaire group. Unlike GetSummary, finding no answers still gives status 200 with
        /// an empty list.
        /// </summary>
        public ResultModel<List<Form031LogDetailViewModel>> GetDetail(string id, int? week, string group)
        {
            ResultModel<List<Form031LogDetailViewModel>> result = new ResultModel<List<Form031LogDetailViewModel>>();
            try
            {
                // Both conditions must match, so answers of other weeks in the same month are
                // excluded.
                var details = _031logLayer.GetDetail().Where(x => x.IdChecklistFuelComp == id && x.ChecklistWeek == week).AsQueryable();
                // The whole questionnaire table is loaded once and searched per answer below.
                var questionaires = _questionaireLayer.Get().AsQueryable();

                // Only the stored answer fields are copied here; group, wording and the yes/no
                // text are added in the loop.
                var data = details.Select(x => new Form031LogDetailViewModel()
                {
                    id_checklist_fuel_detail = x.IdChecklistFuelCompDetail,
                    id_questionaire = x.IdQuestionaire,
                    chcecklist_val = x.ChecklistValue,
                    questionaire_comment = x.ChecklistComment,
                    created_by = x.CreatedBy,
                    created_date = x.CreatedDate
                }).ToList();

                foreach (var item in data)
                {
                    // An answer whose questionnaire row is gone keeps no group or wording.
                    var question = questionaires.Where(x => x.IdQuestionaire == item.id_questionaire).FirstOrDefault();
                    item.questionaire_group = question?.QuestionaireGroup;
                    item.questionaire_desc = question?.Questionaire;
                    // Only the value 1 reads as YA; any other value, such as 0 or 2, reads as
                    // TIDAK.
                    item.chcecklist_val_desc = item.chcecklist_val == 1? "YA": "TIDAK";
                }
                // The group filter runs after enrichment because the group comes from the
                // questionnaire row. With a group given, answers whose question was not found have
                // a null group and are dropped.
                if(group != null)
                {
                    data = data.Where(x => x.questionaire_group == group).ToList();
                }

                result.Value = data;
                result.StatusCode = 200;
                // The week number is put into the message text; a null week adds nothing after the
                // prefix.
                result.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_SUCCESS, "Minggu ke " + week);
            }
            catch (Exception ex)
            {
                // Same error extraction as in GetSummary, with the week included in the failure
                // message.
                var error = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_FAIL, "Minggu ke " + week, error);
            }

            return result;
        }

        /// <summary>
        /// Stores one week of answers for a checker's month. The checks run in order: missing date,
        /// then fewer than 20 answers, then a duplicate week. A failed check gives 500, and an
        /// exception gives 400.
        /// </summary>
        public ResultModel<Form031LogMasterViewModel> Insert(Form031LogMasterViewModel model, List<FormRefQuestionaireViewModel> detail)
        {
            ResultModel<Form031LogMasterViewModel> result = new ResultModel<Form031LogMasterViewModel>();
            try
            {
                // The month is matched on the stored ChecklistMonth, so a week filled in on a date
                // in another month still finds its master. This lookup runs before
                // checklist_date is validated.
                var _query = _031logLayer.Get().Where(x => x.ChecklistBy == model.checklist_by 
                                                        && x.ChecklistYear == model.checklist_year
                                                        && x.ChecklistMonth == model.checklist_month).FirstOrDefault();
                // A missing date is rejected before anything is written, even though the master
                // lookup has already run.
                if (model.checklist_date == null)
                {
                    result.StatusCode = 500;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Tgl Checklist");
                }
                else if (detail.Count() < 20)
                {
                    // At least 20 answers are required; for example, a submission of 19 is
                    // rejected and nothing is saved. A null detail list makes Count throw, which
                    // lands in the catch with status 400.
                    result.StatusCode = 500;
                    result.StatusMessage = "Checklist belum lengkap diisi";
                }
                else
                {
                    // Filled in only on the new-master path; the existing-master path uses the
                    // master that was found instead.
                    Form031LOGMasterModel modelMaster = new Form031LOGMasterModel();

                    // With no master yet for this checker, year and month, this is the first week
                    // submitted, so no duplicate-week check is needed here.
                    if (_query == null)
                    {
                        // The new id is also written into every detail row below, which is what
                        // ties the answers to this master.
                        modelMaster.IdChecklistFuelComp = TextHelper.GenerateGuid();
                        modelMaster.ChecklistBy = model.checklist_by;
                        // The checklist date is set only when the master is created, so later
                        // weeks of the month do not change it.
                        modelMaster.ChecklistDate = model.checklist_date;
                        modelMaster.ChecklistYear = model.checklist_year;
                        modelMaster.ChecklistMonth = model.checklist_month;
                        modelMaster.CreatedBy = model.created_by;
                        modelMaster.CreatedDate = DateTime.Now;
                        // The master is handed to the layer before the details; both are persisted
                        // by the single SaveChanges after BulkInsertDetail.
                        _031logLayer.Insert(modelMaster);

                        List<Form031LOGDetailModel> details = new List<Form031LOGDetailModel>();
                        foreach (FormRefQuestionaireViewModel item in detail)
                        {
                            // Each answer gets its own generated id and carries the submitted week
                            // number, which GetDetail and the duplicate check filter on.
                            Form031LOGDetailModel modelDetail = new Form031LOGDetailModel()
                            {
                                IdChecklistFuelCompDetail = TextHelper.GenerateGuid(),
                                IdChecklistFuelComp = modelMaster.IdChecklistFuelComp,
                                ChecklistWeek = model.checklist_week,
                                IdQuestionaire = item.id_questionaire,
                                ChecklistValue = item.questionaire_val,
                                ChecklistComment = item.questionaire_comment,
                                CreatedBy = model.created_by,
                                CreatedDate = DateTime.Now
                            };
                            details.Add(modelDetail);
                        }
                        _031logLayer.BulkInsertDetail(details);
                        _031logLayer.SaveChanges();

                        result.StatusCode = 200;
                        result.StatusMessage = string.Format(AppMessage.CORE_SAVE_SUCCESS);
                    }
                    else
                    {
                        // Any existing answer for this master and week counts as that week already
                        // having been submitted.
                        var _queryDetail = _031logLayer.GetDetail().Where(x => x.ChecklistWeek == model.checklist_week
                                                        && x.IdChecklistFuelComp == _query.IdChecklistFuelComp)
                                                .AsQueryable();
                        // Even one existing row blocks the whole submission, so a week cannot be
                        // re-sent or topped up through Insert.
                        if (_queryDetail.Count() > 0)
                        {
                            result.StatusCode = 500;
                            result.StatusMessage = string.Format(AppMessage.CORE_INPUT_EXISTING, "Minggu ke" + model.checklist_week + "bulan ini");
                        }
                        else
                        {
                            // Same detail building as the new-master path, but linked to the
                            // existing master's id.
                            List<Form031LOGDetailModel> details = new List<Form031LOGDetailModel>();
                            foreach (FormRefQuestionaireViewModel item in detail)
                            {
                                Form031LOGDetailModel modelDetail = new Form031LOGDetailModel()
                                {
                                    IdChecklistFuelCompDetail = TextHelper.GenerateGuid(),
                                    IdChecklistFuelComp = _query.IdChecklistFuelComp,
                                    ChecklistWeek = model.checklist_week,
                                    IdQuestionaire = item.id_questionaire,
                                    ChecklistValue = item.questionaire_val,
                                    ChecklistComment = item.questionaire_comment,
                                    CreatedBy = model.created_by,
                                    CreatedDate = DateTime.Now
                                };
                                details.Add(modelDetail);
                            }
                            _031logLayer.BulkInsertDetail(details);
                            _031logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = string.Format(AppMessage.CORE_SAVE_SUCCESS);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions here report 400, while GetSummary, GetDetail and Update report 500
                // for theirs.
                var error = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                result.StatusCode = 400;
                result.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, error);
            }
            return result;
        }

        /// <summary>
        /// Records one approval decision, either FOGC or section head, for one week of an existing
        /// master, stamping who decided, when and any remark. An unknown master id or a week
        /// outside 1 to 5 gives 400, as does a request with neither decision.
        /// </summary>
        public ResultModel<Form031LogMasterViewModel> Update(Form031LogMasterViewModel model)
        {
            ResultModel<Form031LogMasterViewModel> result = new ResultModel<Form031LogMasterViewModel>();
            try
            {
                // The master is found by its id alone; its year and month play no part here.
                var _query = _031logLayer.Get().Where(x => x.IdChecklistFuelComp == model.id_checklist_fuel).FirstOrDefault();
                // The week check comes before the approval check, so a bad week with no decision
                // reports the week as missing.
                if(_query != null)
                {
                    // Each week has its own set of approval columns, so the week number selects
                    // which set is written. A week other than 1 to 5 is rejected with 400.
                    if (model.checklist_week == 1)
                    {
                        // The FOGC decision wins when both decisions are sent: only the FOGC
                        // columns are written and the section values are ignored.
                        if (model.is_fogc_valid != null)
                        {
                            _query.IsFogcValidWeek1 = model.is_fogc_valid;
                            _query.FogcyByWeek1 = model.fogc_by;
                            // The decision time is the server's current local time, not a value
                            // from the request; sending a new decision overwrites the previous one
                            // and its time.
                            _query.FogcDateWeek1 = DateTime.Now;
                            _query.FogcRemarkWeek1 = model.fogc_remark;
                            _031logLayer.Update(_query);
                            _031logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else if (model.is_section_valid != null)
                        {
                            // Reached only when no FOGC decision was sent; writes the section
                            // head's decision, name, time and remark for week 1.
                            _query.IsSectionValidWeek1 = model.is_section_valid;
                            _query.SectionByWeek1 = model.section_by;
                            _query.SectionDateWeek1 = DateTime.Now;
                            _query.SectionRemarkWeek1 = model.section_remark;
                            _031logLayer.Update(_query);
                            _031logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else
                        {
                            // Neither decision was given, so nothing is saved.
                            result.StatusCode = 400;
                            result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Status Approval");
                        }
                    }
                    else if (model.checklist_week == 2)
                    {
                        // Week 2 repeats the week 1 logic on its own columns; weeks 3 to 5 follow
                        // the same pattern.
                        if (model.is_fogc_valid != null)
                        {
                            _query.IsFogcValidWeek2 = model.is_fogc_valid;
                            _query.FogcyByWeek2 = model.fogc_by;
                            _query.FogcDateWeek2 = DateTime.Now;
                            _query.FogcRemarkWeek2 = model.fogc_remark;
                            _031logLayer.Update(_query);
                            _031logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else if (model.is_section_valid != null)
                        {
                            _query.IsSectionValidWeek2 = model.is_section_valid;
                            _query.SectionByWeek2 = model.section_by;
                            _query.SectionDateWeek2 = DateTime.Now;
                            _query.SectionRemarkWeek2 = model.section_remark;
                            _031logLayer.Update(_query);
                            _031logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else
                        {
                            result.StatusCode = 400;
                            result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Status Approval");
                        }
                    }
                    else if (model.checklist_week == 3)
                    {
                        if (model.is_fogc_valid != null)
                        {
                            _query.IsFogcValidWeek3 = model.is_fogc_valid;
                            _query.FogcyByWeek3 = model.fogc_by;
                            _query.FogcDateWeek3 = DateTime.Now;
                            _query.FogcRemarkWeek3 = model.fogc_remark;
                            _031logLayer.Update(_query);
                            _031logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else if (model.is_section_valid != null)
                        {
                            _query.IsSectionValidWeek3 = model.is_section_valid;
                            _query.SectionByWeek3 = model.section_by;
                            _query.SectionDateWeek3 = DateTime.Now;
                            _query.SectionRemarkWeek3 = model.section_remark;
                            _031logLayer.Update(_query);
                            _031logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else
                        {
                            result.StatusCode = 400;
                            result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Status Approval");
                        }
                    }
                    else if (model.checklist_week == 4)
                    {
                        if (model.is_fogc_valid != null)
                        {
                            _query.IsFogcValidWeek4 = model.is_fogc_valid;
                            _query.FogcyByWeek4 = model.fogc_by;
                            _query.FogcDateWeek4 = DateTime.Now;
                            _query.FogcRemarkWeek4 = model.fogc_remark;
                            _031logLayer.Update(_query);
                            _031logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else if (model.is_section_valid != null)
                        {
                            _query.IsSectionValidWeek4 = model.is_section_valid;
                            _query.SectionByWeek4 = model.section_by;
                            _query.SectionDateWeek4 = DateTime.Now;
                            _query.SectionRemarkWeek4 = model.section_remark;
                            _031logLayer.Update(_query);
                            _031logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else
                        {
                            result.StatusCode = 400;
                            result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Status Approval");
                        }
                    }
                    else if (model.checklist_week == 5)
                    {
                        if (model.is_fogc_valid != null)
                        {
                            _query.IsFogcValidWeek5 = model.is_fogc_valid;
                            _query.FogcyByWeek5 = model.fogc_by;
                            _query.FogcDateWeek5 = DateTime.Now;
                            _query.FogcRemarkWeek5 = model.fogc_remark;
                            _031logLayer.Update(_query);
                            _031logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else if (model.is_section_valid != null)
                        {
                            _query.IsSectionValidWeek5 = model.is_section_valid;
                            _query.SectionByWeek5 = model.section_by;
                            _query.SectionDateWeek5 = DateTime.Now;
                            _query.SectionRemarkWeek5 = model.section_remark;
                            _031logLayer.Update(_query);
                            _031logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else
                        {
                            result.StatusCode = 400;
                            result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Status Approval");
                        }
                    }
                    else
                    {
                        result.StatusCode = 400;
                        result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Minggu");
                    }
                }
                else
                {
                    // The message wraps a not-found text in the get-failure format, and nothing is
                    // saved.
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data tidak ditemukan");
                }

            }
            catch (Exception ex)
            {
                // Same error extraction as the other methods; a failure in Update or SaveChanges
                // ends here with status 500.
                var error = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_FAIL, error);
            }

            return result;
        }
    }
}
