/*
 * Serves the asset register: it reads assets with site and scrap filters, finds the asset held by
 * an employee, creates, updates and deletes asset records, and builds the next asset number. Every
 * method reads through AssetLayer, and each write stages its change on that layer before calling
 * SaveChange on it. Get adds holder details from EmployeeLayer and JabatanLayer, a type name from
 * AssetTypeLayer, and labels from constant dictionaries to each row. The read and write methods
 * catch exceptions and return them as a ResultModel with status 500 and a formatted message, so
 * callers check StatusCode. GenerateNoAset has no catch, so its exceptions reach the caller.
 */
using BssCoreV2.Constant;
using BssCoreV2.Extension;
using BssCoreV2.Localization;
using HrLibraryV1.Layer;
using HrLibraryV1.Model.Erp;
using ItLibraryV1.Layer.Ams;
using ItLibraryV1.Model.Ams;
using ItServiceV1.ViewModel.Ams;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ItServiceV1.Service.Ams
{
    public class AssetService
    {
        /// <summary>
        /// All four layers are set once by a constructor and shared by every method; nothing in
        /// this class disposes them.
        /// </summary>
        private AssetLayer _assetLayer;

        private AssetTypeLayer _assetTypeLayer;

        private EmployeeLayer _empLayer;

        private JabatanLayer _jabatanLayer;

        /// <summary>
        /// Creates its own layer instances, so a service built this way shares no layer with any
        /// other service.
        /// </summary>
        public AssetService()
        {
            _assetLayer = new AssetLayer();
            _assetTypeLayer = new AssetTypeLayer();
            _empLayer = new EmployeeLayer();
            _jabatanLayer = new JabatanLayer();
        }

        /// <summary>
        /// Takes the layers from the caller and does no null check, so a null layer fails only when
        /// a method first uses it.
        /// </summary>
        public AssetService(AssetLayer assetLayer, AssetTypeLayer assetTypeLayer, EmployeeLayer empLayer, JabatanLayer jabatanLayer)
        {
            _assetLayer = assetLayer;
            _assetTypeLayer = assetTypeLayer;
            _empLayer = empLayer;
            _jabatanLayer = jabatanLayer;
        }

        /// <summary>
        /// The result holds the matching assets with their labels and holder details; an empty
        /// match comes back as status 500 with no Value.
        /// </summary>
        public ResultModel<List<AssetViewModel>> Get(string sessSite, string site, string flag, string asetId)
        {
            ResultModel<List<AssetViewModel>> result = new ResultModel<List<AssetViewModel>>();

            try
            {

                // The filters below are chained onto this query and run only when ToList is
                // called.
                var _data = _assetLayer.Get().AsQueryable();

                // Only a JKT session may pick another site, and the match is an exact,
                // case-sensitive string comparison. For example, sessSite "SBY" with site "TBN"
                // still returns SBY assets, while sessSite "JKT" with site null or "" returns JKT
                // assets and with site "TBN" returns TBN assets.
                if (sessSite != "JKT") //TBN , SBY
                {
                    _data = _data.Where(x => x.AssetSite == sessSite);
                }
                else
                {
                    if (site == "" || site == null) //sessSite (admin site JKT , TBN , SBY , etc) == JKT , PARAM SITE BELUM DI ISI
                    {
                        _data = _data.Where(x => x.AssetSite == sessSite); //AssetSite = JKT
                    }
                    else //sessSite (admin site JKT , TBN , SBY , etc) == JKT , PARAM SITE DI ISI
                    {
                        _data = _data.Where(x => x.AssetSite == site); //AssetSite = param site ( site JKT,TBN,SBY,etc )
                    }
                }

                // Only flag "1" narrows by status; any other value, null included, keeps all
                // statuses.
                if (flag == "1") //SCRAP
                {
                    _data = _data.Where(x => x.AssetStatus == "2F");
                }

                // A null asetId skips this filter, but an empty string still applies it and
                // matches only assets whose code is "".
                if (asetId != null)
                {
                    _data = _data.Where(x => x.AssetCode == asetId);
                }

                // ToList runs the query, so the loop below changes only these in-memory view
                // models and never the stored assets.
                var _query = _data.Select(x => new AssetViewModel()
                {
                    asset_num = x.AssetCode,
                    asset_no_pr = x.AssetPrNo,
                    asset_no_sap = x.AssetSapNo,
                    asset_received = x.AssetReceivedDate,
                    asset_name = x.AssetName,
                    asset_status = x.AssetStatus,
                    used_by = x.AssetUsedBy,
                    asset_category = x.AssetCategory,
                    asset_site = x.AssetSite,
                    asset_location = x.AssetLocation,
                    asset_condition = x.AssetCondition,
                    type_code = x.AssetTypeCode,
                    asset_photo = x.AssetPhoto,
                    asset_photo_path = x.AssetPath,
                    asset_model = x.AssetSeries,
                    asset_merk = x.AssetMerk,
                    asset_sn = x.AssetSn,
                    sn_photo = x.SnPhoto,
                    sn_path = x.SnPhotoPath,
                    asset_price = x.AssetPrice,
                    asset_spec = x.AssetSpecification,
                    created_by = x.CreatedBy,
                    created_at = x.CreatedDate
                }).ToList();

                foreach (var item in _query)
                {
                    // Holder fields are filled only when used_by is neither null nor empty. Each
                    // such row reads the employee data through Get again.
                    if (item.used_by != null && item.used_by != "")
                    {
                        // A holder NIK missing from the employee data, or without a matching
                        // position, leaves those holder fields empty.
                        var _dataUser = _empLayer.Get().Where(j => j.NIK == item.used_by).FirstOrDefault();
                        var _jabatan = _dataUser == null ? null : _jabatanLayer.Get().Where(y => y.KodeJB == _dataUser.KodeJB).FirstOrDefault();
                        item.used_name = _dataUser?.Nama;
                        item.used_level_desc = _jabatan?.Nama;
                        item.used_dept = _dataUser?.KodeDP;
                        item.used_site = _dataUser?.KodeST;
                    }

                    // asset_condition has three outcomes: true gives "BAIK", false gives "RUSAK",
                    // and no value gives an empty description.
                    if (item.asset_condition == true)
                    {
                        item.asset_condition_desc = "BAIK";
                    }
                    else if (item.asset_condition == false)
                    {
                        item.asset_condition_desc = "RUSAK";
                    }
                    else
                    {
                        item.asset_condition_desc = "";
                    }

                    // The dictionary indexers throw for a status or category code that is not in
                    // the map. The catch then turns the whole call into a 500 with no rows, even
                    // if only one asset has that code.
                    item.status_name = ITConstant.AssetStatusCode.DcItStatus[item.asset_status];
                    item.category_name = ITConstant.AssetCategoryCode.DcItCategory[item.asset_category];
                    // The type code is turned into a string before it is compared, and the name is
                    // null when no type matches.
                    item.type_name = _assetTypeLayer.Get().Where(x => x.AssetTypeCode == item.type_code.ToString()).Select(j => j.AssetTypeName).FirstOrDefault();

                }

                //Jika data terdapat data
                if (_query.Count > 0)
                {
                    result.Value = _query;
                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    // An empty match gets the same 500 code as a failure, so only the message
                    // tells the two apart.
                    result.StatusCode = 500;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_FAIL, "Data Kosong", "*");
                }
            }
            catch (Exception ex)
            {
                // With no inner exception the top-level Message is used. Otherwise the full
                // ToString of the deepest exception, at most two levels down, is used, so it
                // includes its type and stack trace. For example, A wrapping B wrapping C reports
                // C, and A wrapping only B reports B.
                string _message = ex.InnerException == null ? ex.Message.ToString() : (ex.InnerException.InnerException ?? ex.InnerException).ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_FAIL, _message, "*");
            }

            return result;
        }

        /// <summary>
        /// Returns at most one asset for the employee NIK given, or status 500 with the NIK in the
        /// message when that employee holds none.
        /// </summary>
        public ResultModel<AssetViewModel> GetByUsedBy(string nik)
        {
            ResultModel<AssetViewModel> result = new ResultModel<AssetViewModel>();

            try
            {

                // If the employee holds several assets, only the first that the layer returns is
                // used.
                var _data = _assetLayer.Get().Where(x => x.AssetUsedBy == nik).FirstOrDefault();


                if (_data != null)
                {
                    // This mapping leaves asset_condition, created_by, the holder names and all
                    // label fields at their defaults, unlike Get.
                    var _query = new AssetViewModel()
                    {
                        asset_num = _data.AssetCode,
                        asset_no_pr = _data.AssetPrNo,
                        asset_no_sap = _data.AssetSapNo,
                        asset_received = _data.AssetReceivedDate,
                        asset_name = _data.AssetName,
                        asset_status = _data.AssetStatus,
                        used_by = _data.AssetUsedBy,
                        asset_category = _data.AssetCategory,
                        asset_site = _data.AssetSite,
                        asset_location = _data.AssetLocation,
                        type_code = _data.AssetTypeCode,
                        asset_photo = _data.AssetPhoto,
                        asset_photo_path = _data.AssetPath,
                        asset_model = _data.AssetSeries,
                        asset_merk = _data.AssetMerk,
                        asset_sn = _data.AssetSn,
                        sn_photo = _data.SnPhoto,
                        sn_path = _data.SnPhotoPath,
                        asset_price = _data.AssetPrice,
                        asset_spec = _data.AssetSpecification,
                        created_at = _data.CreatedDate
                    };

                    result.Value = _query;
                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    result.StatusCode = 500;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_FAIL, nik, "Yang bersangkutan belum memiliki aset");
                }

            }
            catch (Exception ex)
            {
                string _message = ex.InnerException == null ? ex.Message.ToString() : (ex.InnerException.InnerException ?? ex.InnerException).ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_FAIL, _message, "*");
            }

            return result;
        }

        /// <summary>
        /// Adds the asset together with one log record of its first site and location, and refuses
        /// an asset code that already exists.
        /// </summary>
        public ResultModel<AssetViewModel> Insert(AssetViewModel model)
        {
            ResultModel<AssetViewModel> result = new ResultModel<AssetViewModel>();
            try
            {

                // The existence check matches on asset code only, so the code is the key that
                // marks a duplicate.
                var _asset = _assetLayer.Get().Where(x => x.AssetCode == model.asset_num).FirstOrDefault();

                AssetModel _insert = new AssetModel();
                AssetLogModel _insertLog = new AssetLogModel();

                if (_asset == null)
                {
                    _insert.AssetCode = model.asset_num;
                    _insert.AssetPrNo = model.asset_no_pr;
                    _insert.AssetSapNo = model.asset_no_sap;
                    _insert.AssetReceivedDate = model.asset_received;
                    _insert.AssetName = model.asset_name;
                    _insert.AssetStatus = model.asset_status;
                    _insert.AssetUsedBy = model.used_by;
                    _insert.AssetCategory = model.asset_category;
                    _insert.AssetTypeCode = model.type_code;
                    _insert.AssetSite = model.asset_site;
                    _insert.AssetLocation = model.asset_location;
                    _insert.AssetPhoto = model.asset_photo;
                    _insert.AssetPath = model.asset_photo_path;
                    _insert.AssetSeries = model.asset_model;
                    _insert.AssetMerk = model.asset_merk;
                    _insert.AssetSn = model.asset_sn;
                    _insert.SnPhoto = model.sn_photo;
                    _insert.SnPhotoPath = model.sn_path;
                    _insert.AssetPrice = model.asset_price;
                    _insert.AssetSpecification = model.asset_spec;
                    _insert.CreatedBy = model.created_by;
                    // CreatedDate comes from the server clock and model.created_at is ignored.
                    // asset_condition is not copied into the new record.
                    _insert.CreatedDate = DateTime.Now;
                    _assetLayer.Insert(_insert);

                    // Each log row gets a new GUID string as its id and records where the asset
                    // starts out.
                    _insertLog.IdAssetLog = Guid.NewGuid().ToString();
                    _insertLog.AssetCode = model.asset_num;
                    _insertLog.AssetLastLocation = model.asset_location;
                    _insertLog.AssetLastSite = model.asset_site;
                    _assetLayer.InsertLog(_insertLog);

                    // Both the asset and its log are staged before this single SaveChange call.
                    _assetLayer.SaveChange();

                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_SAVE_SUCCESS);
                }
                else
                {
                    result.StatusCode = 500;
                    result.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, "Data Sudah ada");

                }
            }
            catch (Exception ex)
            {
                // Only one level of inner exception is read here, and only its Message, unlike the
                // read methods.
                string messages = ex.InnerException == null ? ex.Message.ToString() : ex.InnerException.Message.ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, messages);
            }

            return result;
        }

        /// <summary>
        /// Overwrites the stored asset found by asset_num with the values in the model and returns
        /// no Value.
        /// </summary>
        public ResultModel<AssetViewModel> Update(AssetViewModel model)
        {
            ResultModel<AssetViewModel> result = new ResultModel<AssetViewModel>();
            try
            {

                var _data = _assetLayer.Get().Where(x => x.AssetCode == model.asset_num).FirstOrDefault();

                if (_data != null)
                {
                    // Plain fields are overwritten even when the model holds null or empty values
                    // for them. AssetCondition is never set here.
                    _data.AssetName = model.asset_name;
                    _data.AssetPrNo = model.asset_no_pr;
                    _data.AssetSapNo = model.asset_no_sap;
                    _data.AssetReceivedDate = model.asset_received;
                    _data.AssetStatus = model.asset_status;
                    _data.AssetUsedBy = model.used_by;
                    _data.AssetCategory = model.asset_category;
                    _data.AssetTypeCode = model.type_code;
                    _data.AssetSite = model.asset_site;
                    _data.AssetLocation = model.asset_location;
                    // Each of the four photo fields keeps its stored value when the model sends
                    // null, so a form can leave a photo out without clearing it. An empty string
                    // still overwrites it.
                    _data.AssetPhoto = model.asset_photo == null ? _data.AssetPhoto : model.asset_photo;
                    _data.AssetPath = model.asset_photo_path == null ? _data.AssetPath : model.asset_photo_path;
                    _data.AssetSeries = model.asset_model;
                    _data.AssetMerk = model.asset_merk;
                    _data.AssetSn = model.asset_sn;
                    _data.SnPhoto = model.sn_photo == null ? _data.SnPhoto : model.sn_photo;
                    _data.SnPhotoPath = model.sn_path == null ? _data.SnPhotoPath : model.sn_path;
                    _data.AssetPrice = model.asset_price;
                    _data.AssetSpecification = model.asset_spec;
                    // The updater is taken from the model's created_by field, and UpdatedDate
                    // comes from the server clock.
                    _data.UpdatedBy = model.created_by;
                    _data.UpdatedDate = DateTime.Now;
                    // No log record is written here, even when the site or location changes; only
                    // Insert adds one.
                    _assetLayer.Update(_data);
                    _assetLayer.SaveChange();

                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                }
                else
                {
                    result.StatusCode = 500;
                    result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_FAIL, "Data tidak ditemukan");
                }

            }
            catch (Exception ex)
            {
                string messages = ex.InnerException == null ? ex.Message.ToString() : ex.InnerException.Message.ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, messages);
            }

            return result;
        }

        /// <summary>
        /// Only asset_num of the model is read. The record is removed through the layer, and its
        /// log rows are not touched in this code.
        /// </summary>
        public ResultModel<AssetViewModel> Delete(AssetViewModel model)
        {
            ResultModel<AssetViewModel> result = new ResultModel<AssetViewModel>();
            try
            {

                var _data = _assetLayer.Get().Where(x => x.AssetCode == model.asset_num).FirstOrDefault();

                if (_data != null)
                {
                    _assetLayer.Delete(_data);
                    _assetLayer.SaveChange();

                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_DELETE_SUCCESS);
                }
                else
                {
                    result.StatusCode = 500;
                    result.StatusMessage = string.Format(AppMessage.CORE_DELETE_FAIL, "Data tidak ditemukan", model.asset_num);
                }
            }
            catch (Exception ex)
            {
                // The catch also formats model.asset_num, so the asset code appears in both the
                // not-found message and the error message.
                string messages = ex.InnerException == null ? ex.Message.ToString() : ex.InnerException.Message.ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_DELETE_FAIL, messages, model.asset_num);
            }

            return result;
        }

        /// <summary>
        /// Has no try block, so a missing receipt date, an unmapped month or a data error raises an
        /// exception in the caller.
        /// </summary>
        public string GenerateNoAset(AssetViewModel model)
        {
            string _result = string.Empty;

            // Requires asset_received to have a value; the month and year of receipt set the
            // suffix of the new number.
            // Takes the last two digits of a four-digit year, e.g. 2024 gives "24".
            var _year2 = model.asset_received.Value.Year.ToString().Substring(2);
            // The key is the month number as a string with no leading zero, such as "3" for March.
            // A month missing from the map throws.
            var _month2 = AppConstant.MonthCode.DcMonthNumber[model.asset_received.Value.Month.ToString()];

            // Reads the running counter of every asset code, regardless of site, receipt date or
            // the month passed in. A code is expected to look like "<number>-BSS-<month><yy>"; only
            // the part before the first dash is the counter, and a code without one counts as 0.
            var _getLast = _assetLayer.Get().Select(j => j.AssetCode).AsEnumerable()
                .Select(j => int.TryParse(j.Split('-')[0], out int _num) ? _num : 0);

            // The highest counter, or 0 while there is no asset yet.
            var _getAssetNum = _getLast.DefaultIfEmpty(0).Max();

            // Example: if the highest code is "57-BSS-..." and the receipt date is in 2024, the
            // result is "58-BSS-" followed by the mapped month code and "24". The counter does not
            // restart per month or year.
            _result = (_getAssetNum + 1).ToString() + "-BSS-" + _month2 + _year2;

            // The number is not stored here. It is taken only once an asset with that code is
            // inserted, so two calls before an insert return the same value.
            return _result;
        }
    }
}
