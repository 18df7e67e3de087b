/*
 * Carries a handout record linking a request number to an asset number, with an it processing step
 * and a user acceptance step, each holding who acted, their level, the date and a separate sign
 * flag with signature name and path.
 */
using System;

namespace ItServiceV1.ViewModel.Ams
{
    public class HandoutViewModel
    {
        public string id_handout { get; set; }
        public string handout_number { get; set; }
        public string handout_site { get; set; }
        public string req_number { get; set; }
        public string asset_num { get; set; }
        /// <summary>
        /// Null, true and false are distinct; is_it_sign is tracked on its own and may differ.
        /// </summary>
        public bool? is_it_process { get; set; }
        public string it_processed_by { get; set; }
        public string it_processed_name { get; set; }
        public string it_processed_lvl { get; set; }
        public DateTime? it_processed_date { get; set; }
        public bool? is_it_sign { get; set; }
        public string it_sign_name { get; set; }
        public string it_sign_path { get; set; }
        /// <summary>
        /// Likewise independent of is_user_sign.
        /// </summary>
        public bool? is_user_accept { get; set; }
        public string user_accepted_by { get; set; }
        public string user_accepted_name { get; set; }
        public string user_accepted_lvl { get; set; }
        public DateTime? user_accepted_date { get; set; }
        public bool? is_user_sign { get; set; }
        public string user_sign_name { get; set; }
        public string user_sign_path { get; set; }
        public string created_by { get; set; }
        public DateTime? created_date { get; set; }
        public string updated_by { get; set; }
        public DateTime? updated_date { get; set; }
    }
}
