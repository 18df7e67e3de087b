/*
 * Reads, inserts, updates and deletes asset records that hold an AssetMerkCode and an
 * AssetMerkName. Each record is exposed as an AssetMerkViewModel with merk_code and merk_name, and
 * every outcome is wrapped in a ResultModel carrying a status code and a formatted AppMessage
 * text. All four methods share one AssetMerkLayer and find records by matching AssetMerkCode to
 * merk_code, so the code acts as the key and only the name can be changed. Writes call the layer's
 * Insert, Update or Delete and then SaveChanges. Exceptions raised inside each method's try block
 * become status 500 results.
 */
using BssCoreV2.Extension;
using BssCoreV2.Localization;
using ItLibraryV1.Layer.Ams;
using ItLibraryV1.Model.Ams;
using ItServiceV1.ViewModel.Ams;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace ItServiceV1.Service.Ams
{
    public class AssetMerkService
    {
        /// <summary>
        /// The single layer instance that every method reads from and writes through.
        /// </summary>
        private AssetMerkLayer _merkLayer;

        /// <summary>
        /// Builds its own layer, so each service created this way works on a separate
        /// AssetMerkLayer.
        /// </summary>
        public AssetMerkService()
        {
            _merkLayer = new AssetMerkLayer();
        }

        /// <summary>
        /// Uses the given layer instead, so several callers can share one instance.
        /// </summary>
        public AssetMerkService(AssetMerkLayer merkLayer)
        {
            _merkLayer = merkLayer;
        }

        /// <summary>
        /// Maps every record to a view model. An empty result gives status 400 with Value left at
        /// its default, not an empty list.
        /// </summary>
        public ResultModel<List<AssetMerkViewModel>> Get()
        {
            ResultModel<List<AssetMerkViewModel>> resultModel = new ResultModel<List<AssetMerkViewModel>>();

            try
            {
                IQueryable<AssetMerkModel> query = _merkLayer.Get().AsQueryable();
                var viewModel = query.Select(x => new AssetMerkViewModel()
                {
                    merk_code = x.AssetMerkCode,
                    merk_name = x.AssetMerkName
                });

                var result = viewModel.ToList();
                if (result.Count > 0)
                {
                    resultModel.Value = result;
                    resultModel.StatusCode = 200;
                    resultModel.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    resultModel.StatusCode = 400;
                    // "*" fills the second placeholder of CORE_GET_FAIL, the same as in the catch
                    // block below.
                    resultModel.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data Kosong", "*");
                }

            }
            catch (Exception e)
            {
                // The ?. operator makes this condition true when either the first or the second
                // inner exception is missing, and then the top-level Message is used. With two
                // levels of nesting, the deepest exception's full ToString text is used instead,
                // which includes its type and stack trace.
                string message = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                resultModel.StatusCode = 500;
                resultModel.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, message, "*");
            }

            return resultModel;
        }

        /// <summary>
        /// The first record with the same code blocks the insert and returns 302. Success is
        /// reported only after both Insert and SaveChanges return without throwing.
        /// </summary>
        public ResultModel<AssetMerkViewModel> Insert(AssetMerkViewModel model)
        {
            ResultModel<AssetMerkViewModel> resultModel = new ResultModel<AssetMerkViewModel>();

            try
            {
                var query = _merkLayer.Get().Where(x => x.AssetMerkCode == model.merk_code).FirstOrDefault();
                if (query == null)
                {
                    var merk = new AssetMerkModel()
                    {
                        AssetMerkCode = model.merk_code,
                        AssetMerkName = model.merk_name,
                    };
                    _merkLayer.Insert(merk);
                    _merkLayer.SaveChanges();

                    resultModel.StatusCode = 200;
                    resultModel.StatusMessage = string.Format(AppMessage.CORE_SAVE_SUCCESS);
                }
                else
                {
                    resultModel.StatusCode = 302;
                    resultModel.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, "Data sudah ada");
                }

            }
            catch (Exception e)
            {
                string message = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                resultModel.StatusCode = 500;
                resultModel.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, message);
            }

            return resultModel;
        }

        /// <summary>
        /// Only AssetMerkName is overwritten on the record that was found. A code with no match
        /// returns 302 rather than creating a record.
        /// </summary>
        public ResultModel<AssetMerkViewModel> Update(AssetMerkViewModel model)
        {
            ResultModel<AssetMerkViewModel> resultModel = new ResultModel<AssetMerkViewModel>();

            try
            {
                var query = _merkLayer.Get().Where(x => x.AssetMerkCode == model.merk_code).FirstOrDefault();
                if (query != null)
                {
                    query.AssetMerkName = model.merk_name;

                    _merkLayer.Update(query);
                    _merkLayer.SaveChanges();

                    resultModel.StatusCode = 200;
                    resultModel.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                }
                else
                {
                    resultModel.StatusCode = 302;
                    resultModel.StatusMessage = string.Format(AppMessage.CORE_UPDATE_FAIL, "Data tidak ditemukan");
                }

            }
            catch (Exception e)
            {
                string message = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                resultModel.StatusCode = 500;
                resultModel.StatusMessage = string.Format(AppMessage.CORE_UPDATE_FAIL, message);
            }

            return resultModel;
        }

        /// <summary>
        /// Both the not-found message and the error message include merk_name from the request, not
        /// the stored name, so a caller that sends only the code gets that field's value in the
        /// text.
        /// </summary>
        public ResultModel<AssetMerkViewModel> Delete(AssetMerkViewModel model)
        {
            ResultModel<AssetMerkViewModel> resultModel = new ResultModel<AssetMerkViewModel>();

            try
            {
                var query = _merkLayer.Get().Where(x => x.AssetMerkCode == model.merk_code).FirstOrDefault();
                if (query != null)
                {
                    _merkLayer.Delete(query);
                    _merkLayer.SaveChanges();

                    resultModel.StatusCode = 200;
                    resultModel.StatusMessage = string.Format(AppMessage.CORE_DELETE_SUCCESS);
                }
                else
                {
                    resultModel.StatusCode = 302;
                    resultModel.StatusMessage = string.Format(AppMessage.CORE_DELETE_FAIL, "Data tidak ditemukan", model.merk_name);
                }

            }
            catch (Exception e)
            {
                // Unlike the other catch blocks, this one reads model.merk_name again while
                // building the message.
                string message = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                resultModel.StatusCode = 500;
                resultModel.StatusMessage = string.Format(AppMessage.CORE_DELETE_FAIL, message, model.merk_name);
            }

            return resultModel;
        }
    }
}
