/*
 * Pairs a type code with its display name, both nullable strings.
 */
namespace ItServiceV1.ViewModel.Ams
{
    public class AssetTypeViewModel
    {
        public string type_code { get; set; }
        public string type_name { get; set; }
    }
}
