/*
 * Holds one checklist entry with its date also split into year, month and week, the person who
 * filled it, and two validation steps, fogc and section, each with its own flag, person, level,
 * date and remark.
 */
using System;

namespace ItServiceV1.ViewModel.SmartForm
{
    public class Form031LogMasterViewModel
    {
        public string id_checklist_fuel { get; set; }
        public DateTime? checklist_date { get; set; }
        /// <summary>
        /// Stored apart from checklist_date, so nothing here keeps year, month and week consistent
        /// with it.
        /// </summary>
        public int? checklist_year { get; set; }
        public int? checklist_month { get; set; }
        public int? checklist_week { get; set; }
        public string checklist_by { get; set; }
        public string checklist_name { get; set; }
        public string checklist_lvl { get; set; }
        public bool? is_fogc_valid { get; set; }
        public string fogc_by { get; set; }
        public string fogc_name { get; set; }
        public string fogc_lvl { get; set; }
        public string fogc_lvl_desc { get; set; }
        public DateTime? fogc_date { get; set; }
        public string fogc_remark { get; set; }
        /// <summary>
        /// Independent of is_fogc_valid; the class does not require fogc to be set before section.
        /// </summary>
        public bool? is_section_valid { get; set; }
        public string section_by { get; set; }
        public string section_name { get; set; }
        public string section_lvl { get; set; }
        public string section_lvl_desc { get; set; }
        public DateTime? section_date { get; set; }
        public string section_remark { get; set; }
        public string created_by { get; set; }
        public DateTime? created_date { get; set; }
        public string updated_by { get; set; }
        public DateTime? updated_date { get; set; }
    }
}
