// The front end's part, in short: it puts in the rows that the HR system and the portal own, calls
// a few jobs of ItServiceV1 and prints what came back.
using System;
using BssCoreV2.Helper;
using BssCoreV2.Layer;
using BssCoreV2.Model.General;
using HrLibraryV1.Layer;
using HrLibraryV1.Model.Erp;
using ItServiceV1.Service.Ams;
using ItServiceV1.Service.General;
using ItServiceV1.ViewModel.Ams;
using ItServiceV1.ViewModel.General;

// Seeds one employee, a user whose password is stored as a hash, and an Ams access row for site
// JKT, then calls the services against those rows. All four layers queue into one shared context,
// so the seed has to be saved before the first service call.
var jabatan = new JabatanLayer();
jabatan.Insert(new MasterJabatan { KodeJB = "STF", Nama = "Staff" });
var emp = new EmployeeLayer();
emp.Insert(new MasterEmp { NIK = "1001", Nama = "Budi Santoso", KodeJB = "STF", KodeDP = "IT", KodeST = "JKT", TglLahir = new DateTime(1990, 5, 17) });
var user = new UserLayer();
// The stored hash is "0x" followed by the upper-case hex SHA-256 of the password's UTF-8 bytes.
user.Insert(new GeneralUserModel { Nik = "1001", HashPassword = "0x" + TextHelper.ToSHA256("rahasia") });
var access = new AccessLayer();
access.Insert(new GeneralAccessModel { IdAcc = TextHelper.GenerateGuid(), Nik = "1001", AccessCode = "SIH", AccessSite = "JKT", AccessDept = "IT", AppName = "Ams", IsActive = true });
// This one save commits the rows queued by all four layers, because they share a context. If the
// save fails, every queued row is discarded and the exception propagates.
access.SaveChanges();

var auth = new AuthenticationService();
var wrong = auth.Login(new LoginViewModel { username = "1001", password = "salah" });
Console.WriteLine($"Login (wrong password): {wrong.StatusCode} {wrong.StatusMessage}");
var login = auth.Login(new LoginViewModel { username = "1001", password = "rahasia" });
Console.WriteLine($"Login: {login.StatusCode} {login.StatusMessage} -> {login.Value?.name}, {login.Value?.jab}, {login.Value?.dept}, {login.Value?.site}");

var roles = auth.GetRoleByNik("1001", "JKT");
Console.WriteLine($"GetRoleByNik: {roles.StatusCode} {roles.StatusMessage}");
// When Value is null, the loop runs zero times instead of throwing.
foreach (var role in roles.Value ?? new()) Console.WriteLine($"  {role.role_id} {role.role_name}");

var assets = new AssetService();
// "2F" and "IT" are keys in ITConstant's status and category dictionaries.
var insert = assets.Insert(new AssetViewModel
{
    asset_num = "1-BSS-0126", asset_name = "Laptop", asset_status = "2F", asset_category = "IT", type_code = "LPT",
    asset_site = "JKT", asset_location = "Office", asset_received = new DateTime(2026, 1, 5), created_by = "1001"
});
Console.WriteLine($"AssetService.Insert: {insert.StatusCode} {insert.StatusMessage}");
var list = assets.Get("JKT", "", "", null);
Console.WriteLine($"AssetService.Get: {list.StatusCode} {list.StatusMessage}");
foreach (var asset in list.Value ?? new()) Console.WriteLine($"  {asset.asset_num} {asset.asset_name} {asset.status_name} {asset.category_name} {asset.asset_site}");
