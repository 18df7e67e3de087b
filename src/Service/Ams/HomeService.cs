/*
 * Builds the data for a home dashboard: headline asset and request counts plus three chart
 * datasets. Each public method reads every row from one or more layer objects and narrows them
 * with LINQ by site, year, month or department. It then shapes the rows into view models and wraps
 * them in a ResultModel with a status code and message. Exceptions inside each try block become a
 * 500 result instead of propagating. The layers are fields set once by a constructor, and the
 * methods share no other state, so they can be called in any order.
 */
using BssCoreV2.Constant;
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
    public class HomeService
    {
        private AssetLayer _assetLayer;
        private RequestLayer _requestLayer;
        private AssetTypeLayer _typeLayer;

        //Graph
        private ViewGraphAssetStatusLayer _graphStatLayer;
        private ViewGraphLaptopPopulationAllLayer _graphPopulationAllLayer;
        private ViewGraphTotalAssetRequestLayer _graphTotalRequestLayer;

        /// <summary>
        /// Creates a fresh instance of every layer, so each HomeService works with its own layer
        /// objects.
        /// </summary>
        public HomeService()
        {
            _assetLayer = new AssetLayer();
            _typeLayer = new AssetTypeLayer();
            _requestLayer = new RequestLayer();

            _graphStatLayer = new ViewGraphAssetStatusLayer();
            _graphPopulationAllLayer = new ViewGraphLaptopPopulationAllLayer();
            _graphTotalRequestLayer = new ViewGraphTotalAssetRequestLayer();

        }

        /// <summary>
        /// Stores the given layers as they are, without null checks; a null layer only fails when a
        /// method uses it, and that failure ends in the method's catch as a 500 result.
        /// </summary>
        public HomeService(AssetLayer assetLayer, RequestLayer requestLayer, AssetTypeLayer typeLayer, ViewGraphAssetStatusLayer graphStatLayer,
            ViewGraphLaptopPopulationAllLayer graphPopulationAllLayer, ViewGraphTotalAssetRequestLayer graphTotalRequestLayer )
        {
            _assetLayer = assetLayer;
            _requestLayer = requestLayer;
            _typeLayer = typeLayer;

            _graphStatLayer = graphStatLayer;
            _graphPopulationAllLayer = graphPopulationAllLayer;
            _graphTotalRequestLayer = graphTotalRequestLayer;
        }

        /// <summary>
        /// Returns headline totals for one site; the site and dept arguments decide which filters
        /// apply, and the status message mentions only the site.
        /// </summary>
        public ResultModel<HomeViewModel> Get(string site, string dept)
        {
            ResultModel<HomeViewModel> result = new ResultModel<HomeViewModel>();

            try
            {
                var dataAsset = _assetLayer.Get().AsQueryable();
                var dataReq = _requestLayer.Get().AsQueryable();
                // When site equals "JKT", neither set is narrowed by site. Any other value,
                // including null, keeps only rows whose site matches it exactly, using
                // case-sensitive string equality.
                if (site != "JKT")
                {
                    dataAsset = dataAsset.Where(x => x.AssetSite == site);
                    dataReq = dataReq.Where(x => x.RequestSite == site);
                }
                // The department filter narrows only requests; asset totals never depend on dept.
                if (dept != "IT")
                {
                    dataReq = dataReq.Where(x => x.RequestDept == dept);
                }

                //get main
                var viewModel = new HomeViewModel()
                {
                    total_asset = dataAsset.Count(),
                    total_asset_free = dataAsset.Where(x => x.AssetStatus == "2F").Count(),
                    total_request_outstanding = dataReq.Count(),
                    license_exp = 0,
                };

                // total_asset_free counts the site-filtered assets whose status is "2F".
                // total_request_outstanding counts every request left after filtering, with no
                // status check. license_exp is always 0.
                result.Value = viewModel;
                result.StatusCode = 200;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_SUCCESS, site);
            }
            catch (Exception e)
            {
                // Uses the exception two levels down, with its full ToString text, when there is
                // one. If there is only one inner level or none, it falls back to the outer
                // exception's Message.
                var _ErrorMessage = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();

                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_FAIL, site, _ErrorMessage);
            }

            return result;
        }

        //graph
        public ResultModel<GraphAssetStatusViewModel> GetGraphStatus(string site, int? year = null, int? month = null)
        {
            var result = new ResultModel<GraphAssetStatusViewModel>();

            try
            {
                var data = _graphStatLayer.Get().AsQueryable();

                //filter
                data = data.AsQueryable().Where(x => x.SiteStatus == site);

                // A null, zero or negative year skips the year filter, so rows from every year are
                // counted. The view model still echoes the raw argument, for example 0.
                if(year != null && year > 0)
                    data = data.AsQueryable().Where(x => x.YearStatus == year);

                if (month != null && month > 0)
                    data = data.AsQueryable().Where(x => x.MonthStatus == month);

                // An empty result after filtering gives 404 with no Value rather than an empty
                // chart.
                if (data.Count() > 0)
                {
                    //pack data
                    var viewModel = new GraphAssetStatusViewModel()
                    {
                        year_status = year,
                        month_status = month,
                        site_status = site,
                        statusVal = new List<GraphAssetStatusViewModel.StatusData>()
                    };

                    // Walks the fixed status dictionary rather than the data, so the chart lists
                    // every known status in dictionary order, whether or not data exists for it.
                    foreach (var statusData in ITConstant.AssetStatusCode.DcItStatus)
                    {
                        // Takes the first matching row's total. A status with no row gets the
                        // default value of TotalStatus; for example, if only two codes have rows,
                        // the others still appear with that default.
                        var _StatusVal = data.Where(x => x.StatusCode == statusData.Key).Select(j => j.TotalStatus).FirstOrDefault();

                        var _status = new GraphAssetStatusViewModel.StatusData()
                        {
                            status_code = statusData.Key,
                            status_desc = statusData.Value,
                            total_status = _StatusVal
                        };

                        viewModel.statusVal.Add(_status);

                    }

                    result.Value = viewModel;
                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    result.StatusCode = 404;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data tidak ditemukan");
                }

            }
            catch (Exception e)
            {
                var _ErrorMessage = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();

                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, _ErrorMessage);
            }

            return result;
        }

        /// <summary>
        /// Lists the total per site and type code for every row the population view returns, with
        /// no filtering, and adds each type's display name.
        /// </summary>
        public ResultModel<List<GraphLaptopPopulationAllViewModel>> GetPopulationAll()
        {
            var result = new ResultModel<List<GraphLaptopPopulationAllViewModel>>();

            try
            {

                var data = _graphPopulationAllLayer.Get().AsQueryable();
                var viewModel = data.Select(x => new GraphLaptopPopulationAllViewModel()
                {
                    site = x.AssetSite, 
                    type_code = x.AssetTypeCode,
                    total_laptop = x.TotalPerSite
                });

                // Count() and the later ToList() each enumerate the projection, so the source
                // query runs twice.
                if (viewModel.Count() > 0)
                {
                    var packaging = viewModel.ToList();
                    foreach (var item in packaging)
                    {
                        // The type list is fetched again for every item. FirstOrDefault leaves
                        // type_name null when no type has the item's code.
                        var _Type = _typeLayer.Get().AsQueryable();
                        item.type_name = _Type.Where(j => j.AssetTypeCode == item.type_code).Select(x => x.AssetTypeName).FirstOrDefault();
                    }

                    result.Value = packaging;
                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    // An empty population returns 500 with the "Data Kosong" message, unlike the
                    // 404 used by the other chart methods.
                    result.StatusCode = 500;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data Kosong");
                }

            }
            catch (Exception e)
            {
                var _ErrorMessage = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();

                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, _ErrorMessage);
            }

            return result;
        }

        /// <summary>
        /// Returns request totals per site, year, month and recommendation kind, filtered the same
        /// way as GetGraphStatus: site always, while year and month apply only when positive.
        /// </summary>
        public ResultModel<List<GraphAssetRequestTotalViewModel>> GetTotalRequest(string site, int? year = null, int? month = null)
        {
            var result = new ResultModel<List<GraphAssetRequestTotalViewModel>>();

            try
            {
                var data = _graphTotalRequestLayer.Get().AsQueryable();

                //filter
                data = data.AsQueryable().Where(x => x.KodeST == site);

                if(year != null && year > 0)
                    data = data.AsQueryable().Where(x => x.YearRequest == year);

                if (month != null && month > 0)
                    data = data.AsQueryable().Where(x => x.MonthRequest == month);

                if (data.Count() > 0)
                {
                    //packaging
                    var packaging = data.Select(x => new GraphAssetRequestTotalViewModel()
                    {
                        site = x.KodeST,
                        year_req = x.YearRequest,
                        month_req = x.MonthRequest,
                        asset_recommendation = x.AssetRecommendation,
                        total_req = x.TotalReq
                    });

                    //get data
                    var viewModel = packaging.ToList();

                    // Fills the display fields after ToList(), because they are set on the
                    // materialised objects rather than in the projection.
                    foreach (var item in viewModel)
                    {
                        // The month lookup key is the month number as text, so month 3 looks up
                        // "3". A failed lookup is caught below and turns the whole call into a 500
                        // result.
                        item.month_name = AppConstant.MonthCode.DcMonth[item.month_req.ToString()];
                        // Only asset_recommendation equal to 1 is labelled "Aset Baru"; every
                        // other value, including 0, gets "Aset Stock".
                        item.asset_rec_desc = item.asset_recommendation == 1 ? "Aset Baru" : "Aset Stock";

                    }

                    result.Value = viewModel;
                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    // As in GetGraphStatus, no matching rows means 404 with no Value.
                    result.StatusCode = 404;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data tidak ditemukan");
                }

            }
            catch (Exception e)
            {
                // Same error unwrapping as the other methods: the inner-inner exception's full
                // text when present, otherwise the outer Message.
                var _ErrorMessage = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();

                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, _ErrorMessage);
            }

            return result;
        }
    }
}
