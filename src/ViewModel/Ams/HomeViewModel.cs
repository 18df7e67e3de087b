/*
 * Holds four nullable counters for a summary view; null means unset, not zero.
 */
namespace ItServiceV1.ViewModel.Ams
{
    public class HomeViewModel
    {
        public int? total_asset { get; set; }
        public int? total_asset_free { get; set; }
        public int? total_request_outstanding { get; set; }
        public int? license_exp { get; set; }
    }
}
