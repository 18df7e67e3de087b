/*
 * Holds a role id and name together with a site string.
 */
namespace ItServiceV1.ViewModel.General
{
    public class RoleViewModel
    {
        public string site { get; set; }
        public string role_id { get; set; }
        public string role_name { get; set; }
    }
}
