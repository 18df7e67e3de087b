/*
 * Holds one ss record: the submitter, five nullable bool tags, a title, deviation details and
 * idea, process and benefit text.
 */
using System;

namespace ItServiceV1.ViewModel.SmartForm
{
    public class Form009OdViewModel
    {
        public string id_ss { get; set; }
        public DateTime? ss_date { get; set; }
        public string ss_no { get; set; }
        public string ss_nik { get; set; }
        public string ss_name { get; set; }
        public string ss_dept { get; set; }
        public string ss_site { get; set; }
        /// <summary>
        /// Each of these five flags is independent, so any mix of them may be true, false or null
        /// at once.
        /// </summary>
        public bool? is_ss_quality { get; set; }
        public bool? is_ss_cost { get; set; }
        public bool? is_ss_delivery { get; set; }
        public bool? is_ss_safety { get; set; }
        public bool? is_ss_morale { get; set; }
        public string ss_title { get; set; }
        /// <summary>
        /// Kept apart from ss_date, so the deviation and the record date can differ.
        /// </summary>
        public DateTime? deviation_date { get; set; }
        public string deviation_loc { get; set; }
        public string deviation_relation { get; set; }
        public string deviation_desc { get; set; }
        public string idea_desc { get; set; }
        public string process_desc { get; set; }
        public string benefit_desc { get; set; }
        public string created_by { get; set; }
        public DateTime? created_at { get; set; }
        public string updated_by { get; set; }
        public DateTime? updated_at { get; set; }
    }
}
