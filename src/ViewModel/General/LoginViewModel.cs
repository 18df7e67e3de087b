/*
 * Carries login input and the user's name, dept, jab, site and role as plain settable strings with
 * no validation.
 */
namespace ItServiceV1.ViewModel.General
{
    public class LoginViewModel
    {
        public string username { get; set; }
        public string name { get; set; }
        public string dept { get; set; }
        public string jab { get; set; }
        public string site { get; set; }
        public string password { get; set; }
        public string role_id { get; set; }
        public string role_name { get; set; }

    }
}
