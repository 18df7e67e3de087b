/*
 * Gives test classes helpers that seed employees, users and access grants through the
 * application's own layers, each saving its rows at once. The constructor resets the shared
 * context before every case. Parallel test runs are switched off for the whole assembly, so no two
 * cases touch that shared state at the same time.
 */
using System;
using System.Linq;
using BssCoreV2.Data;
using BssCoreV2.Helper;
using BssCoreV2.Layer;
using BssCoreV2.Model.General;
using HrLibraryV1.Layer;
using HrLibraryV1.Model.Erp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ItServiceV1.Tests
{
    /// <summary>Each case starts from an empty database; rows the HR system and portal own go in through the layers.</summary>
    public abstract class TestBase
    {
        protected TestBase()
        {
            StandInDbContext.Reset();
        }

        protected static void Employee(string nik, string name, string dept = "IT", string site = "JKT", string kodeJb = "STF", DateTime? birth = null)
        {
            var jabatan = new JabatanLayer();
            // Adds the job row only when its code is missing, so several employees with the same
            // kodeJb share one row.
            if (!jabatan.Get().Any(x => x.KodeJB == kodeJb)) jabatan.Insert(new MasterJabatan { KodeJB = kodeJb, Nama = "Jabatan " + kodeJb });
            var emp = new EmployeeLayer();
            emp.Insert(new MasterEmp { NIK = nik, Nama = name, KodeJB = kodeJb, KodeDP = dept, KodeST = site, TglLahir = birth });
            emp.SaveChanges();
        }

        protected static void User(string nik, string password)
        {
            var user = new UserLayer();
            // The stored hash is the SHA-256 text of the plain password with "0x" put in front.
            user.Insert(new GeneralUserModel { Nik = nik, HashPassword = "0x" + TextHelper.ToSHA256(password) });
            user.SaveChanges();
        }

        protected static string Grant(string nik, string accessCode, string site, string dept = "IT")
        {
            var access = new AccessLayer();
            // The generated id is returned, so a test can refer to this grant later.
            var id = TextHelper.GenerateGuid();
            access.Insert(new GeneralAccessModel { IdAcc = id, Nik = nik, AccessCode = accessCode, AccessSite = site, AccessDept = dept, AppName = "Ams", IsActive = true });
            access.SaveChanges();
            return id;
        }
    }
}
