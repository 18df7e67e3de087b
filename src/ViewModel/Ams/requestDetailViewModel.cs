/*
 * Holds the detail part of a request. It has three document uploads (budget, jobdesc, so), each
 * with an integer upload marker, a file name and a path. Seven approval stages follow (dept, pm,
 * cc, it_dev, it_ops, thinktank and director), each repeating the same block of decision, approver
 * id, approver name, date, remark and three signature fields. RequestViewModel carries one
 * instance in its req_detail property.
 */
using System;

namespace ItServiceV1.ViewModel.Ams
{
    public class RequestDetailViewModel
    {
        /// <summary>
        /// The constructor is empty, so every property starts at its default: all strings, nullable
        /// numbers, decisions and dates are null until set.
        /// </summary>
        public RequestDetailViewModel()
        {
        }
        /// <summary>
        /// Identifier of this detail row; the req_id beside it has the same name as
        /// RequestViewModel.req_id.
        /// </summary>
        public string req_dtl_id { get; set; }
        public string req_id { get; set; }
        /// <summary>
        /// Upload markers are nullable ints rather than bools, so they can hold any integer value
        /// as well as null.
        /// </summary>
        public int? is_upload_budget { get; set; }
        public string budget_file { get; set; }
        public string budget_path { get; set; }
        public int? is_upload_jobdesc { get; set; }
        public string jobdesc_file { get; set; }
        public string jobdesc_path { get; set; }
        public int? is_upload_so { get; set; }
        public string so_file { get; set; }
        public string so_path { get; set; }
        /// <summary>
        /// Each approval decision is a nullable bool with three states (null, true or false). The
        /// stage's by, name, date, remark and sign fields follow it in the same order for every
        /// stage.
        /// </summary>
        public bool? approval_dept { get; set; }
        public string dept_by { get; set; }
        public string dept_name { get; set; }
        public DateTime? dept_date { get; set; }
        public string dept_remark { get; set; }
        public string dept_sign_encode { get; set; }
        public string dept_sign { get; set; }
        public string dept_sign_path { get; set; }
        public bool? approval_pm { get; set; }
        public string pm_by { get; set; }
        public string pm_name { get; set; }
        public DateTime? pm_date { get; set; }
        public string pm_remark { get; set; }
        public string pm_sign_encode { get; set; }
        public string pm_sign { get; set; }
        public string pm_sign_path { get; set; }
        public bool? approval_cc { get; set; }
        public string cc_by { get; set; }
        public string cc_name { get; set; }
        public DateTime? cc_date { get; set; }
        public string cc_remark { get; set; }
        public string cc_sign_encode { get; set; }
        public string cc_sign { get; set; }
        public string cc_sign_path { get; set; }
        public bool? approval_it_dev { get; set; }
        public string it_dev_by { get; set; }
        public string it_dev_name { get; set; }
        public DateTime? it_dev_date { get; set; }
        public string it_dev_remark { get; set; }
        public string it_dev_sign_encode { get; set; }
        public string it_dev_sign { get; set; }
        public string it_dev_sign_path { get; set; }
        public bool? approval_it_ops { get; set; }
        public string it_ops_by { get; set; }
        public string it_ops_name { get; set; }
        public DateTime? it_ops_date { get; set; }
        public string it_ops_remark { get; set; }
        public string it_ops_sign_encode { get; set; }
        public string it_ops_sign { get; set; }
        public string it_ops_sign_path { get; set; }
        public bool? approval_thinktank { get; set; }
        public string thinktank_by { get; set; }
        public string thinktank_name { get; set; }
        public DateTime? thinktank_date { get; set; }
        public string thinktank_remark { get; set; }
        public string thinktank_sign_encode { get; set; }
        public string thinktank_sign { get; set; }
        public string thinktank_sign_path { get; set; }
        public bool? approval_director { get; set; }
        public string director_by { get; set; }
        public string director_name { get; set; }
        public DateTime? director_date { get; set; }
        public string director_remark { get; set; }
        public string director_sign_encode { get; set; }
        public string director_sign { get; set; }
        public string director_sign_path { get; set; }
        /// <summary>
        /// This change stamp belongs to the whole detail record, not to any one approval stage.
        /// </summary>
        public string updated_by { get; set; }
        public DateTime? updated_date { get; set; }
    }
}
