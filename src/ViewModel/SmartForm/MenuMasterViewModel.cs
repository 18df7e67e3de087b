/*
 * Models a menu item that can nest further items in children, forming a tree.
 */
using System.Collections.Generic;

namespace ItServiceV1.ViewModel.SmartForm
{
    public class MenuMasterViewModel
    {
        public int? id { get; set; }
        public int? urutan { get; set; }
        public string nama { get; set; }
        public string domain { get; set; }
        public string url { get; set; }
        public int? parent { get; set; }
        public string sess_no { get; set; }
        public string sess_nik { get; set; }
        /// <summary>
        /// Null until assigned; code walking the tree must check before recursing.
        /// </summary>
        public List<MenuMasterViewModel> children { get; set; }
    }
}
