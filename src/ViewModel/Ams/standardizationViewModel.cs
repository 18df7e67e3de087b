/*
 * Holds one standard entry: asset type code and name, department, level and level name, site,
 * specification, standard_app and creation stamps, all of them nullable.
 */
using System;

namespace ItServiceV1.ViewModel.Ams
{
    public class StandardizationViewModel
    {
        public StandardizationViewModel()
        {
        }
        public string id { get; set; }
        public string type_code { get; set; }
        public string type_name { get; set; }
        public string standard_dept { get; set; }
        public string standard_lvl { get; set; }
        public string lvl_name { get; set; }
        public string standard_site { get; set; }
        public string standard_spec { get; set; }
        public string standard_app { get; set; }
        public string created_by { get; set; }
        public DateTime? created_date { get; set; }
    }
}
