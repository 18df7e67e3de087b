/*
 * Reads and creates suggestion forms. Each form is stored as a master record and is shown to
 * callers as a view model with the submitter's name added. Get and GetById copy record fields into
 * view models, then look up the employee whose NIK equals the form's ss_nik to fill ss_name.
 * Insert checks the required inputs in a fixed order and builds a new record. It numbers the
 * record through GenerateSsNumber before saving it. Every method catches exceptions and reports
 * the outcome through StatusCode and StatusMessage on a ResultModel instead of throwing.
 */
using BssCoreV2.Extension;
using BssCoreV2.Localization;
using ItLibraryV1.Layer;
using ItLibraryV1.Model;
using ItLibraryV1.Model.SmartForm;
using ItServiceV1.ViewModel.SmartForm;
using HrLibraryV1.Layer;
using System;
using System.Collections.Generic;
using System.Linq;
using BssCoreV2.Helper;
using ItLibraryV1.Layer.SmartForm;

namespace ItServiceV1.Service.SmartForm
{
    public class Form009OdService
    {
        /// <summary>
        /// Data layer for the form records; Insert and SaveChanges on it must be called in that
        /// order to persist a new form.
        /// </summary>
        private Form009OdLayer _009Layer;
        /// <summary>
        /// Employee source, used only to turn a form's NIK into a display name.
        /// </summary>
        private EmployeeLayer _empLayer;
        private JabatanLayer _jabLayer;

        /// <summary>
        /// Builds its own layer instances; the other constructor lets callers supply them instead.
        /// </summary>
        public Form009OdService()
        {
            _empLayer = new EmployeeLayer();
            _009Layer = new Form009OdLayer();
            _jabLayer = new JabatanLayer();
        }

        public Form009OdService(Form009OdLayer _009Layer, EmployeeLayer empLayer, JabatanLayer jabLayer)
        {
            this._009Layer = _009Layer;
            _empLayer = empLayer;
            _jabLayer = jabLayer;
        }

        /// <summary>
        /// Returns every form record, unfiltered, with the submitter's name attached where an
        /// employee matches.
        /// </summary>
        public ResultModel<List<Form009OdViewModel>> Get()
        {
            var result = new ResultModel<List<Form009OdViewModel>>();

            try
            {
                var _009 = _009Layer.Get().AsQueryable();
                var emps = _empLayer.Get().AsQueryable();

                // The projection leaves ss_name unset; the loop below fills it in after the list
                // is built.
                var _data = _009.Select(x => new Form009OdViewModel()
                {
                    id_ss = x.IdSs,
                    ss_date = x.SsDate,
                    ss_no = x.SsNo,
                    ss_nik = x.SsNik,
                    ss_dept = x.SsDept,
                    ss_site = x.SsSite,
                    is_ss_quality = x.IsQuality,
                    is_ss_cost = x.IsCost,
                    is_ss_delivery = x.IsDelivery,
                    is_ss_morale = x.IsMorale,
                    is_ss_safety = x.IsSafety,
                    ss_title = x.SsTitle,
                    deviation_date = x.DeviationDate,
                    deviation_loc = x.DeviationLocation,
                    deviation_relation = x.DeviationRelation,
                    deviation_desc = x.DeviationDesc,
                    idea_desc = x.IdeaDesc,
                    process_desc = x.ProcessDesc,
                    benefit_desc = x.BenefitDesc,
                    created_by = x.CreatedBy,
                    created_at = x.CreatedDate
                }).ToList();

                foreach(var item in _data)
                {
                    // Takes the first employee whose NIK equals the form's ss_nik. When no
                    // employee matches, ss_name keeps its default and the form is still returned.
                    var emp = emps.Where(x => x.NIK == item.ss_nik).FirstOrDefault();
                    if(emp != null)
                    {
                        item.ss_name = emp.Nama;
                    }
                }

                result.Value = _data;

                result.StatusCode = 200;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
            }
            catch (Exception e)
            {
                // When the exception has an inner exception nested two levels deep, the full
                // ToString text of that innermost one is reported. Otherwise only the outer
                // message is used, even if a single inner exception exists.
                var msg = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, msg);
            }

            return result;
        }

        /// <summary>
        /// Looks up one form by exact IdSs match and returns 404 with no Value when none exists.
        /// </summary>
        public ResultModel<Form009OdViewModel> GetById(string Id)
        {
            var result = new ResultModel<Form009OdViewModel>();

            try
            {
                // FirstOrDefault means that if several records shared an IdSs, only the first
                // would be returned.
                var _ss = _009Layer.Get().Where(x => x.IdSs == Id).FirstOrDefault();
                if (_ss == null)
                {
                    result.StatusCode = 404;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data tidak ditemukan");
                    return result;
                }
                // The employee list is fetched only after the form is found, so a missing id never
                // touches the employee layer.
                var emps = _empLayer.Get().AsQueryable();

                var _data = new Form009OdViewModel()
                {
                    id_ss = _ss.IdSs,
                    ss_date = _ss.SsDate,
                    ss_no = _ss.SsNo,
                    ss_nik = _ss.SsNik,
                    ss_dept = _ss.SsDept,
                    ss_site = _ss.SsSite,
                    is_ss_quality = _ss.IsQuality,
                    is_ss_cost = _ss.IsCost,
                    is_ss_delivery = _ss.IsDelivery,
                    is_ss_morale = _ss.IsMorale,
                    is_ss_safety = _ss.IsSafety,
                    ss_title = _ss.SsTitle,
                    deviation_date = _ss.DeviationDate,
                    deviation_loc = _ss.DeviationLocation,
                    deviation_relation = _ss.DeviationRelation,
                    deviation_desc = _ss.DeviationDesc,
                    idea_desc = _ss.IdeaDesc,
                    process_desc = _ss.ProcessDesc,
                    benefit_desc = _ss.BenefitDesc,
                    created_by = _ss.CreatedBy,
                    created_at = _ss.CreatedDate
                };

                var emp = emps.Where(x => x.NIK == _data.ss_nik).FirstOrDefault();
                if(emp != null)
                {
                    _data.ss_name = emp.Nama;
                }

                result.Value = _data;

                result.StatusCode = 200;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
            }
            catch (Exception e)
            {
                var msg = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, msg);
            }

