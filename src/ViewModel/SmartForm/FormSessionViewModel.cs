/*
 * Records one session for a nik with log_on and log_off times, both nullable, plus audit fields.
 */
using System;

namespace ItServiceV1.ViewModel.SmartForm
{
    public class FormSessionViewModel
    {
        public int? no { get; set; }
        public string nik { get; set; }
        public DateTime? log_on { get; set; }
        /// <summary>
        /// Null while no log_off was set.
        /// </summary>
        public DateTime? log_off { get; set; }
        public string created_by { get; set; }
        public DateTime? created_at { get; set; }
        public string updated_by { get; set; }
        public string updated_at { get; set; }
    }
}
