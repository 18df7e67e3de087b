/*
 * Keeps a catalogue of asset types, each a code and a name, by listing, adding, renaming and
 * deleting them through one AssetTypeLayer. Every method wraps its work in a ResultModel that
 * carries an HTTP status code and a formatted message rather than throwing; any exception becomes
 * a 500 result. Writes follow the same order: look up existing rows, validate, change the layer,
 * then call SaveChanges. Lookups go by type code, and both code and name are kept unique.
 */
using BssCoreV2.Extension;
using BssCoreV2.Localization;
using ItLibraryV1.Layer.Ams;
using ItLibraryV1.Model.Ams;
using ItServiceV1.ViewModel.Ams;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ItServiceV1.Service.Ams
{
    public class AssetTypeService
    {
        /// <summary>
        /// Single data access object shared by all four operations; each lookup calls Get again
        /// rather than caching rows.
        /// </summary>
        private readonly AssetTypeLayer _typeLayer;

        /// <summary>
        /// Builds its own layer, so callers that need a substitute layer use the other constructor.
        /// </summary>
        public AssetTypeService()
        {
            _typeLayer = new AssetTypeLayer();
        }

        public AssetTypeService(AssetTypeLayer typeLayer)
        {
            _typeLayer = typeLayer;
        }
        #region GET
        /// <summary>
        /// gets the asset types
        /// </summary>
        /// <returns></returns>
        public ResultModel<List<AssetTypeViewModel>> Get()
        {
            ResultModel<List<AssetTypeViewModel>> result = new ResultModel<List<AssetTypeViewModel>>();

            try
            {
                // Projects each stored row to the view model's snake_case fields before
                // materialising with ToList.
                var getModel = _typeLayer.Get().AsQueryable();
                var getViewModel = getModel.Select(x => new AssetTypeViewModel()
                {
                    type_code = x.AssetTypeCode,
                    type_name = x.AssetTypeName,
                });

                var list = getViewModel.ToList();
                // An empty catalogue is reported as 404 and Value is left unset, so callers must
                // check StatusCode before reading Value.
                if (list.Count() <= 0)
                {
                    result.StatusCode = (int)System.Net.HttpStatusCode.NotFound;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data masih kosong", "*");
                }
                else
                {
                    result.Value = list;
                    result.StatusCode = (int)System.Net.HttpStatusCode.OK;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
            }
            catch (Exception e)
            {
                // Prefers the first inner exception's message, going only one level deep.
                string message = e.InnerException == null ? e.Message.ToString() : e.InnerException.Message.ToString();
                result.StatusCode = (int)System.Net.HttpStatusCode.InternalServerError;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, message, "*");
            }

            return result;
        }
        #endregion
        #region POST
        /// <summary>
        /// used to register assettype
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ResultModel<AssetTypeViewModel> Insert(AssetTypeViewModel model)
        {
            // A null model fails on the first property read inside the try and is returned as a
            // 500 result.
            ResultModel<AssetTypeViewModel> result = new ResultModel<AssetTypeViewModel>();

            try
            {
                // The code and the name each reject null and an empty string.
                if (model.type_code == "" || model.type_code is null)
                {
                    result.StatusCode = (int)System.Net.HttpStatusCode.BadRequest;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Nomor tipe");
                }
                else if (model.type_name == "" || model.type_name is null)
                {
                    result.StatusCode = (int)System.Net.HttpStatusCode.BadRequest;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Nama tipe");
                }
                else
                {
                    //Getter type code
                    var existingTypeCode = _typeLayer.Get().Where(j => j.AssetTypeCode == model.type_code).FirstOrDefault();
                    // Both duplicate queries run before either is tested, so when code and name
                    // both clash only the code is reported.
                    var existingTypeName = _typeLayer.Get().Where(j => j.AssetTypeName == model.type_name).FirstOrDefault();

                    if (existingTypeCode != null)
                    {
                        // A duplicate is signalled with 302 Found, not 409, so callers distinguish
                        // it from success by the status code.
                        result.StatusCode = (int)System.Net.HttpStatusCode.Found;
                        result.StatusMessage = string.Format(AppMessage.CORE_INPUT_EXISTING, model.type_code);
                    }
                    else if (existingTypeName != null)
                    {
                        result.StatusCode = (int)System.Net.HttpStatusCode.Found;
                        result.StatusMessage = string.Format(AppMessage.CORE_INPUT_EXISTING, model.type_name);
                    }
                    else
                    {
                        // Only code and name are copied from the view model.
                        var insertModel = new AssetTypeModel
                        {
                            AssetTypeCode = model.type_code,
                            AssetTypeName = model.type_name
                        };

                        // Insert only stages the row; nothing is stored until SaveChanges, and a
                        // failure there lands in the catch below.
                        _typeLayer.Insert(insertModel);
                        _typeLayer.SaveChanges();

                        result.StatusCode = (int)System.Net.HttpStatusCode.OK;
                        result.StatusMessage = string.Format(AppMessage.CORE_SAVE_SUCCESS);
                    }
                }
            }
            catch (Exception e)
            {
                // Digs up to two levels of inner exceptions; at the second level it uses ToString,
                // which carries the exception type and stack trace as well as the message.
                string message = e.InnerException == null ? e.Message.ToString()
                    : e.InnerException.InnerException == null ? e.InnerException.Message.ToString()
                    : e.InnerException.InnerException.ToString();
                result.StatusCode = (int)System.Net.HttpStatusCode.InternalServerError;
                result.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, message);
            }

            return result;
        }
        #endregion
        #region PUT

        /// <summary>
        /// Update an existing AssetType
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ResultModel<AssetTypeViewModel> Update(AssetTypeViewModel model)
        {
            ResultModel<AssetTypeViewModel> result = new ResultModel<AssetTypeViewModel>();

            try
            {
                // The code is checked first, so an unknown code gives 404 even when the name is
                // also empty.
                var existingType = _typeLayer.Get().Where(j => j.AssetTypeCode == model.type_code).FirstOrDefault();

                if (existingType is null)
                {
                    result.StatusCode = (int)System.Net.HttpStatusCode.NotFound;
                    result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_FAIL, "Data tidak ditemukan.");
                }
                else if (model.type_name == "" || model.type_name is null)
                {
                    result.StatusCode = (int)System.Net.HttpStatusCode.BadRequest;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Nama tipe");
                }
                else if (_typeLayer.Get().Any(j => j.AssetTypeName == model.type_name && j.AssetTypeCode != model.type_code))
                {
                    // The uniqueness test skips the row being updated. For example, renaming code
                    // A1 from X to X matches only A1 itself, which is excluded, so it succeeds.
                    // Renaming A1 to a name already held by B2 returns 302.
                    result.StatusCode = (int)System.Net.HttpStatusCode.Found;
                    result.StatusMessage = string.Format(AppMessage.CORE_INPUT_EXISTING, model.type_name);
                }
                else
                {
                    // Only the name changes; the code is the lookup key and stays as stored.
                    existingType.AssetTypeName = model.type_name;
                    // Passes the tracked entity back to the layer, then SaveChanges persists the
                    // new name.
                    _typeLayer.Update(existingType);
                    _typeLayer.SaveChanges();

                    result.StatusCode = (int)System.Net.HttpStatusCode.OK;
                    result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                }

            }
            catch (Exception e)
            {
                string message = e.InnerException == null ? e.Message.ToString() : e.InnerException.Message.ToString();
                result.StatusCode = (int)System.Net.HttpStatusCode.InternalServerError;
                result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_FAIL, message);
            }

            return result;
        }
        #endregion
        #region Delete
        /// <summary>
        /// Delete a existing Asset type
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ResultModel<AssetTypeViewModel> Delete(AssetTypeViewModel model)
        {
            ResultModel<AssetTypeViewModel> result = new ResultModel<AssetTypeViewModel>();

            try
            {
                // Only type_code identifies the row; type_name serves only to fill the messages.
                var existingType = _typeLayer.Get().Where(j => j.AssetTypeCode == model.type_code).FirstOrDefault();

                if (existingType is null)
                {
                    result.StatusCode = (int)System.Net.HttpStatusCode.NotFound;
                    // The formatted message takes two arguments: the reason and the name the
                    // caller supplied, which may be null or empty.
                    result.StatusMessage = string.Format(AppMessage.CORE_DELETE_FAIL, "Data tidak ditemukan.", model.type_name);
                }
                else
                {
                    // Removes the row found by code; as with the other writes, the change is only
                    // stored by the following SaveChanges.
                    _typeLayer.Delete(existingType);
                    _typeLayer.SaveChanges();

                    result.StatusCode = (int)System.Net.HttpStatusCode.OK;
                    result.StatusMessage = string.Format(AppMessage.CORE_DELETE_SUCCESS);
                }

            }
            catch (Exception e)
            {
                // Like Update, only the first inner exception's message is used here, unlike
                // Insert's deeper unwrapping.
                string message = e.InnerException == null ? e.Message.ToString() : e.InnerException.Message.ToString();
                result.StatusCode = (int)System.Net.HttpStatusCode.InternalServerError;
                result.StatusMessage = string.Format(AppMessage.CORE_DELETE_FAIL, message, model.type_name);
            }

            return result;
        }
        #endregion
    }
}
