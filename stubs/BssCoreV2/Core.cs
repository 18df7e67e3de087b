// Stand-in for BssCoreV2, the maker's core library: ResultModel, the messages, the constants, the
// text helper, and the user and access tables, written from what ItServiceV1 calls.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BssCoreV2.Data;
using BssCoreV2.Model.General;

namespace BssCoreV2.Extension
{
    public class ResultModel<T>
    {
        public int StatusCode { get; set; }
        public string StatusMessage { get; set; }
        public T Value { get; set; }
    }
}

namespace BssCoreV2.Localization
{
    public static class AppMessage
    {
        public const string CORE_GET_SUCCESS = "Data berhasil diambil";
        public const string CORE_GET_FAIL = "Data gagal diambil: {0}";
        public const string CORE_GET_PARAMETER_SUCCESS = "Data {0} berhasil diambil";
        public const string CORE_GET_PARAMETER_FAIL = "Data {0} gagal diambil: {1}";
        public const string CORE_SAVE_SUCCESS = "Data berhasil disimpan";
        public const string CORE_SAVE_FAIL = "Data gagal disimpan: {0}";
        public const string CORE_UPDATE_SUCCESS = "Data berhasil diperbarui";
        public const string CORE_UPDATE_FAIL = "Data gagal diperbarui: {0}";
        public const string CORE_DELETE_SUCCESS = "Data berhasil dihapus";
        public const string CORE_DELETE_FAIL = "Data {1} gagal dihapus: {0}";
        public const string CORE_EMPTY_INPUT = "{0} tidak boleh kosong";
        public const string CORE_INPUT_EXISTING = "{0} sudah ada";
        public const string CORE_LOGIN_EMPTY = "{0} tidak boleh kosong";
        public const string CORE_LOGIN_NOTFOUND = "User {0} tidak ditemukan";
        public const string CORE_LOGIN_INVALIDPASS = "Password salah";
        public const string CORE_LOGIN_SUCCESS = "Login berhasil";
        public const string CORE_LOGIN_FAIL = "Login gagal: {0}";
        public const string CORE_RESET_PASS = "Password berhasil direset";
        public const string CORE_CHANGE_PASS_SUCCESS = "Password berhasil diubah";
        public const string CORE_CHANGE_PASS_FAIL = "Password gagal diubah: {0}";
    }
}

namespace BssCoreV2.Constant
{
    public static class ITConstant
    {
        public static class AccessItCode
        {
            public static readonly Dictionary<string, string> DcItAccess = new Dictionary<string, string>
            {
                { "SIH", "Staff IT HO" }, { "SIS", "Staff IT Site" }, { "SHR", "Staff HR" }, { "SCC", "Staff Cost Control" },
                { "SHO", "Staff HO" }, { "SSS", "Staff Site" }, { "KHO", "Kabag HO" }, { "KST", "Kasi Site" },
                { "KSO", "Kasi Operasional" }, { "KSS", "Kasi Support" }, { "PMS", "Project Manager Site" }, { "CC", "Cost Control" },
                { "ITD", "IT Development" }, { "ITO", "IT Operation" }, { "THT", "Think Tank" }, { "DIR", "Direktur" }
            };
        }

        public static class AppItCode
        {
            public static readonly Dictionary<string, string> DcApp = new Dictionary<string, string>
            {
                { "Ams", "Asset Management System" }
            };
        }

        public static class AssetStatusCode
        {
            public static readonly Dictionary<string, string> DcItStatus = new Dictionary<string, string>
            {
                { "1U", "Digunakan" }, { "2F", "Tersedia" }, { "3R", "Rusak" }, { "4S", "Scrap" }
            };
        }

        public static class AssetCategoryCode
        {
            public static readonly Dictionary<string, string> DcItCategory = new Dictionary<string, string>
            {
                { "IT", "Aset IT" }
            };
        }
    }

    public static class AppConstant
    {
        public static class MonthCode
        {
            private static readonly string[] _names =
            {
                "Januari", "Februari", "Maret", "April", "Mei", "Juni",
                "Juli", "Agustus", "September", "Oktober", "November", "Desember"
            };

            public static readonly Dictionary<string, string> DcMonth =
                Enumerable.Range(1, 12).ToDictionary(m => m.ToString(), m => _names[m - 1]);

            public static readonly Dictionary<string, string> DcMonthNumber =
                Enumerable.Range(1, 12).ToDictionary(m => m.ToString(), m => m.ToString("00"));
        }
    }
}

namespace BssCoreV2.Helper
{
    public static class TextHelper
    {
        /// <summary>Upper-case hex of the SHA-256 of the UTF-8 text.</summary>
        public static string ToSHA256(string text)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
        }

        public static string GenerateGuid()
        {
            return Guid.NewGuid().ToString();
        }
    }
}

namespace BssCoreV2.Model.General
{
    public class GeneralUserModel
    {
        [Key]
        public string Nik { get; set; }
        public string HashPassword { get; set; }
        public DateTime? UpdateAt { get; set; }
    }

    public class GeneralAccessModel
    {
        [Key]
        public string IdAcc { get; set; }
        public string Nik { get; set; }
        public string AccessCode { get; set; }
        public string AccessDept { get; set; }
        public string AccessSite { get; set; }
        public string AppName { get; set; }
        public bool? IsActive { get; set; }
        public DateTime? CreatedAt { get; set; }
        public string CreatedBy { get; set; }
    }
}

namespace BssCoreV2.Layer
{
    public class UserLayer : StandInLayer<GeneralUserModel> { }

    public class AccessLayer : StandInLayer<GeneralAccessModel> { }
}
