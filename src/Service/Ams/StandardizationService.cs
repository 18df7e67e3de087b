/*
 * Handles create, read, update and delete of standardization records through StandardizationLayer,
 * maps them to view models, and reports every outcome as a ResultModel holding an HTTP-style
 * status code and a localized message. Get filters by department and id, then fills each row's
 * type name from AssetTypeLayer. Insert refuses a second record with the same department, level
 * and type code, while Update and Delete find the record by id. Each write calls the layer's
 * Insert, Update or Delete, then SaveChanges. Exceptions raised inside each try block become
 * status 500 rather than leaving the method.
 */
using BssCoreV2.Extension;
using ItLibraryV1.Layer.Ams;
using ItLibraryV1.Model.Ams;
using ItServiceV1.ViewModel.Ams;
using System;
using System.Collections.Generic;
using System.Linq;
using Localization = BssCoreV2.Localization;

namespace ItServiceV1.Service.Ams
{
    public class StandardizationService
    {
        private StandardizationLayer _standardLayer;
        private AssetTypeLayer _typeLayer;

        /// <summary>
        /// Builds its own layer instances.
        /// </summary>
        public StandardizationService()
        {
            _standardLayer = new StandardizationLayer();
            _typeLayer = new AssetTypeLayer();
        }

        /// <summary>
        /// Lets the caller supply both layers instead of creating new ones.
        /// </summary>
        public StandardizationService(StandardizationLayer standardLayer, AssetTypeLayer typeLayer)
        {
            _standardLayer = standardLayer;
            _typeLayer = typeLayer;
        }

