/*
 * One chart point: a request total for a site, year, month and asset recommendation, each key
 * nullable.
 */
namespace ItServiceV1.ViewModel.Ams
{
    public class GraphAssetRequestTotalViewModel
    {
        public string site { get; set; }
        public int? year_req { get; set; } 
        public int? month_req { get; set; }                         
        public string month_name { get; set; }
        public int? asset_recommendation { get; set; }
        public string asset_rec_desc { get; set; }
        public int? total_req { get; set; }
    }
}
