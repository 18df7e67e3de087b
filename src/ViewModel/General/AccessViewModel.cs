/*
 * Links a person, given by nik, nama, kode_jb and jabatan, to an access code and an app code, each
 * with its name.
 */
using System;

namespace ItServiceV1.ViewModel.General
{
    public class AccessViewModel
    {
        public string id { get; set; }
        public string nik { get; set; }
        public string nama { get; set; }
        public string kode_jb { get; set; }
        public string jabatan { get; set; }
        public string acc_code { get; set; }
        public string acc_name { get; set; }
        public string acc_dept { get; set; }
        public string acc_site { get; set; }
        public string app_code { get; set; }
        public string app_name { get; set; }
        /// <summary>
        /// Null, true and false are distinct, so treat null separately from inactive.
        /// </summary>
        public bool? is_active { get; set; }
        public DateTime? created_at { get; set; }
        public string created_by { get; set; }


    }
}
