/*
 * Holds one request and its processing state. This covers requester identity, asset type and
 * specification, the previous asset, the recommended asset, the applicable standard and the budget
 * period. It also holds it, hr and cc tracking with processed-by, remark, date and signature
 * fields, string flags per approver, creation stamps and a nested RequestDetailViewModel. Values
 * are only stored here, never computed.
 */
using BssCoreV2.Extension;
using System;

namespace ItServiceV1.ViewModel.Ams
{
    public class RequestViewModel
    {
        /// <summary>
        /// The empty constructor leaves req_detail null, so a caller must assign a
        /// RequestDetailViewModel before setting detail fields through it.
        /// </summary>
        public RequestViewModel()
        {
        }
        public string req_id { get; set; }
        public string req_number { get; set; }
        /// <summary>
        /// req_date is the only non-nullable date here, so an unset value reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime req_date { get; set; }

        public string req_nik { get; set; }
        public string req_name { get; set; }
        public string req_dept { get; set; }
        public string req_site { get; set; }
        public string req_lvl { get; set; }
        /// <summary>
        /// The *_desc fields sit beside their codes (req_lvl, req_acc), so a description can travel
        /// with the raw value.
        /// </summary>
        public string req_lvl_desc { get; set; }
        public string req_acc { get; set; }
        public string req_acc_desc { get; set; }

        public string type_code { get; set; }
        public string type_name { get; set; }
        public string req_spec { get; set; }

        /// <summary>
        /// Owning, previous condition and recommendation are nullable ints, so a missing answer is
        /// null rather than zero.
        /// </summary>
        public int? req_owning { get; set; }

        public string prev_asset { get; set; }
        public string prev_asset_spec { get; set; }
        public int? prev_asset_condition { get; set; }

        public string req_remark { get; set; }
        public bool? it_is_process { get; set; }

        public int? asset_recommendation { get; set; }
        public string asset_number { get; set; }
        public string asset_spec { get; set; }
        public string asset_location { get; set; }
        public string asset_condition { get; set; }

        //STANDARD PENUNJANG
        public string standard_id { get; set; }
        public string standard_desc { get; set; }

        public bool? hr_is_process { get; set; }
        public int? mp_status { get; set; }

        //CORE COST
        public bool? cc_is_process { get; set; }

        //BUDGET
        public bool? budget_status { get; set; }
        public string budget_year_period { get; set; }
        public string budget_month_period { get; set; }

        //TRACKING
        public string it_processed_by { get; set; }
        public string it_processed_remark { get; set; }
        public DateTime? it_processed_date { get; set; }

        public string it_encode { get; set; }
        public string it_sign { get; set; }
        public string it_sign_path { get; set; }

        public string hr_processed_by { get; set; }
        public string hr_processed_remark { get; set; }
        public DateTime? hr_processed_date { get; set; }

        public string hr_encode { get; set; }
        public string hr_sign { get; set; }
        public string hr_sign_path { get; set; }

        public string cc_processed_by { get; set; }
        public string cc_processed_remark { get; set; }
        public DateTime? cc_processed_date { get; set; }

        public string cc_encode { get; set; }
        public string cc_sign { get; set; }
        public string cc_sign_path { get; set; }

        //New Flow Approver
        public string flag_approver { get; set; }
        /// <summary>
        /// Approver flags are strings, one per unit or stage; dept, pm, it_dev, it_ops, thinktank
        /// and director match the stage names in RequestDetailViewModel.
        /// </summary>
        public string it_flag { get; set; }
        public string hr_flag { get; set; }
        public string cc_flag { get; set; }
        public string approval_flag { get; set; }
        public string dept_flag { get; set; }
        public string pm_flag { get; set; }
        public string cost_flag { get; set; }
        public string it_dev_flag { get; set; }
        public string it_ops_flag { get; set; }
        public string thinktank_flag { get; set; }
        public string director_flag { get; set; }

        public string created_by { get; set; }
        public string created_name { get; set; }
        public string created_level_desc { get; set; }
        public DateTime? created_date { get; set; }

        //DETAIL FORM
        public RequestDetailViewModel req_detail { get; set; }
    }
}