            return result;
        }

        /// <summary>
        /// Validates the input, then saves a new form. On success only the status is set and the
        /// saved record is not returned in Value.
        /// </summary>
        public ResultModel<Form009OdViewModel> Insert(Form009OdViewModel model) //Add New SS
        {
            var result = new ResultModel<Form009OdViewModel>();

            try
            {
                // The type check fails only when all five flags are null, so a single flag set,
                // even to false, satisfies it.
                if (model.is_ss_quality == null && model.is_ss_delivery == null && model.is_ss_cost == null && model.is_ss_safety == null && model.is_ss_morale == null)
                {
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Tipe ss");
                }
                else if(model.ss_title == null || model.ss_title == "")
                {
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Judul ss");
                }
                else if(model.deviation_date == null)
                {
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Tgl temuan");
                }
                else if(model.deviation_loc == null || model.deviation_loc == "")
                {
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Lokasi temuan");
                }
                else if(model.deviation_relation == null || model.deviation_relation == "")
                {
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Hubungan pekerjaan");
                }
                else if(model.deviation_desc == null || model.deviation_desc == "")
                {
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Uraian masalah");
                }
                else if(model.idea_desc == null || model.idea_desc == "")
                {
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Ide yang diajukan");
                }
                else if(model.process_desc == null || model.process_desc == "")
                {
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Uraian Proses");
                }
                else if(model.benefit_desc == null || model.benefit_desc == "")
                {
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Manfaat yang dirasakan");
                }
                else
                {
                    // The id is always newly generated and the creation time is taken from the
                    // server clock, so any id_ss or created_at sent in the model is ignored.
                    // ss_date is not validated above. If it is null, GenerateSsNumber throws on
                    // .Value and the exception lands in the catch below as a 500 save failure.
                    var _ss = new Form009ODMasterModel()
                    {
                        IdSs = TextHelper.GenerateGuid(),
                        SsNo = GenerateSsNumber(model),
                        SsDate = model.ss_date,
                        SsNik = model.ss_nik,
                        SsDept = model.ss_dept,
                        SsSite = model.ss_site,
                        SsTitle = model.ss_title,

                        IsQuality = model.is_ss_quality,
                        IsCost = model.is_ss_cost,
                        IsDelivery = model.is_ss_delivery,
                        IsMorale = model.is_ss_morale,
                        IsSafety = model.is_ss_safety,

                        DeviationDate = model.deviation_date,
                        DeviationDesc = model.deviation_desc,
                        DeviationLocation = model.deviation_loc,
                        DeviationRelation = model.deviation_relation,

                        IdeaDesc = model.idea_desc,
                        ProcessDesc = model.process_desc,
                        BenefitDesc = model.benefit_desc,

                        CreatedBy = model.created_by,
                        CreatedDate = DateTime.Now
                    };

                    // The record is added and then committed; without SaveChanges it would not be
                    // persisted.
                    _009Layer.Insert(_ss);
                    _009Layer.SaveChanges();

                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_SAVE_SUCCESS);
                }                
            }
            catch (Exception e)
            {
                var msg = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, msg);
            }

            return result;
        }

        /// <summary>
        /// Builds the form number as RALRAREX/site/SS/dept/year/n, where n is one more than the
        /// number of forms already dated in the same year. The count covers all sites and
        /// departments, so the sequence is shared by all of them. For example, with 3 forms already
        /// dated in the year, a new form gets .../year/4.
        /// </summary>
        public string GenerateSsNumber(Form009OdViewModel model)
        {
            var formNumber = string.Empty;
            // The year comes only from the new form's own date, so a form's sequence number
            // depends on its ss_date year, not on the current year.
            int? tahun = model.ss_date.Value.Year;
            
            // Filters by the year of each stored SsDate. Only the count of the result is used to
            // build the number.
            var _data = _009Layer.Get().Where(j => j.SsDate.Value.Year == tahun).AsQueryable().OrderByDescending(j => j.SsNo);

            // With no forms in the year the number ends in 1. This equals count + 1, so the branch
            // gives the same result as the one below.
            if (_data.Count() == 0)
            {
                formNumber = "RALRAREX/" + model.ss_site + "/SS/" + model.ss_dept + "/" + tahun + "/" + 1;
            }

            // Count is never negative, so exactly one of the two branches sets formNumber and the
            // empty starting value is never returned. For example, with 5 forms in the year, site
            // and department values are joined with the year and the suffix 6.
            if (_data.Count() >= 1)
            {
                formNumber = "RALRAREX/" + model.ss_site + "/SS/" + model.ss_dept + "/" + tahun + "/" + (_data.Count() + 1);
            }

            return formNumber;
        }
    }
}
