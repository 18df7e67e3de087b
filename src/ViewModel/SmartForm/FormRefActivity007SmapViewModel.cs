/*
 * Holds an activity id and description together with a giving_category code.
 */
namespace ItServiceV1.ViewModel.SmartForm
{
    public class FormRefActivity007SmapViewModel
    {
        public string giving_category { get; set; }
        public string activity_id { get; set; }
        public string activity_desc { get; set; }
    }
}
