/*
 * Pairs a merk code with its name and keeps creation and update audit fields, whose dates are
 * nullable.
 */
using System;

namespace ItServiceV1.ViewModel.Ams
{
    public class AssetMerkViewModel
    {
        public string merk_code { get; set; }
        public string merk_name { get; set; }
        public string created_by { get; set; }
        public DateTime? created_date { get; set; }
        public string updated_by { get; set; }
        public DateTime? updated_date { get; set; }
    }
}
