/*
 * Flattens one month of checklists for one person into a single row, with five repeated week slots
 * and one mtd figure.
 */
namespace ItServiceV1.ViewModel.SmartForm
{
    public class ViewForm032LogViewModel
    {
        public string id_checklist { get; set; }
        public int? tahun { get; set; }
        public int? bulan { get; set; }
        public string bulan_desc { get; set; }
        public string checklist_by { get; set; }
        public string checklist_name { get; set; }
        public string checklist_position { get; set; }
        public string checklist_site { get; set; }
        /// <summary>
        /// Each week slot from 1 to 5 has the same fields: a week number, an average score, and for
        /// fogc and section a nullable bool beside a separate flag string.
        /// </summary>
        public int? week_1 { get; set; }
        /// <summary>
        /// Decimal and nullable, so a week without a score stays null instead of reading as 0.
        /// </summary>
        public decimal? avg_score_week_1 { get; set; }
        /// <summary>
        /// The flag string is not derived from the bool in this class; whoever builds the row must
        /// fill both.
        /// </summary>
        public bool? is_fogc_valid_week_1 { get; set; }
        public string is_fogc_valid_week_1_flag { get; set; }
        public bool? is_section_valid_week_1 { get; set; }
        public string is_section_valid_week_1_flag { get; set; }
        public int? week_2 { get; set; }
        public decimal? avg_score_week_2 { get; set; }
        public bool? is_fogc_valid_week_2 { get; set; }
        public string is_fogc_valid_week_2_flag { get; set; }
        public bool? is_section_valid_week_2 { get; set; }
        public string is_section_valid_week_2_flag { get; set; }
        public int? week_3 { get; set; }
        public decimal? avg_score_week_3 { get; set; }
        public bool? is_fogc_valid_week_3 { get; set; }
        public string is_fogc_valid_week_3_flag { get; set; }
        public bool? is_section_valid_week_3 { get; set; }
        public string is_section_valid_week_3_flag { get; set; }
        public int? week_4 { get; set; }
        public decimal? avg_score_week_4 { get; set; }
        public bool? is_fogc_valid_week_4 { get; set; }
        public string is_fogc_valid_week_4_flag { get; set; }
        public bool? is_section_valid_week_4 { get; set; }
        public string is_section_valid_week_4_flag { get; set; }
        public int? week_5 { get; set; }
        public decimal? avg_score_week_5 { get; set; }
        public bool? is_fogc_valid_week_5 { get; set; }
        public string is_fogc_valid_week_5_flag { get; set; }
        public bool? is_section_valid_week_5 { get; set; }
        public string is_section_valid_week_5_flag { get; set; }
        /// <summary>
        /// Single month-level decimal; this class does not compute it from the weekly averages.
        /// </summary>
        public decimal? mtd { get; set; }
    }
}
