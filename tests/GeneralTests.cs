/*
 * Checks login, role and site lookup, access grant maintenance and password changes through
 * `AuthenticationService` and `AccessService`. Each test seeds employees, users and grants with
 * the base-class helpers, acts on them, and proves the change by reading the data back or by
 * logging in again. The status codes differ by case: 401 for a bad password or empty username, 404
 * for an unknown user or empty result, and 302 for an existing grant or unknown id.
 */
using System;
using System.Linq;
using ItServiceV1.Service.General;
using ItServiceV1.ViewModel.General;
using Xunit;

namespace ItServiceV1.Tests
{
    public class GeneralTests : TestBase
    {
        private static LoginViewModel Credentials(string username, string password) =>
            new LoginViewModel { username = username, password = password };

        [Fact]
        public void Login_ReturnsEmployeeAndPosition()
        {
            // No site is passed here, yet login reports JKT. The level code `SPV` comes back as
            // `Jabatan SPV`.
            Employee("1001", "Budi Santoso", kodeJb: "SPV");
            User("1001", "rahasia");

            var result = new AuthenticationService().Login(Credentials("1001", "rahasia"));

            Assert.Equal(200, result.StatusCode);
            Assert.Equal("Budi Santoso", result.Value.name);
            Assert.Equal("Jabatan SPV", result.Value.jab);
            Assert.Equal("JKT", result.Value.site);

            // User 2002 has no employee row. Login still answers 200 with a null name, so the
            // employee lookup is optional.
            User("2002", "tanpa");
            var noEmployee = new AuthenticationService().Login(Credentials("2002", "tanpa"));
            Assert.Equal(200, noEmployee.StatusCode);
            Assert.Null(noEmployee.Value.name);
        }

        [Fact]
        public void Login_RejectsEmptyUsernameUnknownUserAndWrongPassword()
        {
            Employee("1001", "Budi Santoso");
            User("1001", "rahasia");
            var auth = new AuthenticationService();

            // An empty username gives 401, an unknown username 404, and a wrong password 401 with
            // a null `Value`.
            Assert.Equal(401, auth.Login(Credentials("", "rahasia")).StatusCode);
            Assert.Equal(404, auth.Login(Credentials("9999", "rahasia")).StatusCode);
            var wrong = auth.Login(Credentials("1001", "salah"));
            Assert.Equal(401, wrong.StatusCode);
            Assert.Null(wrong.Value);
        }

        [Fact]
        public void GetRoleByNik_AndGetSiteByNik_ReadTheGrants()
        {
            // There are two grants at JKT and one at TBN. The role lookup filters by site, while
            // the site lookup filters by application.
            Grant("1001", "SIH", "JKT");
            Grant("1001", "SHR", "JKT");
            Grant("1001", "SIS", "TBN");
            var auth = new AuthenticationService();

            var roles = auth.GetRoleByNik("1001", "JKT");
            Assert.Equal(200, roles.StatusCode);
            // Only the JKT roles come back, `SHR` and `SIH`. Each one's `role_name` is resolved,
            // for example `Staff HR`.
            Assert.Equal(new[] { "SHR", "SIH" }, roles.Value.Select(x => x.role_id).OrderBy(x => x));
            Assert.Equal("Staff HR", roles.Value.Single(x => x.role_id == "SHR").role_name);

            // The sites are collected from every grant for the user in application `Ams`, giving
            // JKT and TBN.
            var sites = auth.GetSiteByNik("1001", "Ams");
            Assert.Equal(new[] { "JKT", "TBN" }, sites.Value.Select(x => x.site).OrderBy(x => x));
        }

        [Fact]
        public void GetRoleByNik_WithoutMapping_Fails()
        {
            Grant("1001", "SIH", "JKT");

            // The user has no grant for SBY. The call returns 500 with a message about the missing
            // role mapping, not an empty list.
            var result = new AuthenticationService().GetRoleByNik("1001", "SBY");

            Assert.Equal(500, result.StatusCode);
            Assert.Contains("Belum ada mapping role", result.StatusMessage);
        }

