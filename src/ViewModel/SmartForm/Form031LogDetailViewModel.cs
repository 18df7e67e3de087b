/*
 * Holds one answer line of a checklist, carrying the same id_checklist_fuel key found on
 * Form031LogMasterViewModel, so lines can be matched to a master by that value.
 */
using System;

namespace ItServiceV1.ViewModel.SmartForm
{
    public class Form031LogDetailViewModel
    {
        public string id_checklist_fuel_detail { get; set; }
        public string id_checklist_fuel { get; set; }
        public string id_questionaire { get; set; }
        public string questionaire_group { get; set; }
        public string questionaire_desc { get; set; }
        public string questionaire_comment { get; set; }
        /// <summary>
        /// Nullable int kept next to chcecklist_val_desc; the class does not derive one from the
        /// other.
        /// </summary>
        public int? chcecklist_val { get; set; }
        public string chcecklist_val_desc { get; set; }
        public string created_by { get; set; }
        public DateTime? created_date { get; set; }
        public string updated_by { get; set; }
        public DateTime? updated_date { get; set; }
    }
}