        /// <summary>
        /// A null dept or id skips that filter, so passing two nulls returns every record. An empty
        /// result gives 404 and leaves Value unset.
        /// </summary>
        public ResultModel<List<StandardizationViewModel>> Get(string dept, string id)
        {
            ResultModel<List<StandardizationViewModel>> view = new ResultModel<List<StandardizationViewModel>>();

            try
            {
                var standard = _standardLayer.Get().AsQueryable();

                if (dept != null)
                {
                    standard = standard.Where(x => x.StandardDept == dept).AsQueryable();
                }

                if (id != null)
                {
                    standard = standard.Where(x => x.IdStandardization == id).AsQueryable();
                }

                // StandardSite, UpdatedBy and UpdatedDate are not copied, so Get never returns the
                // site saved by Insert.
                var model = standard.Select(x => new StandardizationViewModel
                {
                    id = x.IdStandardization,
                    type_code = x.AssetTypeCode,
                    standard_dept = x.StandardDept,
                    standard_lvl = x.StandardLevel,
                    lvl_name = x.StandardLevelName,
                    standard_spec = x.StandardSpec,
                    standard_app = x.StandardApp,
                    created_by = x.CreatedBy,
                    created_date = x.CreatedDate
                });

                var result = model.ToList();

                foreach (var item in result)
                {
                    // Calls AssetTypeLayer Get once per row. If no asset type has a matching code,
                    // type_name stays null.
                    item.type_name = _typeLayer.Get().Where(x => x.AssetTypeCode == item.type_code).Select(j => j.AssetTypeName).FirstOrDefault();
                }

                // Zero rows after filtering, for example an id that does not exist, takes the 404
                // branch instead of returning an empty list.
                if (result.Count > 0)
                {
                    view.Value = result;
                    view.StatusCode = 200;
                    view.StatusMessage = string.Format(Localization.AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    view.StatusCode = 404;
                    view.StatusMessage = string.Format(Localization.AppMessage.CORE_GET_FAIL, "Data Kosong", "*");
                }

            }
            catch (Exception e)
            {
                // If the exception wraps an inner exception two levels deep, that exception's full
                // ToString text, including its stack trace, becomes the message. Otherwise only
                // the outer exception's Message is used.
                var error = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                view.StatusCode = 500;
                view.StatusMessage = string.Format(Localization.AppMessage.CORE_GET_FAIL, error, "*");
            }

            return view;
        }

        public ResultModel<StandardizationViewModel> Insert(StandardizationViewModel model)
        {
            ResultModel<StandardizationViewModel> view = new ResultModel<StandardizationViewModel>();

            try
            {
                // The duplicate check compares only department, level and type code. Site, name
                // and id are not compared.
                var check = _standardLayer.Get().Where(x => x.StandardDept == model.standard_dept && x.StandardLevel == model.standard_lvl && x.AssetTypeCode == model.type_code).FirstOrDefault();
                if (check != null)
                {
                    // 302 means a matching record already exists, and nothing is written.
                    view.StatusCode = 302;
                    view.StatusMessage = string.Format(Localization.AppMessage.CORE_SAVE_FAIL, "Data sudah ada");
                }
                else
                {
                    // A new GUID string becomes the key, so any id on the incoming model is
                    // ignored. CreatedDate uses the server's local time.
                    var data = new StandardizationModel
                    {
                        IdStandardization = Guid.NewGuid().ToString(),
                        AssetTypeCode = model.type_code,
                        StandardDept = model.standard_dept,
                        StandardLevel = model.standard_lvl,
                        StandardLevelName = model.lvl_name,
                        StandardSite = model.standard_site,
                        StandardSpec = model.standard_spec,
                        StandardApp = model.standard_app,
                        CreatedBy = model.created_by,
                        CreatedDate = DateTime.Now
                    };

                    // SaveChanges follows the layer Insert, as it does for every write in this
                    // class.
                    _standardLayer.Insert(data);
                    _standardLayer.SaveChanges();

                    view.StatusCode = 200;
                    view.StatusMessage = string.Format(Localization.AppMessage.CORE_SAVE_SUCCESS);
                }
            }
            catch (Exception e)
            {
                var error = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                view.StatusCode = 500;
                view.StatusMessage = string.Format(Localization.AppMessage.CORE_SAVE_FAIL, error);
            }

            return view;
        }

        public ResultModel<StandardizationViewModel> Update(StandardizationViewModel model)
        {
            ResultModel<StandardizationViewModel> view = new ResultModel<StandardizationViewModel>();

            try
            {
                // The lookup uses only model.id. The other identifying fields on the model are not
                // checked against the stored record.
                var check = _standardLayer.Get().Where(x => x.IdStandardization == model.id).FirstOrDefault();
                if(check != null)
                {
                    // Only the name, spec and app change. Type code, department, level and site
                    // stay as stored, so an update cannot create a new duplicate under Insert's
                    // check.
                    check.StandardLevelName = model.lvl_name;
                    check.StandardSpec = model.standard_spec;
                    check.StandardApp = model.standard_app;

                    // The updater is read from the view model's created_by field, because the view
                    // model carries no separate updater field.
                    check.UpdatedBy = model.created_by;
                    check.UpdatedDate = DateTime.Now;

                    _standardLayer.Update(check);
                    _standardLayer.SaveChanges();

                    view.StatusCode = 200;
                    view.StatusMessage = string.Format(Localization.AppMessage.CORE_UPDATE_SUCCESS);
                }
                else
                {
                    // A missing id returns 400 here, whereas Get returns 404 for no data.
                    view.StatusCode = 400;
                    view.StatusMessage = string.Format(Localization.AppMessage.CORE_UPDATE_FAIL, "Data tidak ditemukan");
                }

            }
            catch (Exception e)
            {
                var error = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                view.StatusCode = 500;
                view.StatusMessage = string.Format(Localization.AppMessage.CORE_UPDATE_FAIL, error);
            }

            return view;
        }

        public ResultModel<StandardizationViewModel> Delete(StandardizationViewModel model)
        {
            ResultModel<StandardizationViewModel> view = new ResultModel<StandardizationViewModel>();

            try
            {
                // Only model.id selects the record to delete. lvl_name is used only in the
                // messages below.
                var check = _standardLayer.Get().Where(x => x.IdStandardization == model.id).FirstOrDefault();
                if (check != null)
                {
                    _standardLayer.Delete(check);
                    _standardLayer.SaveChanges();

                    view.StatusCode = 200;
                    view.StatusMessage = string.Format(Localization.AppMessage.CORE_DELETE_SUCCESS);
                }
                else
                {
                    view.StatusCode = 400;
                    // lvl_name fills the second placeholder of the delete message, in both the
                    // failure branch and the catch block.
                    view.StatusMessage = string.Format(Localization.AppMessage.CORE_DELETE_FAIL, "Data tidak ditemukan", model.lvl_name);
                }

            }
            catch (Exception e)
            {
                var error = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                view.StatusCode = 500;
                view.StatusMessage = string.Format(Localization.AppMessage.CORE_DELETE_FAIL, error, model.lvl_name);
            }

            return view;
        }
    }
}
