/*
 * Holds one giving form: requester details, a category, sub category and activity each stored as a
 * code with its description, the giving's date, price, recipient and purpose, and one approval
 * step with its own person, date, remark and flag.
 */
using System;

namespace ItServiceV1.ViewModel.SmartForm
{
    public class Form007SmapViewModel
    {
        public string id_smap_giving { get; set; }
        public string form_no { get; set; }
        public string nik_req { get; set; }
        public string name_req { get; set; }
        public string dept_req { get; set; }
        public string site_req { get; set; }
        public string position_req { get; set; }
        public string email_req { get; set; }
        public string phone_req { get; set; }
        public string attachment { get; set; }
        public string giving_category { get; set; }
        public string giving_category_desc { get; set; }
        /// <summary>
        /// Codes and descriptions are set separately; the class does not check that
        /// sub_giving_category matches giving_category.
        /// </summary>
        public string sub_giving_category { get; set; }
        public string sub_giving_category_desc { get; set; }
        public string giving_activity { get; set; }
        public string giving_activity_desc { get; set; }
        public DateTime? giving_date { get; set; }
        /// <summary>
        /// Decimal so amounts stay exact in base ten; null means no price was entered.
        /// </summary>
        public decimal? giving_price { get; set; }
        public string giving_place { get; set; }
        public string giving_to { get; set; }
        public string giving_position { get; set; }
        public string giving_organization { get; set; }
        public string giving_address { get; set; }
        public string giving_relation { get; set; }
        public string giving_purpose { get; set; }
        public string giving_chronology { get; set; }
        /// <summary>
        /// Null, true and false are distinct; approve_flag is a separate string not derived from
        /// this value here.
        /// </summary>
        public bool? is_approve { get; set; }
        public string approve_by { get; set; }
        public DateTime? approve_date { get; set; }
        public string approve_remark { get; set; }
        public string approve_flag { get; set; }
        public string created_by { get; set; }
        public DateTime? created_date { get; set; }
        public string updated_by { get; set; }
        public DateTime? updated_date { get; set; }
    }
}
