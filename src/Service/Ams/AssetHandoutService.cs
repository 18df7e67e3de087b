/*
 * Handles the records that log an IT asset being handed to a requester: numbering them, listing
 * them by site, creating them and recording the IT and user sign-off steps. Every method works
 * through the layer objects held in the fields. Get turns each stored handout into a view model
 * and then fills in the request, asset, asset type, employee and position details with one lookup
 * per row. Insert stores the number, site, request and asset from the caller. Update later fills
 * in either the IT processing step or the user acceptance step of an existing record, found by its
 * number. Each public method except GenerateHandoutNumber returns a ResultModel with an HTTP-like
 * status code instead of throwing.
 */
using BssCoreV2.Extension;
using BssCoreV2.Localization;
using ItLibraryV1.Layer.Ams;
using ItServiceV1.ViewModel.Ams;
using System;
using System.Collections.Generic;
using System.Linq;
using BssCoreV2.Helper;
using HrLibraryV1.Layer;

namespace ItServiceV1.Service.Ams
{
    public class AssetHandoutService
    {
        /// <summary>
        /// Data-access layers; they are created by the parameterless constructor or passed in by
        /// the caller, and _requestLayer and _reqLayer are separate instances of the same layer
        /// type.
        /// </summary>
        private AssetHandoutLayer _handoutLayer;
        private AssetLayer _assetLayer;
        private AssetTypeLayer _assetTypeLayer;
        private RequestLayer _requestLayer;
        private EmployeeLayer _empLayer;
        private JabatanLayer _jabLayer;
        private RequestLayer _reqLayer;

        public AssetHandoutService()
        {
            _handoutLayer = new AssetHandoutLayer();
            _assetLayer = new AssetLayer();
            _assetTypeLayer = new AssetTypeLayer();
            _requestLayer = new RequestLayer();
            _empLayer = new EmployeeLayer();
            _jabLayer = new JabatanLayer();
            _reqLayer = new RequestLayer();
        }

        /// <summary>
        /// Takes every layer from the caller, so the same instances can be shared with other
        /// services; no argument is checked for null.
        /// </summary>
        public AssetHandoutService(AssetHandoutLayer handoutLayer, AssetLayer assetLayer, AssetTypeLayer assetTypeLayer, RequestLayer requestLayer, EmployeeLayer empLayer, JabatanLayer jabLayer, RequestLayer reqLayer)
        {
            _handoutLayer = handoutLayer;
            _assetLayer = assetLayer;
            _assetTypeLayer = assetTypeLayer;
            _requestLayer = requestLayer;
            _empLayer = empLayer;
            _jabLayer = jabLayer;
            _reqLayer = reqLayer;
        }

