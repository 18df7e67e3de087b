/*
 * Holds a sub category id and description with a giving_category code.
 */
namespace ItServiceV1.ViewModel.SmartForm
{
    public class FormRefSub007SmapViewModel
    {
        public string sub_category_id { get; set; }
        public string giving_category { get; set; }
        public string sub_category_desc { get; set; }
    }
}