        [Fact]
        public void AccessGet_SessionSiteJktMayChooseASite_OtherSessionsSeeTheirOwn()
        {
            Employee("1001", "Budi");
            Employee("1002", "Sari", site: "TBN");
            Grant("1001", "SIH", "JKT");
            Grant("1002", "SIS", "TBN");
            var service = new AccessService();

            // `Get(session site, chosen site, dept, app)` is scoped like assets. A JKT session
            // with no chosen site sees both sites' grants, with `nama` and `app_name` resolved.
            var all = service.Get("JKT", "", null, "Ams");
            Assert.Equal(2, all.Value.Count);
            Assert.Equal("Budi", all.Value.Single(x => x.nik == "1001").nama);
            Assert.Equal("Asset Management System", all.Value[0].app_name);
            Assert.Equal("1002", service.Get("JKT", "TBN", null, "Ams").Value.Single().nik);
            // A TBN session ignores its chosen JKT and keeps its own site. A session with no
            // grants at its site gets 404.
            Assert.Equal("1002", service.Get("TBN", "JKT", null, "Ams").Value.Single().nik);
            Assert.Equal(404, service.Get("SBY", "", null, "Ams").StatusCode);

            Grant("2002", "SIS", "TBN");
            // For a grant whose NIK has no employee row, `nama` comes back as an empty string, not
            // null.
            Assert.Equal("", service.Get("TBN", "", null, "Ams").Value.Single(x => x.nik == "2002").nama);
        }

        [Fact]
        public void AccessInsert_AddsAGrant_AndRejectsEmptyNikOrAGrantThatExists()
        {
            Employee("1001", "Budi");
            var service = new AccessService();
            var grant = new AccessViewModel { nik = "1001", acc_code = "SIH", app_code = "Ams", acc_site = "JKT", acc_dept = "IT" };

            // A new grant is stored as active, and it is found again by site JKT and department
            // IT.
            Assert.Equal(200, service.Insert(grant).StatusCode);
            var stored = service.Get("JKT", "JKT", "IT", "Ams").Value.Single();
            Assert.Equal("SIH", stored.acc_code);
            Assert.True(stored.is_active);

            // Inserting the same grant twice gives 302. A grant with an empty NIK gives 404.
            Assert.Equal(302, service.Insert(grant).StatusCode);
            Assert.Equal(404, service.Insert(new AccessViewModel { nik = "", acc_code = "SIS", app_code = "Ams" }).StatusCode);
        }

        [Fact]
        public void AccessUpdate_ChangesTheCode_AndRejectsAnUnknownId()
        {
            Employee("1001", "Budi");
            var id = Grant("1001", "SIH", "JKT");
            var service = new AccessService();

            // `Update` finds the grant by `id` and replaces its code. An unknown `id` answers 302.
            var update = service.Update(new AccessViewModel { id = id, nik = "1001", acc_code = "SIS", app_code = "Ams", is_active = true });
            Assert.Equal(200, update.StatusCode);
            Assert.Equal("SIS", service.Get("JKT", "", null, "Ams").Value.Single().acc_code);

            var unknown = service.Update(new AccessViewModel { id = "nope", nik = "1001", acc_code = "SIS", app_code = "Ams" });
            Assert.Equal(302, unknown.StatusCode);
        }

        [Fact]
        public void AccessDelete_LeavesTheGrantInactive()
        {
            Employee("1001", "Budi");
            var id = Grant("1001", "SIH", "JKT");
            var service = new AccessService();

            // `Delete` keeps the row: the grant is still listed afterwards, with `is_active` set
            // to false.
            Assert.Equal(200, service.Delete(new AccessViewModel { id = id }).StatusCode);

            Assert.False(service.Get("JKT", "", null, "Ams").Value.Single().is_active);
        }

        [Fact]
        public void ResetPassword_SetsTheBirthDate_ThenLoginWorks()
        {
            Employee("1001", "Budi", birth: new DateTime(1990, 5, 7));
            User("1001", "lama");

            // Reset sets the password to the employee's birth date as `ddMMyyyy`. The birth date
            // seeded above becomes `07051990`, and the old password stops working.
            Assert.Equal(200, new AccessService().ResetPassword(new AccessViewModel { nik = "1001" }).StatusCode);

            var auth = new AuthenticationService();
            Assert.Equal(401, auth.Login(Credentials("1001", "lama")).StatusCode);
            Assert.Equal(200, auth.Login(Credentials("1001", "07051990")).StatusCode);
        }

        [Fact]
        public void ChangePassword_ThenLoginWithTheNewPassword()
        {
            Employee("1001", "Budi");
            User("1001", "lama");

            // `ChangePassword` finds the user by username. An unknown username answers 302.
            Assert.Equal(200, new AccessService().ChangePassword(Credentials("1001", "baru")).StatusCode);

            var auth = new AuthenticationService();
            Assert.Equal(401, auth.Login(Credentials("1001", "lama")).StatusCode);
            Assert.Equal(200, auth.Login(Credentials("1001", "baru")).StatusCode);
            Assert.Equal(302, new AccessService().ChangePassword(Credentials("9999", "baru")).StatusCode);
        }
    }
}