        #region --Generate No Handout--
        /// <summary>
        /// Builds "STB/IT-RALRAREX/{site}/{year}/{serial}" where serial is the count of existing
        /// handouts for the site plus one, padded to eight digits; the count covers every year, and
        /// the year comes from the request date.
        /// </summary>
        public string GenerateHandoutNumber(RequestViewModel model)
        {
            var result = string.Empty;
            var tahun = model.req_date.Year;
            var getData = _handoutLayer.Get()
                                .Where(j => j.AssetHandoutSite == model.req_site).AsQueryable()
                                .OrderByDescending(j => j.AssetHandoutNumber);

            // The threshold blocks run in order and each later match overwrites the result, so the
            // last one that applies sets the padding; with 0 existing rows the serial is 00000001.
            if (getData.Count() == 0)
            {
                result = "STB/IT-RALRAREX/" + model.req_site + "/" + tahun + "/0000000" + 1;
            }

            if (getData.Count() >= 1)
            {
                // Example: 5 existing rows give "0000000" + 6 = 00000006; 8 rows give 00000009.
                result = "STB/IT-RALRAREX/" + model.req_site + "/" + tahun + "/0000000" + (getData.Count() + 1);
            }

            // Thresholds sit one below each power of ten because the printed number is count + 1;
            // for example, 9 rows give "000000" + 10 = 00000010, still eight digits.
            if (getData.Count() >= 9)
            {
                result = "STB/IT-RALRAREX/" + model.req_site + "/" + tahun + "/000000" + (getData.Count() + 1);
            }

            if (getData.Count() >= 99)
            {
                result = "STB/IT-RALRAREX/" + model.req_site + "/" + tahun + "/00000" + (getData.Count() + 1);
            }

            if (getData.Count() >= 999)
            {
                result = "STB/IT-RALRAREX/" + model.req_site + "/" + tahun + "/0000" + (getData.Count() + 1);
            }

            if (getData.Count() >= 9999)
            {
                result = "STB/IT-RALRAREX/" + model.req_site + "/" + tahun + "/000" + (getData.Count() + 1);
            }

            if (getData.Count() >= 99999)
            {
                result = "STB/IT-RALRAREX/" + model.req_site + "/" + tahun + "/00" + (getData.Count() + 1);
            }

            if (getData.Count() >= 999999)
            {
                result = "STB/IT-RALRAREX/" + model.req_site + "/" + tahun + "/0" + (getData.Count() + 1);
            }

            if (getData.Count() >= 9999999)
            {
                // From 9,999,999 rows the serial is printed without padding, so 10000000 and above
                // fill eight or more digits.
                result = "STB/IT-RALRAREX/" + model.req_site + "/" + tahun + "/" + (getData.Count() + 1);
            }


            return result;
        }

