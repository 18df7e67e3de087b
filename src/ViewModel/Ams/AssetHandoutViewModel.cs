/*
 * Holds one handout record as settable properties in three groups: the handout and request
 * details, an it processing step with its own signature fields, and a user acceptance step with
 * its own signature fields. The class enforces no order between the groups, so is_user_accept can
 * be set while is_it_process is still null.
 */
using System;

namespace ItServiceV1.ViewModel.Ams
{
    public class AssetHandoutViewModel
    {
        public string id_handout { get; set; }
        public string handout_number { get; set; }
        public string handout_site { get; set; }
        public DateTime? handout_date { get; set; }
        public string req_number { get; set; }
        public DateTime? req_date { get; set; }
        public string req_dept { get; set; }
        /// <summary>
        /// Numeric code kept beside asset_recommendation_desc; the class does not link the two, so
        /// each must be filled on its own.
        /// </summary>
        public int? asset_recommendation { get; set; }
        public string asset_recommendation_desc { get; set; }
        public string asset_code { get; set; }
        public string asset_name { get; set; }
        public string asset_spec { get; set; }
        public string type_name { get; set; }

        public bool? is_it_process { get; set; }
        public string it_process_by { get; set; }
        public string it_process_name { get; set; }
        public string it_process_lvl { get; set; }
        public DateTime? it_process_date { get; set; }
        public string it_process_remark { get; set; }
        /// <summary>
        /// Tracked separately from is_it_process, so processing and signing are two flags that can
        /// differ.
        /// </summary>
        public bool? is_it_sign { get; set; }
        public string it_sign_encode { get; set; }
        public string it_sign_name { get; set; }
        public string it_sign_path { get; set; }

        public bool? is_user_accept { get; set; }
        public string user_accept_by { get; set; }
        public string user_accept_name { get; set; }
        public string user_accept_lvl { get; set; }
        public string user_accept_dept { get; set; }
        public DateTime? user_accept_date { get; set; }
        public bool? is_user_sign { get; set; }
        public string user_sign_encode { get; set; }
        public string user_sign_name { get; set; }
        public string user_sign_path { get; set; }

        public string created_by { get; set; }
        public DateTime? created_date { get; set; }
        public string updated_by { get; set; }
        public DateTime? updated_date { get; set; }
    }
}
