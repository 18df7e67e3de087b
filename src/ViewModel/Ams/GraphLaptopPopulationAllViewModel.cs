/*
 * Holds a laptop count for one site and type; total_laptop is nullable.
 */
namespace ItServiceV1.ViewModel.Ams
{
    public class GraphLaptopPopulationAllViewModel
    {
        public string site { get; set; }
        public string type_code { get; set; }
        public string type_name { get; set; }
        public int? total_laptop { get; set; }
    }
}