        #endregion
        /// <summary>
        /// Lists the handouts of one site with their related details; returns 404 when the site has
        /// none and 500 with the exception text on any failure.
        /// </summary>
        public ResultModel<List<AssetHandoutViewModel>> Get(string sessSite, string site, string dept)
        {
            ResultModel<List<AssetHandoutViewModel>> result = new ResultModel<List<AssetHandoutViewModel>>();

            try
            {
                var query = _handoutLayer.Get().AsQueryable();
                var queryAsset = _assetLayer.Get().AsQueryable();
                var queryEmp = _empLayer.Get().AsQueryable();
                var queryJab = _jabLayer.Get().AsQueryable();
                var queryReq = _reqLayer.Get().AsQueryable();
                var queryAssetType = _assetTypeLayer.Get().AsQueryable();

                // A "JKT" session may browse any site passed in site; every other session is
                // limited to its own sessSite, whatever site says.
                if (sessSite != "JKT")
                {

                    query = query.Where(x => x.AssetHandoutSite == sessSite);
                    queryReq = queryReq.Where(x => x.RequestSite == sessSite);
                }
                else
                {

                    query = query.Where(x => x.AssetHandoutSite == site);
                    queryReq = queryReq.Where(x => x.RequestSite == site);
                }

                // Only the stored handout columns are projected here; names, request, asset and
                // type details are filled in after the list is loaded.
                var viewModel = query.Select(x => new AssetHandoutViewModel
                {
                    id_handout = x.IdAssetHandout,
                    handout_number = x.AssetHandoutNumber,
                    handout_site = x.AssetHandoutSite,
                    handout_date = x.AssetHandoutDate,

                    req_number = x.RequestNumber,
                    asset_code = x.AssetCode,

                    is_it_process = x.IsItProcessed,
                    it_process_by = x.ItProcessedBy,
                    it_process_date = x.ItProcessedDate,

                    is_it_sign = x.IsItDigitalSign,
                    it_sign_encode = x.ItSignEncode,
                    it_sign_name = x.ItDigitalSignName,
                    it_sign_path = x.ItDigitalSignPath,

                    is_user_accept = x.IsUserAccepted,
                    user_accept_by = x.UserAcceptedBy,
                    user_accept_date = x.UserAcceptedDate,

                    is_user_sign = x.IsUserDigitalSign,
                    user_sign_encode = x.UserSignEncode,
                    user_sign_name = x.UserDigitalSignName,
                    user_sign_path = x.UserDigitalSignPath,

                    created_by = x.CreatedBy,
                    created_date = x.CreatedDate,
                    updated_by = x.UpdatedBy,
                    updated_date = x.UpdatedDate

                });

                if (viewModel.Count() > 0)
                {
                    // The rows are loaded into memory first so each item can be enriched with
                    // separate lookups, one or two queries per filled reference on every row.
                    var data = viewModel.ToList();

                    foreach (var item in data)
                    {
                        // Get Request Info
                        if (item.req_number != null)
                        {
                            // Request date, department and recommendation come from the first
                            // request with this number in the same site filter; if none matches
                            // they stay null.
                            var _requestModel = queryReq.Where(x => x.RequestNumber == item.req_number).FirstOrDefault();

                            item.req_date = _requestModel?.RequestDate;
                            item.req_dept = _requestModel?.RequestDept;
                            item.asset_recommendation = _requestModel?.AssetRecommendation;
                            // Only a recommendation value of 1 reads "NEW"; any other value,
                            // including null when no request was found, reads "ASSET STOCK".
                            item.asset_recommendation_desc = item.asset_recommendation == 1 ? "NEW" : "ASSET STOCK";
                        }

                        // Get Asset Info
                        if (item.asset_code != null)
                        {
                            var _dataAset = queryAsset.Where(x => x.AssetCode == item.asset_code).FirstOrDefault();
                            // The asset type is looked up only when the asset exists, so a missing
                            // asset leaves name, spec and type name null rather than throwing.
                            var _assetType = _dataAset == null ? null : queryAssetType.Where(x => x.AssetTypeCode == _dataAset.AssetTypeCode).FirstOrDefault();

                            item.asset_name = _dataAset?.AssetName;
                            item.asset_spec = _dataAset?.AssetSpecification;
                            item.type_name = _assetType?.AssetTypeName;
                        }

                        // Get IT Employee Info
                        if (item.it_process_by != null)
                        {
                            var _empIt = queryEmp.Where(x => x.NIK == item.it_process_by).FirstOrDefault();
                            // The position name comes from the employee's KodeJB; the employee is
                            // matched on NIK against ItProcessedBy.
                            var _jabIt = _empIt == null ? null : queryJab.Where(x => x.KodeJB == _empIt.KodeJB).FirstOrDefault();

                            item.it_process_name = _empIt?.Nama;
                            item.it_process_lvl = _jabIt?.Nama;
                        }

                        // Get User Employee Info
                        if (item.user_accept_by != null)
                        {
                            var _empUser = queryEmp.Where(x => x.NIK == item.user_accept_by).FirstOrDefault();
                            var _jabUser = _empUser == null ? null : queryJab.Where(x => x.KodeJB == _empUser.KodeJB).FirstOrDefault();

                            item.user_accept_name = _empUser?.Nama;
                            item.user_accept_lvl = _jabUser?.Nama;
                            // When the accepting user is found, their KodeDP replaces the
                            // department taken from the request; otherwise the request department
                            // is kept.
                            item.req_dept = _empUser == null ? item.req_dept : _empUser.KodeDP;
                        }
                    }

                    result.Value = data;
                    result.StatusCode = 200;
                    // The message is formatted with the site argument, even for non-JKT sessions
                    // where the filter used sessSite.
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_SUCCESS, site);
                }
                else
                {
                    result.StatusCode = 404;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_FAIL, site, "Data Kosong");
                }

            }
            catch (Exception ex)
            {
                // Prefers the innermost-but-one exception, printed in full with ToString, and
                // falls back to the top-level message when that level is absent.
                var message = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();

                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_FAIL, site, message);
            }

            return result;
        }

        /// <summary>
        /// Creates a handout from the caller's number, site, date, request and asset; the number is
        /// stored as given and not generated here.
        /// </summary>
        public ResultModel<AssetHandoutViewModel> Insert(AssetHandoutViewModel model)
        {
            ResultModel<AssetHandoutViewModel> result = new ResultModel<AssetHandoutViewModel>();

            try
            {
                // Checks run in order and only the first missing field is reported, all with
                // status 500; the handout number and date are not checked.
                if (model.req_number == null)
                {
                    result.StatusCode = 500;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "No. Request");
                }
                else if (model.asset_code == null)
                {
                    result.StatusCode = 500;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "No Aset");
                }
                else if (model.handout_site == null)
                {
                    result.StatusCode = 500;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Site");
                }
                else
                {
                    // The id is a new GUID and CreatedDate uses server local time; the IT and user
                    // sign-off fields stay unset until Update fills them.
                    var mod = new ItLibraryV1.Model.Ams.AssetHandoutModel
                    {
                        IdAssetHandout = TextHelper.GenerateGuid(),
                        AssetHandoutNumber = model.handout_number,
                        AssetHandoutSite = model.handout_site,
                        AssetHandoutDate = model.handout_date,

                        RequestNumber = model.req_number,
                        AssetCode = model.asset_code,

                        CreatedBy = model.created_by,
                        CreatedDate = DateTime.Now
                    };

                    // Insert only stages the row; it is written by the SaveChanges call that
                    // follows, and result.Value is never set on success.
                    _handoutLayer.Insert(mod);

                    _handoutLayer.SaveChanges();

                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_SAVE_SUCCESS);
                }

            }
            catch (Exception ex)
            {
                var message = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();

                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, message);
            }

            return result;
        }

        /// <summary>
        /// Records one sign-off step on the handout whose number matches model.handout_number; the
        /// step is picked by which flag the caller set.
        /// </summary>
        public ResultModel<AssetHandoutViewModel> Update(AssetHandoutViewModel model)
        {

            ResultModel<AssetHandoutViewModel> result = new ResultModel<AssetHandoutViewModel>();

            try
            {
                // The first record with this number is used; if the number repeats, later matches
                // are never updated.
                var get = _handoutLayer.Get().Where(x => x.AssetHandoutNumber == model.handout_number).FirstOrDefault();

                if (get != null)
                {
                    // The IT step takes priority: when both is_it_process and is_user_accept are
                    // set, only the IT fields are written and the user fields are ignored.
                    if (model.is_it_process.HasValue)
                    {
                        get.IsItProcessed = model.is_it_process;
                        get.ItProcessedBy = model.it_process_by;
                        get.ItProcessedDate = DateTime.Now;

                        get.IsItDigitalSign = model.is_it_sign;
                        get.ItSignEncode = model.it_sign_encode;
                        get.ItDigitalSignName = model.it_sign_name;
                        get.ItDigitalSignPath = model.it_sign_path;
                    }
                    else if (model.is_user_accept.HasValue)
                    {
                        get.IsUserAccepted = model.is_user_accept;
                        get.UserAcceptedBy = model.user_accept_by;
                        get.UserAcceptedDate = DateTime.Now;

                        get.IsUserDigitalSign = model.is_user_sign;
                        get.UserSignEncode = model.user_sign_encode;
                        get.UserDigitalSignName = model.user_sign_name;
                        get.UserDigitalSignPath = model.user_sign_path;
                    }


                    // When neither flag has a value no field changes, yet the record is still
                    // passed to Update and saved, and the call reports success.
                    _handoutLayer.Update(get);
                    _handoutLayer.SaveChanges();

                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_SAVE_SUCCESS);
                }
                else
                {
                    // A missing handout gives status 500 with a not-found message rather than 404,
                    // unlike Get.
                    result.StatusCode = 500;
                    result.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, "Data tidak ditemukan");
                }
            }
            catch (Exception ex)
            {
                // Failures from the lookup, the update or the save all end here as status 500 with
                // the same inner-exception text rule used by Get and Insert.
                var message = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();

                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, message);
            }
            return result;
        }
    }
}
