/*
 * Describes one questionaire entry with its form, group, sort order, answer value, comment and
 * scoring fields.
 */
namespace ItServiceV1.ViewModel.SmartForm
{
    public class FormRefQuestionaireViewModel
    {
        public string id_questionaire { get; set; }
        public string questionaire_form { get; set; }
        public string questionaire_group { get; set; }
        public string questionaire { get; set; }
        /// <summary>
        /// Nullable, so entries without sort_no need handling before ordering by it.
        /// </summary>
        public int? sort_no { get; set; }
        public int? questionaire_val { get; set; }
        public string questionaire_comment { get; set; }
        public string score_type { get; set; }
        public decimal? score { get; set; }
        
    }
}
