/*
 * Records a monthly checklist kept per employee, year and month: a master record carries approval
 * columns for weeks 1 to 5, and detail rows hold one answer per questionnaire item for a given
 * week. Insert creates the master when the first week is submitted, attaches later weeks to it and
 * refuses a week that already has rows. Update then writes one of two approval decisions for a
 * chosen week onto that master. GetSummary adds employee name, position, site and text approval
 * flags to the master rows, and GetDetail lists one week's answers with their questionnaire text.
 * Each of these four methods catches exceptions and reports the outcome through the StatusCode and
 * StatusMessage of the ResultModel it returns.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Linq;
using BssCoreV2.Constant;
using BssCoreV2.Extension;
using BssCoreV2.Helper;
using BssCoreV2.Localization;
using ItLibraryV1.Layer.SmartForm;
using ItLibraryV1.Model.SmartForm;
using ItServiceV1.ViewModel.SmartForm;
using HrLibraryV1.Layer;
#endregion
namespace ItServiceV1.Service.SmartForm
{
    /// <summary>
    /// Service over the checklist log tables. It turns layer entities into view models for reading,
    /// and turns submitted view models into entities for saving. Results and failures are returned
    /// in ResultModel rather than thrown.
    /// </summary>
    public class Form032LogService
    {
        /// <summary>
        /// Handles master reads and writes, detail reads, bulk detail inserts and SaveChanges.
        /// Every write in a call therefore goes through this one instance.
        /// </summary>
        private Form032LogLayer _032logLayer;
        /// <summary>
        /// Used only by GetDetail to resolve questionnaire group and text for each answer row.
        /// </summary>
        private FormRefQuestionaireLayer _questionaireLayer;
        /// <summary>
        /// Used only by GetSummary to resolve the checklist author by NIK into name, site and job
        /// code.
        /// </summary>
        private EmployeeLayer _empLayer; 
        /// <summary>
        /// Used only by GetSummary to turn the employee's KodeJB into a position name.
        /// </summary>
        private JabatanLayer _jabLayer;

        /// <summary>
        /// Creates its own layer instances, so a service built this way does not share layer state
        /// with any other object.
        /// </summary>
        public Form032LogService()
        {
            _032logLayer = new Form032LogLayer();
            _questionaireLayer = new FormRefQuestionaireLayer();
            _empLayer = new EmployeeLayer();
            _jabLayer = new JabatanLayer();
        }

        /// <summary>
        /// Takes the layers from the caller, so several services can share one instance. The
        /// parameter has the same name as the field, so the `this.` qualifier below is needed;
        /// without it the parameter would be assigned to itself and the field would stay null.
        /// </summary>
        public Form032LogService(Form032LogLayer _032logLayer, FormRefQuestionaireLayer questionaireLayer, EmployeeLayer empLayer, JabatanLayer jabLayer)
        {
            this._032logLayer = _032logLayer;
            _questionaireLayer = questionaireLayer;
            _empLayer = empLayer;
            _jabLayer = jabLayer;
        }

        /// <summary>
        /// Returns every master row from the summary source as a view model, adds employee details
        /// and converts the ten nullable approval values into display strings. An empty source is
        /// reported as a failure rather than as an empty list.
        /// </summary>
        public ResultModel<List<ViewForm032LogViewModel>> GetSummary()
        {
            var model = new ResultModel<List<ViewForm032LogViewModel>>();
            
            try
            {
                // The employee and position sources are read once here and searched again for
                // every summary row below.
                var query = _032logLayer.GetSummary().AsQueryable();
                var query_emp = _empLayer.Get().AsQueryable();
                var query_jbt = _jabLayer.Get().AsQueryable();
                // With no summary rows the method returns status 500 with "Data Kosong" and leaves
                // Value unset, so callers must not treat an empty result as a 200 with an empty
                // list.
                if (query.Count() > 0)
                {
                    // Maps the five week columns, their averages, both approval values per week
                    // and the month-to-date figure one to one. ToList materializes the rows so the
                    // loop below can set further properties on them.
                    var queryData = query.Select(x =>
                        new ViewForm032LogViewModel
                        {
                            id_checklist = x.IdChecklistLubeComp,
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
                            mtd = x.MonthToDate,

                        }).ToList();

                        // Fills the fields that the projection cannot set: author details, month
                        // description and approval flags.
                        foreach (var item in queryData)
                        {

                            // Matches the checklist author against employee NIK and takes the
                            // first match. When no employee matches, checklist_name,
                            // checklist_position and checklist_site keep their default values.
                            var _dataEmp = query_emp.Where(x => x.NIK == item.checklist_by).FirstOrDefault();
                            if (_dataEmp != null)
                            {
                                // The position is looked up through the employee's KodeJB. If no
                                // position matches, checklist_position becomes an empty string
                                // while name and site are still filled.
                                var _dataJBT = query_jbt.Where(x => x.KodeJB == _dataEmp.KodeJB).FirstOrDefault();
                                item.checklist_name = _dataEmp == null ? "" : _dataEmp.Nama;
                                item.checklist_position = _dataJBT == null ? "" : _dataJBT.Nama;
                                item.checklist_site = _dataEmp == null ? "" : _dataEmp.KodeST;
                            }
                            // The month number is converted to its string form to use as the key,
                            // so month 3 reads the entry under "3" in DcMonth.
                            item.bulan_desc = AppConstant.MonthCode.DcMonth[item.bulan.ToString()];

                            // Each approval is three-state: true gives "APPROVE …", false gives
                            // "REJECT …" and null gives "OUTSTANDING …". For example,
                            // is_fogc_valid_week_3 = false produces "REJECT FOGC", and a week that
                            // was never reviewed stays "OUTSTANDING FOGC".
                            if (item.is_fogc_valid_week_1 == true) item.is_fogc_valid_week_1_flag = "APPROVE FOGC"; 
                            else if (item.is_fogc_valid_week_1 == false) item.is_fogc_valid_week_1_flag = "REJECT FOGC";
                            else item.is_fogc_valid_week_1_flag = "OUTSTANDING FOGC";

                            // The second approval for a week is converted on its own, so one week
                            // can show "APPROVE FOGC" together with "OUTSTANDING KASI/KABAG".
                            if (item.is_section_valid_week_1 == true) item.is_section_valid_week_1_flag = "APPROVE KASI/KABAG";
                            else if (item.is_section_valid_week_1 == false) item.is_section_valid_week_1_flag = "REJECT KASI/KABAG";
                            else item.is_section_valid_week_1_flag = "OUTSTANDING KASI/KABAG";

                            if (item.is_fogc_valid_week_2 == true) item.is_fogc_valid_week_2_flag = "APPROVE FOGC";
                            else if (item.is_fogc_valid_week_2 == false) item.is_fogc_valid_week_2_flag = "REJECT FOGC";
                            else item.is_fogc_valid_week_2_flag = "OUTSTANDING FOGC";

                            if (item.is_section_valid_week_2 == true) item.is_section_valid_week_2_flag = "APPROVE KASI/KABAG";
                            else if (item.is_section_valid_week_2 == false) item.is_section_valid_week_2_flag = "REJECT KASI/KABAG";
                            else item.is_section_valid_week_2_flag = "OUTSTANDING KASI/KABAG";

                            if (item.is_fogc_valid_week_3 == true) item.is_fogc_valid_week_3_flag = "APPROVE FOGC";
                            else if (item.is_fogc_valid_week_3 == false) item.is_fogc_valid_week_3_flag = "REJECT FOGC";
                            else item.is_fogc_valid_week_3_flag = "OUTSTANDING FOGC";

                            if (item.is_section_valid_week_3 == true) item.is_section_valid_week_3_flag = "APPROVE KASI/KABAG";
                            else if (item.is_section_valid_week_3 == false) item.is_section_valid_week_3_flag = "REJECT KASI/KABAG";
                            else item.is_section_valid_week_3_flag = "OUTSTANDING KASI/KABAG";

                            if (item.is_fogc_valid_week_4 == true) item.is_fogc_valid_week_4_flag = "APPROVE FOGC";
                            else if (item.is_fogc_valid_week_4 == false) item.is_fogc_valid_week_4_flag = "REJECT FOGC";
                            else item.is_fogc_valid_week_4_flag = "OUTSTANDING FOGC";

                            if (item.is_section_valid_week_4 == true) item.is_section_valid_week_4_flag = "APPROVE KASI/KABAG";
                            else if (item.is_section_valid_week_4 == false) item.is_section_valid_week_4_flag = "REJECT KASI/KABAG";
                            else item.is_section_valid_week_4_flag = "OUTSTANDING KASI/KABAG";

                            if (item.is_fogc_valid_week_5 == true) item.is_fogc_valid_week_5_flag = "APPROVE FOGC";
                            else if (item.is_fogc_valid_week_5 == false) item.is_fogc_valid_week_5_flag = "REJECT FOGC";
                            else item.is_fogc_valid_week_5_flag = "OUTSTANDING FOGC";

                            if (item.is_section_valid_week_5 == true) item.is_section_valid_week_5_flag = "APPROVE KASI/KABAG";
                            else if (item.is_section_valid_week_5 == false) item.is_section_valid_week_5_flag = "REJECT KASI/KABAG";
                            else item.is_section_valid_week_5_flag = "OUTSTANDING KASI/KABAG";

                        }
                    
                    

                    // Value is set only on this success path. The empty and exception paths return
                    // a null Value.
                    model.Value = queryData;
                    model.StatusCode = 200;
                    model.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    // Reaching this branch means the query worked but returned no rows. Callers
                    // see this as a 500 even though no error occurred.
                    model.StatusCode = 500;
                    model.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data Kosong");
                }

            }
            catch (Exception e)
            {
                // Prefers the exception two levels down, where wrapped data-access errors usually
                // carry the real cause, and uses its full ToString(), stack trace included. If
                // that level is missing, only the outer message is used; with a single inner
                // exception, that inner one is ignored.
                var errorMessage = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
               
                model.StatusCode = 500;
                model.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, errorMessage);
            }
            return model;
        }
       
        /// <summary>
        /// Returns the answers for one master id and one week, each with its questionnaire group
        /// and text. When group is non-null, only rows in that group are kept. An empty match still
        /// succeeds with an empty list.
        /// </summary>
        public ResultModel<List<Form032LogDetailViewModel>> GetDetail(string id, int? week,string group)
        {
            var model = new ResultModel<List<Form032LogDetailViewModel>>();
            try
            {
                // Both filters apply together. Rows of the same master from other weeks are
                // excluded, so week 2 returns only week-2 answers.
                var query = _032logLayer.GetDetail().Where(x => x.IdChecklistLubeComp == id && x.ChecklistWeek == week).AsQueryable();
                var query_question = _questionaireLayer.Get().AsQueryable();

                var queryData = query.Select(x =>
                        new Form032LogDetailViewModel
                        {
                            id_checklist_lube_detail = x.IdChecklistLubeCompDetail,
                            id_questionaire = x.IdQuestionaire,
                            chcecklist_val = x.ChecklistValue,
                            questionaire_comment = x.ChecklistComment,
                            created_by =x.CreatedBy,
                            created_date = x.CreatedDate,
                            
                        }).ToList();

                // The group and description come from the questionnaire source after projection,
                // and the group filter below depends on them.
                foreach(var item in queryData)
                {
                    var data = query_question.Where(x => x.IdQuestionaire == item.id_questionaire).FirstOrDefault();
                    // If no questionnaire matches the id, group and description stay null instead
                    // of raising an error.
                    item.questionaire_group = data?.QuestionaireGroup;
                    item.questionaire_desc = data?.Questionaire;
                    // Only the value 1 is shown as "YA". Every other value, including 0 and null,
                    // is shown as "TIDAK".
                    item.chcecklist_val_desc = item.chcecklist_val == 1 ? "YA" : "TIDAK";
                }
                // The group filter runs in memory after the lookup. Rows whose questionnaire was
                // not found have a null group and are dropped whenever a group is given: with
                // group "A", a row with no matching questionnaire does not appear.
                if(group != null)
                {
                    queryData = queryData.Where(x => x.questionaire_group == group).ToList();

                }

                // An id or week with no rows still reaches here with an empty list and status 200.
                model.Value = queryData;
                model.StatusCode = 200;
                // The week number goes into the message. A null week leaves only "Minggu ke "
                // because string concatenation treats null as empty.
                model.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_SUCCESS,"Minggu ke "+week);
            }
            catch (Exception e)
            {
                var errorMessage = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();

                model.StatusCode = 500;
                // The failure message names the requested week as well as the extracted error
                // text.
                model.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_FAIL, "Minggu ke " + week, errorMessage);
            }
            return model;
        }
        /// <summary>
        /// Saves one week of checklist answers. If the employee has no master for the year and
        /// month, a master is created with the answers; otherwise the answers are attached to the
        /// existing master, unless that week already has rows. model supplies master and week data,
        /// and detail supplies one entry per answered question.
        /// </summary>
        public ResultModel<Form032LogMasterViewModel> Insert(Form032LogMasterViewModel model,List<FormRefQuestionaireViewModel> detail)
        {
            var result = new ResultModel<Form032LogMasterViewModel>();
            
            try
            {
                // The existing master is looked up by employee, year and the stored
                // ChecklistMonth, so a week filled in on a date in another month still finds it.
                var _query = _032logLayer.Get().Where(x => x.ChecklistBy == model.checklist_by && x.ChecklistYear == model.checklist_year && x.ChecklistMonth == model.checklist_month).FirstOrDefault();
                // Validation runs after the master lookup above, so that query runs even for input
                // that is then rejected. The checks run in order: date, week, then answer count,
                // and only the first failure is reported.
                if (model.checklist_date == null)
                {
                    result.StatusCode = 500;
                    result.StatusMessage = String.Format(AppMessage.CORE_EMPTY_INPUT, "Tgl Checklist");
                }
                else if (model.checklist_week == null)
                {
                    result.StatusCode = 500;
                    result.StatusMessage = String.Format(AppMessage.CORE_EMPTY_INPUT, "Minggu");
                }
                else if(detail.Count() < 20)
                {
                    result.StatusCode = 500;
                    result.StatusMessage = $"Checklist belum lengkap diisi";
                }
              
                else
                {

                    var main = new Form032LOGMasterModel();

                    // No master exists for this employee, year and month, so this submission
                    // creates it together with its first week's details.
                    if (_query == null)
                    {
                        // The master gets a fresh GUID. The detail rows below reuse this id as
                        // their link, so it must be set before they are built.
                        main.IdChecklistLubeComp = TextHelper.GenerateGuid();
                        main.ChecklistBy = model.checklist_by;
                        main.ChecklistDate = model.checklist_date;
                        main.ChecklistYear = model.checklist_year;
                        main.ChecklistMonth = model.checklist_month;
                        main.CreatedBy = model.created_by;
                        // The master keeps the checklist_date of the first submitted week. Later
                        // weeks added to it do not change this date.
                        main.CreatedDate = DateTime.Now;


                        // The master is handed to the layer before the details. Both are saved
                        // together by the single SaveChanges after the bulk insert.
                        _032logLayer.Insert(main);

                        var _listDetailModel = new List<Form032LOGDetailModel>();
                        // Each answer becomes one detail row stamped with the submitted week, so
                        // the week number, not the date, decides which week the answers belong to.
                        foreach (var item in detail)
                        {
                            var _model = new Form032LOGDetailModel()
                            {
                                IdChecklistLubeCompDetail = TextHelper.GenerateGuid(),
                                IdChecklistLubeComp = main.IdChecklistLubeComp,
                                ChecklistWeek = model.checklist_week,
                                IdQuestionaire = item.id_questionaire,
                                ChecklistValue = item.questionaire_val,
                                ChecklistComment = item.questionaire_comment,
                                CreatedBy = model.created_by,
                                CreatedDate = DateTime.Now,

                            };
                            _listDetailModel.Add(_model);
                        }
                        // Nothing is saved until SaveChanges runs, so an exception before that
                        // point leaves neither the master nor the details saved.
                        _032logLayer.BulkInsertDetail(_listDetailModel);
                        _032logLayer.SaveChanges();
                       

                        result.StatusCode = 200;
                        result.StatusMessage = String.Format(AppMessage.CORE_SAVE_SUCCESS);
                    }
                    else
                    {
                        // A master already exists. Any detail row for the same week under it
                        // blocks the insert, which keeps at most one set of answers per week and
                        // month.
                        var queryDetail = _032logLayer.GetDetail().Where(x => x.ChecklistWeek == model.checklist_week && x.IdChecklistLubeComp == _query.IdChecklistLubeComp).AsQueryable();
                        if (queryDetail.Count() > 0)
                        {
                            // A repeated week is rejected as a whole. Existing answers are neither
                            // replaced nor merged.
                            result.StatusCode = 500;
                            result.StatusMessage = String.Format(AppMessage.CORE_INPUT_EXISTING, "Minggu ke " + model.checklist_week + " bulan ini");
                        }
                        else
                        {
                        // Same detail construction as the new-master path, but linked to the
                        // existing master's id. The master record itself is not modified.
                        var _listDetailModel = new List<Form032LOGDetailModel>();
                        foreach (var item in detail)
                        {

                                var _model = new Form032LOGDetailModel()
                                {
                                    IdChecklistLubeCompDetail = TextHelper.GenerateGuid(),
                                    IdChecklistLubeComp = _query.IdChecklistLubeComp,
                                    ChecklistWeek = model.checklist_week,
                                    IdQuestionaire = item.id_questionaire,
                                    ChecklistValue = item.questionaire_val,
                                    ChecklistComment = item.questionaire_comment,
                                    CreatedBy = model.created_by,
                                    CreatedDate = DateTime.Now,

                                };
                                _listDetailModel.Add(_model);
                            }
                            _032logLayer.BulkInsertDetail(_listDetailModel);
                            // Only detail rows are saved on this path.
                            _032logLayer.SaveChanges();

                           

                            result.StatusCode = 200;
                            result.StatusMessage = String.Format(AppMessage.CORE_SAVE_SUCCESS);
                        }
                        
                    }
                }

            }
            catch (Exception e)
            {
                var errorMessage = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();

                // Exceptions in Insert return status 400, while the other methods return 500 for
                // exceptions.
                result.StatusCode = 400;
                result.StatusMessage = String.Format(AppMessage.CORE_SAVE_FAIL, errorMessage);
            }
            return result;
        }


        /// <summary>
        /// Records one approval decision for one week on an existing master. Week 1 to 5 selects
        /// the set of columns, and the first non-null of is_fogc_valid and is_section_valid selects
        /// which approval is written. Exactly one approval is stored per call.
        /// </summary>
        public ResultModel<Form032LogMasterViewModel> Update(Form032LogMasterViewModel model)
        {
            var result = new ResultModel<Form032LogMasterViewModel>();

            try
            {
                // Looks the master up by id only; the employee and month are not checked here.
                var data = _032logLayer.Get().Where(x => x.IdChecklistLubeComp == model.id_checklist_lube).FirstOrDefault();
                if(data != null)
                {
                    // Only weeks 1 to 5 are accepted. Any other value, including null, falls
                    // through to the final branch and is reported as a missing "Minggu".
                    if(model.checklist_week == 1)
                    {
                        // The FOGC decision takes precedence. If a request carries both
                        // is_fogc_valid = true and is_section_valid = false, only the FOGC columns
                        // of that week are written and the section value is ignored.
                        if (model.is_fogc_valid != null)
                        {
                            // A later call for the same week and approval overwrites the earlier
                            // decision, reviewer, date and remark, so a rejection can be changed
                            // into an approval.
                            data.IsFogcValidWeek1 = model.is_fogc_valid;
                            data.FogcyByWeek1 = model.fogc_by;
                            // The decision time is the server's local clock, not a value supplied
                            // by the caller.
                            data.FogcDateWeek1 = DateTime.Now;
                            data.FogcRemarkWeek1 = model.fogc_remark;

                            // Each successful branch saves immediately. Error branches save
                            // nothing, so the master stays unchanged when the request is rejected.
                            _032logLayer.Update(data);
                            _032logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = String.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else if(model.is_section_valid != null)
                        {
                            // The section approval is reached only when is_fogc_valid is null, so
                            // recording it requires sending no FOGC value.
                            data.IsSectionValidWeek1 = model.is_section_valid;
                            data.SectionByWeek1 = model.section_by;
                            data.SectionDateWeek1 = DateTime.Now;
                            data.SectionRemarkWeek1 = model.section_remark;

                            _032logLayer.Update(data);
                            _032logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = String.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else
                        {
                            // Neither approval value was supplied, so nothing is written for this
                            // week.
                            result.StatusCode = 400;
                            result.StatusMessage = String.Format(AppMessage.CORE_EMPTY_INPUT, "Status Approval");
                        }
                    }else  if(model.checklist_week == 2)
                    {
                        // Week 2 follows the same rules as week 1, applied to the Week2 columns.
                        if (model.is_fogc_valid != null)
                        {
                            data.IsFogcValidWeek2 = model.is_fogc_valid;
                            data.FogcyByWeek2 = model.fogc_by;
                            data.FogcDateWeek2 = DateTime.Now;
                            data.FogcRemarkWeek2 = model.fogc_remark;

                            _032logLayer.Update(data);
                            _032logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = String.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else if (model.is_section_valid != null)
                        {
                            data.IsSectionValidWeek2 = model.is_section_valid;
                            data.SectionByWeek2 = model.section_by;
                            data.SectionDateWeek2 = DateTime.Now;
                            data.SectionRemarkWeek2 = model.section_remark;

                            _032logLayer.Update(data);
                            _032logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = String.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else
                        {
                            result.StatusCode = 400;
                            result.StatusMessage = String.Format(AppMessage.CORE_EMPTY_INPUT, "Status Approval");
                        }
                    }else if(model.checklist_week == 3)
                    {
                        // Week 3 follows the same rules, applied to the Week3 columns.
                        if (model.is_fogc_valid != null)
                        {
                            data.IsFogcValidWeek3 = model.is_fogc_valid;
                            data.FogcyByWeek3 = model.fogc_by;
                            data.FogcDateWeek3 = DateTime.Now;
                            data.FogcRemarkWeek3 = model.fogc_remark;

                            _032logLayer.Update(data);
                            _032logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = String.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else if (model.is_section_valid != null)
                        {
                            data.IsSectionValidWeek3 = model.is_section_valid;
                            data.SectionByWeek3 = model.section_by;
                            data.SectionDateWeek3 = DateTime.Now;
                            data.SectionRemarkWeek3 = model.section_remark;

                            _032logLayer.Update(data);
                            _032logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = String.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else
                        {
                            result.StatusCode = 400;
                            result.StatusMessage = String.Format(AppMessage.CORE_EMPTY_INPUT, "Status Approval");
                        }
                    }else if(model.checklist_week == 4)
                    {
                        // Week 4 follows the same rules, applied to the Week4 columns.
                        if (model.is_fogc_valid != null)
                        {
                            data.IsFogcValidWeek4 = model.is_fogc_valid;
                            data.FogcyByWeek4 = model.fogc_by;
                            data.FogcDateWeek4 = DateTime.Now;
                            data.FogcRemarkWeek4 = model.fogc_remark;

                            _032logLayer.Update(data);
                            _032logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = String.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else if (model.is_section_valid != null)
                        {
                            data.IsSectionValidWeek4 = model.is_section_valid;
                            data.SectionByWeek4 = model.section_by;
                            data.SectionDateWeek4 = DateTime.Now;
                            data.SectionRemarkWeek4 = model.section_remark;

                            _032logLayer.Update(data);
                            _032logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = String.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else
                        {
                            result.StatusCode = 400;
                            result.StatusMessage = String.Format(AppMessage.CORE_EMPTY_INPUT, "Status Approval");
                        }
                    }else if(model.checklist_week == 5)
                    {
                        // Week 5 is the last week with columns on the master, and it follows the
                        // same rules.
                        if (model.is_fogc_valid != null)
                        {
                            data.IsFogcValidWeek5 = model.is_fogc_valid;
                            data.FogcyByWeek5 = model.fogc_by;
                            data.FogcDateWeek5 = DateTime.Now;
                            data.FogcRemarkWeek5 = model.fogc_remark;

                            _032logLayer.Update(data);
                            _032logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = String.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else if (model.is_section_valid != null)
                        {
                            data.IsSectionValidWeek5 = model.is_section_valid;
                            data.SectionByWeek5 = model.section_by;
                            data.SectionDateWeek5 = DateTime.Now;
                            data.SectionRemarkWeek5 = model.section_remark;

                            _032logLayer.Update(data);
                            _032logLayer.SaveChanges();

                            result.StatusCode = 200;
                            result.StatusMessage = String.Format(AppMessage.CORE_UPDATE_SUCCESS);
                        }
                        else
                        {
                            result.StatusCode = 400;
                            result.StatusMessage = String.Format(AppMessage.CORE_EMPTY_INPUT, "Status Approval");
                        }
                    }
                    else
                    {
                        // Reached for any week outside 1 to 5. The approval values are not
                        // examined.
                        result.StatusCode = 400;
                        result.StatusMessage = String.Format(AppMessage.CORE_EMPTY_INPUT, "Minggu");
                    }

                    
                }
                else
                {
                    // An unknown id is reported as status 400 with "Data tidak ditemukan", and no
                    // write is attempted.
                    result.StatusCode = 400;
                    result.StatusMessage = String.Format(AppMessage.CORE_GET_FAIL, "Data tidak ditemukan");
                }
            
            }
            catch (Exception e)
            {
                var errorMessage = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();

                // An exception during lookup or save, for example from SaveChanges, returns status
                // 500 with the extracted inner message.
                result.StatusCode = 500;
                result.StatusMessage = String.Format(AppMessage.CORE_UPDATE_FAIL, errorMessage);
            }
            return result;
        }
    }
    
}
