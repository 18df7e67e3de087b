/*
 * Describes one asset as flat settable properties: identifiers, current user, category, type,
 * location, condition, brand details, photos and price. Several fields come as a code beside its
 * readable text, such as asset_status with status_name and asset_category with category_name, and
 * the class keeps no link between each pair.
 */
using System;

namespace ItServiceV1.ViewModel.Ams
{
    public class AssetViewModel
    {
        public string asset_num { get; set; }
        public string asset_no_pr { get; set; }
        public string asset_no_sap { get; set; }
        public DateTime? asset_received { get; set; }
        public string asset_name { get; set; }
        public string asset_status { get; set; }
        public string status_name { get; set; }
        public string used_by { get; set; }
        public string used_name { get; set; }
        public string used_level_desc { get; set; }
        public string used_dept { get; set; }
        public string used_site { get; set; }
        public string asset_category { get; set; }
        public string category_name { get; set; }
        public string type_code { get; set; }
        public string type_name { get; set; }
        public string asset_site { get; set; }
        public string asset_location { get; set; }
        /// <summary>
        /// Null, true and false are distinct; asset_condition_desc is a separate string and is not
        /// derived from this value here.
        /// </summary>
        public bool? asset_condition { get; set; }
        public string asset_condition_desc { get; set; }
        public string asset_model { get; set; }
        public string asset_merk { get; set; }
        public string asset_sn { get; set; }
        public string asset_photo { get; set; }
        public string asset_photo_path { get; set; }
        public string sn_photo { get; set; }
        public string sn_path { get; set; }
        /// <summary>
        /// Decimal keeps exact base-ten amounts; null means no price was set, not zero.
        /// </summary>
        public decimal? asset_price { get; set; }
        public string asset_spec { get; set; }
        public string created_by { get; set; }
        public DateTime? created_at { get; set; }

    }
}
