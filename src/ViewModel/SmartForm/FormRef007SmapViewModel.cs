/*
 * Pairs a giving_category code with its description text.
 */
namespace ItServiceV1.ViewModel.SmartForm
{
    public class FormRef007SmapViewModel
    {
        public string giving_category { get; set; }
        public string giving_category_desc { get; set; }
    }
}
