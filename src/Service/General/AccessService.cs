/*
 * Manages employees' application access grants and user account passwords, using data layers for
 * access records, employees, job positions and users. Each public method builds a ResultModel with
 * an HTTP-style status code and a formatted message and returns it rather than throwing. Any
 * exception inside a method is caught and reported as status 500. Reads call a layer's Get and
 * then filter with LINQ. Writes change an entity, pass it to the layer's Insert or Update, and
 * then call SaveChanges. Get adds employee name and job position to each access row, and Delete
 * only deactivates a grant.
 */
using BssCoreV2.Constant;
using BssCoreV2.Extension;
using BssCoreV2.Helper;
using BssCoreV2.Layer;
using BssCoreV2.Localization;
using BssCoreV2.Model.General;
using HrLibraryV1.Layer;
using HrLibraryV1.Model.Erp;
using ItServiceV1.ViewModel.General;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ItServiceV1.Service.General
{
    /// <summary>
    /// All methods on one instance work through the same four layer objects held in these fields.
    /// </summary>
    public class AccessService
    {
        private EmployeeLayer _empLayer;
        private JabatanLayer _jabatanLayer;
        private UserLayer _userLayer;
        private AccessLayer _accessLayer;
        /// <summary>
        /// Creates a fresh set of layers for this instance.
        /// </summary>
        public AccessService()
        {
            _empLayer = new EmployeeLayer();
            _userLayer = new UserLayer();
            _accessLayer = new AccessLayer();
            _jabatanLayer = new JabatanLayer();
        }
        /// <summary>
        /// Takes the layers from the caller instead of creating them; nothing is null-checked here,
        /// so a null layer only fails once a method uses it, and that method's catch turns it into
        /// a 500 result.
        /// </summary>
        public AccessService(EmployeeLayer empLayer, JabatanLayer jabatanLayer, UserLayer userLayer, AccessLayer accessLayer)
        {
            _empLayer = empLayer; _jabatanLayer = jabatanLayer; _userLayer = userLayer; _accessLayer = accessLayer;
        }

        /// <summary>
        /// Lists access grants for one application, scoped by site and department. Each row is
        /// enriched with the employee's name, position code and position name, plus display names
        /// for the access and application codes.
        /// </summary>
        public ResultModel<List<AccessViewModel>> Get(string siteSess, string site, string dept, string app)
        {
            ResultModel<List<AccessViewModel>> _result = new ResultModel<List<AccessViewModel>>();
            try
            {
                // The application filter is an exact match on AppName; inactive grants are not
                // filtered out, so deactivated rows are returned with is_active false.
                var _data = _accessLayer.Get().Where(x => x.AppName == app).AsQueryable();
                // Employees and positions with a null or empty KodeJB are excluded up front. An
                // access row whose employee has no position code therefore gets a blank name as
                // well as a blank position.
                var _empQuery = _empLayer.Get().Where(x => (x.KodeJB != null && x.KodeJB != "")).AsQueryable();
                var _jabatanQuery = _jabatanLayer.Get().Where(x => (x.KodeJB != null && x.KodeJB != "")).AsQueryable();

                // A session site other than "JKT" always restricts results to the session's own
                // site and ignores the site argument. A "JKT" session may choose a site or pass ""
                // to see every site.
                if (siteSess != "JKT")
                {
                    _data = _data.Where(x => x.AccessSite == siteSess).AsQueryable();
                }
                else
                {
                    if (site != "")
                    {
                        _data = _data.Where(x => x.AccessSite == site).AsQueryable();
                    }
                }
                // A null or empty dept means no department filter.
                if (dept != null && dept != "") _data = _data.Where(x => x.AccessDept == dept).AsQueryable();
                // Count runs the filtered query; zero matches yields 404 instead of an empty list.
                if (_data.Count() > 0)
                {
                    var _access = _data.Select(x => new AccessViewModel
                    {
                        id = x.IdAcc,
                        nik = x.Nik,
                        acc_code = x.AccessCode,
                        acc_dept = x.AccessDept,
                        acc_site = x.AccessSite,
                        app_code = x.AppName,
                        is_active = x.IsActive,
                        created_at = x.CreatedAt,
                        created_by = x.CreatedBy
                    }).ToList();
                    foreach (var item in _access)
                    {
                        // Looked up once per access row; if several employees share a NIK, the
                        // first match wins.
                        var _dataEmp = _empQuery.Where(x => x.NIK == item.nik).FirstOrDefault();
                        var _dataJabatan = _dataEmp == null ? null : _jabatanQuery.Where(j => j.KodeJB == _dataEmp.KodeJB).FirstOrDefault();
                        item.nama = _dataEmp?.Nama == null ? "" : _dataEmp.Nama;
                        item.kode_jb = _dataEmp?.KodeJB == null ? "" : _dataEmp.KodeJB;
                        // Left blank when the employee is missing, the position is missing, or the
                        // position name is empty.
                        item.jabatan = _dataJabatan == null || _dataJabatan.Nama == "" ? "" : _dataJabatan.Nama;

                        // Display names come from constant lookup tables keyed by the stored
                        // codes. If a lookup throws, the catch discards the whole list and the
                        // method returns 500.
                        item.acc_name = ITConstant.AccessItCode.DcItAccess[item.acc_code];
                        item.app_name = ITConstant.AppItCode.DcApp[item.app_code];
                    }
                    _result.Value = _access;
                    _result.StatusCode = 200;
                    _result.StatusMessage = String.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    _result.StatusCode = 404;
                    _result.StatusMessage = String.Format(AppMessage.CORE_GET_PARAMETER_FAIL, dept, "Data Kosong");
                }
            }
            catch (Exception ex)
            {
                // Uses the exception two levels down when one exists, otherwise the top message.
                // For example, with only one inner exception the outer message is reported.
                var message = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                _result.StatusCode = 500;
                // The 500 message carries site, while the 404 message above carries dept.
                _result.StatusMessage = String.Format(AppMessage.CORE_GET_PARAMETER_FAIL, site, message);
            }
            return _result;
        }
        
        /// <summary>
        /// Adds a new active access grant after a duplicate check and required-field checks.
        /// </summary>
        public ResultModel<AccessViewModel> Insert(AccessViewModel model)
        {
            ResultModel<AccessViewModel> _result = new ResultModel<AccessViewModel>();
            try
            {
                // A duplicate means the same nik, acc_code and app_code regardless of IsActive. A
                // grant deactivated by Delete therefore still blocks re-inserting it, and the
                // result is 302.
                var _checkAccess = _accessLayer.Get().Where(x => x.Nik == model.nik && x.AccessCode == model.acc_code && x.AppName == model.app_code).FirstOrDefault();
                if (_checkAccess != null)
                {
                    _result.StatusCode = 302;
                    _result.StatusMessage = String.Format(AppMessage.CORE_GET_PARAMETER_FAIL, model.nik, "Nik ini sudah terdaftar dengan akses" + model.acc_name);
                }
                else
                {
                    // Required fields are checked in this order and only the first missing one is
                    // reported. For example, an empty nik and an empty acc_code give only the
                    // "Nik" message.
                    if (model.nik == null || model.nik == "")
                    {
                        _result.StatusCode = 404;
                        _result.StatusMessage = String.Format(AppMessage.CORE_EMPTY_INPUT, "Nik");
                    }
                    else if (model.acc_code == null || model.acc_code == "")
                    {
                        _result.StatusCode = 404;
                        _result.StatusMessage = String.Format(AppMessage.CORE_EMPTY_INPUT, "Akses");
                    }
                    else if (model.app_code == null || model.app_code == "")
                    {
                        _result.StatusCode = 404;
                        _result.StatusMessage = String.Format(AppMessage.CORE_EMPTY_INPUT, "Aplikasi");
                    }
                    else
                    {
                        // The id comes from TextHelper.GenerateGuid and CreatedAt uses local
                        // server time. Dept and site are copied as given and are not required.
                        GeneralAccessModel data = new GeneralAccessModel
                        {
                            IdAcc = TextHelper.GenerateGuid(),
                            Nik = model.nik,
                            AccessDept = model.acc_dept,
                            AccessSite = model.acc_site,
                            AccessCode = model.acc_code,
                            AppName = model.app_code,
                            IsActive = true,
                            CreatedAt = DateTime.Now,
                            CreatedBy = model.created_by,
                        };
                        // The layer's Insert only stages the row; SaveChanges is what persists it.
                        _accessLayer.Insert(data);
                        _accessLayer.SaveChanges();

                        _result.StatusCode = 200;
                        _result.StatusMessage = String.Format(AppMessage.CORE_SAVE_SUCCESS);
                    }
                }
            }
            catch (Exception ex)
            {
                var message = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                _result.StatusCode = 500;
                _result.StatusMessage = String.Format(AppMessage.CORE_SAVE_FAIL, message);
            }
            return _result;
        }

        /// <summary>
        /// Changes an existing grant found by id.
        /// </summary>
        public ResultModel<AccessViewModel> Update(AccessViewModel model)
        {
            ResultModel<AccessViewModel> _result = new ResultModel<AccessViewModel>();
            try
            {
                // The lookup uses only the id; nik in the request is used for validation and the
                // error message but is not matched against the stored row.
                var _checkAccess = _accessLayer.Get().Where(x => x.IdAcc == model.id).FirstOrDefault();
                if (_checkAccess == null)
                {
                    _result.StatusCode = 302;
                    _result.StatusMessage = String.Format(AppMessage.CORE_GET_PARAMETER_FAIL, model.nik, "Nik ini belum terdaftar");
                }
                else
                {
                    // Same required-field order as Insert, although only two fields are written
                    // below.
                    if (model.nik == null || model.nik == "")
                    {
                        _result.StatusCode = 404;
                        _result.StatusMessage = String.Format(AppMessage.CORE_EMPTY_INPUT, "Nik");
                    }
                    else if (model.acc_code == null || model.acc_code == "")
                    {
                        _result.StatusCode = 404;
                        _result.StatusMessage = String.Format(AppMessage.CORE_EMPTY_INPUT, "Akses");
                    }
                    else if (model.app_code == null || model.app_code == "")
                    {
                        _result.StatusCode = 404;
                        _result.StatusMessage = String.Format(AppMessage.CORE_EMPTY_INPUT, "Aplikasi");
                    }
                    else
                    {
                        // Only AccessCode and IsActive are overwritten; nik, dept, site and
                        // application keep their stored values. Sending is_active false has the
                        // same effect as Delete.
                        GeneralAccessModel data = _checkAccess;
                        data.AccessCode = model.acc_code;
                        data.IsActive = model.is_active;

                        _accessLayer.Update(data);
                        _accessLayer.SaveChanges();

                        _result.StatusCode = 200;
                        _result.StatusMessage = String.Format(AppMessage.CORE_UPDATE_SUCCESS);
                    }
                }
            }
            catch (Exception ex)
            {
                var message = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                _result.StatusCode = 500;
                _result.StatusMessage = String.Format(AppMessage.CORE_UPDATE_FAIL, message);
            }
            return _result;
        }
        
        /// <summary>
        /// Sets a user's password hash to one derived from the employee's birth date.
        /// </summary>
        public ResultModel<AccessViewModel> ResetPassword(AccessViewModel model)
        {
            ResultModel<AccessViewModel> _result = new ResultModel<AccessViewModel>();
            try
            {
                var _checkNik = _userLayer.Get().Where(x => x.Nik == model.nik).FirstOrDefault();
                // The user account and the employee record are both matched on the same NIK value.
                var _emp = _empLayer.Get().Where(x => x.NIK == model.nik).FirstOrDefault();
                if (_checkNik == null)
                {
                    _result.StatusCode = 302;
                    _result.StatusMessage = String.Format(AppMessage.CORE_GET_PARAMETER_FAIL, model.nik, "Nik ini belum terdaftar");
                }
                else if (_emp?.TglLahir == null)
                {
                    // Covers both a missing employee record and a missing birth date, since
                    // _emp?.TglLahir is null in either case.
                    _result.StatusCode = 404;
                    _result.StatusMessage = String.Format(AppMessage.CORE_GET_PARAMETER_FAIL, model.nik, "Tanggal lahir belum terdaftar");
                }
                else
                {
                    GeneralUserModel _update = _checkNik;
                    // Day and month are zero-padded to two digits and followed by the year, giving
                    // ddMMyyyy. For example, 5 March 1990 becomes "05" + "03" + "1990" =
                    // "05031990".
                    string tgl = _emp.TglLahir.Value.Day > 9 ? _emp.TglLahir.Value.Day.ToString() : "0" + _emp.TglLahir.Value.Day.ToString();
                    string bln = _emp.TglLahir.Value.Month > 9 ? _emp.TglLahir.Value.Month.ToString() : "0" + _emp.TglLahir.Value.Month.ToString();
                    int thn = _emp.TglLahir.Value.Year;
                    // The stored value is "0x" followed by the SHA-256 text from
                    // TextHelper.ToSHA256.
                    _update.HashPassword = "0x" + TextHelper.ToSHA256(tgl + bln + thn.ToString());
                    _userLayer.Update(_update);
                    _accessLayer.SaveChanges();

                    _result.StatusCode = 200;
                    _result.StatusMessage = String.Format(AppMessage.CORE_RESET_PASS);
                }
            }
            catch (Exception ex)
            {
                var message = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                _result.StatusCode = 500;
                _result.StatusMessage = String.Format(AppMessage.CORE_UPDATE_FAIL, message);
            }
            return _result;
        }

        /// <summary>
        /// Replaces the password hash of the user whose Nik equals model.username.
        /// </summary>
        public ResultModel<AccessViewModel> ChangePassword(LoginViewModel model)
        {
            ResultModel<AccessViewModel> _result = new ResultModel<AccessViewModel>();
            try
            {
                var _checkNik = _userLayer.Get().Where(x => x.Nik == model.username).FirstOrDefault();
                if (_checkNik == null)
                {
                    _result.StatusCode = 302;
                    _result.StatusMessage = String.Format(AppMessage.CORE_GET_PARAMETER_FAIL, model.username, "Nik ini belum terdaftar");
                }
                else
                {
                    GeneralUserModel _update = _checkNik;
                    // The hash text is upper-cased and then prefixed, giving a value of the form
                    // "0xAB12…".
                    _update.HashPassword = "0x" + TextHelper.ToSHA256(model.password).ToUpper();
                    // UpdateAt is refreshed here but not in ResetPassword.
                    _update.UpdateAt = DateTime.Now;
                    _userLayer.Update(_update);
                    _userLayer.SaveChanges();

                    _result.StatusCode = 200;
                    _result.StatusMessage = String.Format(AppMessage.CORE_CHANGE_PASS_SUCCESS);
                }
            }
            catch (Exception ex)
            {
                var message = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                _result.StatusCode = 500;
                _result.StatusMessage = String.Format(AppMessage.CORE_CHANGE_PASS_FAIL, message);
            }
            return _result;
        }

        /// <summary>
        /// Deactivates a grant found by id instead of removing it.
        /// </summary>
        public ResultModel<AccessViewModel> Delete(AccessViewModel model)
        {
            ResultModel<AccessViewModel> _result = new ResultModel<AccessViewModel>();
            try
            {
                GeneralAccessModel _invalidate = _accessLayer.Get().Where(x => x.IdAcc == model.id).FirstOrDefault();
                if (_invalidate == null)
                {
                    _result.StatusCode = 404;
                    _result.StatusMessage = String.Format(AppMessage.CORE_DELETE_FAIL, "Data tidak ditemukan", model.id);
                }
                else
                {
                    GeneralAccessModel data = _invalidate;
                    // The row remains stored, so Get still lists it and Insert's duplicate check
                    // still finds it. Update with is_active true can reactivate it.
                    data.IsActive = false;
                    _accessLayer.Update(data);
                    _accessLayer.SaveChanges();

                    _result.StatusCode = 200;
                    _result.StatusMessage = String.Format(AppMessage.CORE_DELETE_SUCCESS);
                }
            }
            catch (Exception ex)
            {
                var message = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                _result.StatusCode = 500;
                _result.StatusMessage = String.Format(AppMessage.CORE_SAVE_FAIL, message);
            }
            return _result;
        }
    }
}
