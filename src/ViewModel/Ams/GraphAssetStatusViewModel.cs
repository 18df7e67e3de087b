/*
 * Groups status counts for one site and month, with each status held as a nested StatusData entry
 * in statusVal.
 */
using System.Collections.Generic;

namespace ItServiceV1.ViewModel.Ams
{
    public class GraphAssetStatusViewModel
    {
        public int? id { get; set; }
        public int? year_status { get; set; }
        public int? month_status { get; set; }
        public string site_status { get; set; }
        public string month_name { get; set; }
        /// <summary>
        /// Null until assigned, so check before iterating.
        /// </summary>
        public List<StatusData> statusVal { get; set; }

        public class StatusData
        {
            public string status_code { get; set; }
            public string status_desc { get; set; }
            public int? total_status { get; set; }
        }
    }
}
