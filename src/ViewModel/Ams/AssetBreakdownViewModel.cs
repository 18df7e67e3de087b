/*
 * Carries one breakdown record as plain settable properties with no logic, grouping data for the
 * reporter, the asset, an acceptance step and an hr validation step, each with its own person,
 * level, date, remark and signature fields. Every value type is nullable and every property starts
 * as null, so a record can be built up step by step as each stage fills in its group.
 */
using System;

namespace ItServiceV1.ViewModel.Ams
{
    public class AssetBreakdownViewModel
    {
        public string id_breakdown { get; set; }
        public string breakdown_number { get; set; }
        public string reported_by { get; set; }
        public string reported_name { get; set; }
        public string reported_dept { get; set; }
        public string reported_site { get; set; }
        public string reported_level { get; set; }
        public string reported_level_desc { get; set; }
        public string reported_sign_encode { get; set; }
        public string reported_sign_name { get; set; }
        public string reported_sign_path { get; set; }
        public string type_code { get; set; }
        public string type_name { get; set; }
        public string asset_number { get; set; }
        public string asset_name { get; set; }
        public string asset_site { get; set; }
        /// <summary>
        /// Nullable bool, so an unknown condition stays null rather than defaulting to false.
        /// </summary>
        public bool? asset_condition { get; set; }
        public string breakdown_desc { get; set; }
        public string breakdown_chronology { get; set; }
        public string breakdown_remark { get; set; }
        /// <summary>
        /// Null, true and false are three distinct states; reading .Value while null throws
        /// InvalidOperationException, so check HasValue or use GetValueOrDefault.
        /// </summary>
        public bool? is_accepted { get; set; }
        public string accepted_by { get; set; }
        public string accepted_name { get; set; }
        public string accepted_site { get; set; }
        public string accepted_lvl { get; set; }
        public string accepted_lvl_desc { get; set; }
        public DateTime? accepted_date { get; set; }
        public string accepted_remark { get; set; }
        public string accepted_sign_encode { get; set; }
        public string accepted_sign_name { get; set; }
        public string accepted_sign_path { get; set; }
        public string accepted_flag { get; set; }
        /// <summary>
        /// Separate from is_accepted; nothing in this class ties the two, so either can be set
        /// without the other.
        /// </summary>
        public bool? is_hr_valid { get; set; }
        public string hr_valid_by { get; set; }
        public string hr_valid_name { get; set; }
        public string hr_valid_site { get; set; }
        public string hr_valid_lvl { get; set; }
        public string hr_valid_lvl_desc { get; set; }
        public DateTime? hr_valid_date { get; set; }
        public string hr_valid_remark { get; set; }
        public string hr_sign_encode { get; set; }
        public string hr_sign_name { get; set; }
        public string hr_sign_path { get; set; }
        public string hr_valid_flag { get; set; }
        public string created_by { get; set; }
        public DateTime? created_date { get; set; }
        public string updated_by { get; set; }
        public DateTime? updated_date { get; set; }
        
    }
}
