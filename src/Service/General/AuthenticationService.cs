/*
 * Checks a login against the stored SHA-256 password hash from the user layer. On success it
 * builds a profile from the employee and position records. It also lists a person's access codes
 * and sites from the access layer. Each public method does its work inside a try block and reports
 * the outcome through ResultModel's StatusCode and StatusMessage instead of throwing, so callers
 * must check StatusCode. The four layers are created together by the default constructor or passed
 * in through the other one, and all methods share them; no other state is kept between calls.
 */
using BssCoreV2.Constant;
using BssCoreV2.Extension;
using BssCoreV2.Helper;
using BssCoreV2.Layer;
using BssCoreV2.Localization;
using HrLibraryV1.Layer;
using HrLibraryV1.Model.Erp;
using ItServiceV1.ViewModel.General;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ItServiceV1.Service.General
{
    public class AuthenticationService
    {
        private UserLayer _accLayer;
        private EmployeeLayer _empLayer;
        private JabatanLayer _jabLayer;
        private AccessLayer _accessLayer;
        public AuthenticationService()
        {
            _accLayer = new UserLayer();
            _empLayer = new EmployeeLayer();
            _jabLayer = new JabatanLayer();
            _accessLayer = new AccessLayer();
        }

        /// <summary>
        /// Takes the layers from the caller. None are checked for null; a null layer fails on first
        /// use inside a method's try block and comes back as status 500.
        /// </summary>
        public AuthenticationService(UserLayer accLayer, EmployeeLayer empLayer, JabatanLayer jabLayer, AccessLayer accessLayer)
        {
            _accLayer = accLayer;
            _empLayer = empLayer;
            _jabLayer = jabLayer;
            _accessLayer = accessLayer;
        }

        /// <summary>
        /// Outcomes: 401 when the username or password is empty or null, 404 when no user has a Nik
        /// equal to the username, 401 when the hash differs, 200 with a profile, and 500 on any
        /// exception. The returned profile never carries the password.
        /// </summary>
        public ResultModel<LoginViewModel> Login(LoginViewModel model)
        {
            ResultModel<LoginViewModel> _result = new ResultModel<LoginViewModel>();
            try
            {
                // The username is checked first, so a request missing both values reports only
                // "Username".
                if (model.username == "" || model.username == null)
                {
                    _result.StatusCode = 401;
                    _result.StatusMessage = string.Format(AppMessage.CORE_LOGIN_EMPTY, "Username");
                }
                else if (model.password == "" || model.password == null)
                {
                    _result.StatusCode = 401;
                    _result.StatusMessage = string.Format(AppMessage.CORE_LOGIN_EMPTY, "Password");
                }
                else
                {
                    // If several users share the same Nik, FirstOrDefault takes whichever the
                    // layer returns first.
                    var _query = _accLayer.Get()
                                        .Where(x => x.Nik == model.username)
                                        .FirstOrDefault();

                    if (_query == null)
                    {
                        _result.StatusCode = 404;
                        _result.StatusMessage = string.Format(AppMessage.CORE_LOGIN_NOTFOUND, model.username);
                    }
                    else
                    {
                        var _hashPass = TextHelper.ToSHA256(model.password);
                        // The computed hash is uppercased, but the stored hash only has "0x"
                        // removed. A match therefore needs the stored hex to be uppercase already.
                        // For example, a stored "0xAB12…" becomes "AB12…" and is compared with the
                        // uppercased digest.
                        if (_hashPass.ToUpper() != _query.HashPassword.Replace("0x", ""))
                        {
                            _result.StatusCode = 401;
                            _result.StatusMessage = string.Format(AppMessage.CORE_LOGIN_INVALIDPASS);
                        }
                        else
                        {
                            // The employee is looked up with the same username used as NIK. If no
                            // employee is found, login still succeeds, but name, jab, dept and
                            // site are null.
                            var _queryEmp = _empLayer.Get()
                                        .Where(x => x.NIK == model.username)
                                        .FirstOrDefault();

                            // The position query is only evaluated inside the jab initializer, and
                            // only when an employee was found. It is filtered by that employee's
                            // KodeJB and takes the first position name.
                            IQueryable<MasterJabatan> _queryJab = _jabLayer.Get()
                                        .AsQueryable();

                            var _returnView = new LoginViewModel
                            {
                                username = model.username,
                                name = _queryEmp?.Nama,
                                jab = _queryEmp == null ? null : _queryJab.Where(x => x.KodeJB == _queryEmp.KodeJB)
                                              .Select(x => x.Nama).FirstOrDefault(),
                                dept = _queryEmp?.KodeDP,
                                site = _queryEmp?.KodeST
                            };

                            _result.Value = _returnView;
                            _result.StatusCode = 200;
                            _result.StatusMessage = string.Format(AppMessage.CORE_LOGIN_SUCCESS);
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                // Uses the exception two levels down when there is one, via its ToString, which
                // includes the type and stack trace. Otherwise it uses the top-level Message. With
                // only one inner level, the inner exception's text is not shown.
                var ErrorMessage = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                _result.StatusCode = 500;
                _result.StatusMessage = string.Format(AppMessage.CORE_LOGIN_FAIL, ErrorMessage);
            }
            return _result;
        }


        /// <summary>
        /// Returns the distinct access codes for the nik on the given site, filtered to AppName
        /// "Ams". Each code's role_name is filled in from ITConstant.AccessItCode.DcItAccess.
        /// </summary>
        public ResultModel<List<RoleViewModel>> GetRoleByNik(string nik, string site)
        {
            ResultModel<List<RoleViewModel>> _result = new ResultModel<List<RoleViewModel>>();
            try
            {
                IQueryable<BssCoreV2.Model.General.GeneralAccessModel> _query = _accessLayer.Get()
                                        .Where(x => x.Nik == nik && x.AppName == "Ams" && x.AccessSite == site)
                                        .AsQueryable();

                IQueryable<RoleViewModel> _queryModel = _query.Select(x => new RoleViewModel
                {
                    role_id = x.AccessCode
                });

                var _returnView = _queryModel.Distinct().ToList();
                if (_returnView.Count > 0)
                {
                    foreach (var item in _returnView)
                    {
                        // The display name is read from DcItAccess by the access code. If that
                        // lookup throws, the whole call drops to the catch block and returns 500
                        // with no list.
                        item.role_name = ITConstant.AccessItCode.DcItAccess[item.role_id];
                    }
                    _result.Value = _returnView;
                    _result.StatusCode = 200;
                    _result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    // An empty mapping is reported with status 500 and a fixed message plus the
                    // nik, the same code as an exception.
                    _result.StatusCode = 500;
                    _result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Belum ada mapping role untuk username ini", nik);
                }
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                _result.StatusCode = 500;
                _result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, ErrorMessage, nik);
            }
            return _result;
        }

        /// <summary>
        /// Same pattern as GetRoleByNik, but the app name comes from the caller and the site is not
        /// filtered. Only the site field of each RoleViewModel is set; the role fields are left
        /// empty.
        /// </summary>
        public ResultModel<List<RoleViewModel>> GetSiteByNik(string nik, string app)
        {
            ResultModel<List<RoleViewModel>> _result = new ResultModel<List<RoleViewModel>>();
            try
            {
                IQueryable<BssCoreV2.Model.General.GeneralAccessModel> _query = _accessLayer.Get()
                                                            .Where(x => x.Nik == nik && x.AppName == app)
                                                            .AsQueryable();

                IQueryable<RoleViewModel> _queryModel = _query.Select(x => new RoleViewModel
                {
                    site = x.AccessSite
                });

                var _returnView = _queryModel.Distinct().ToList();
                if (_returnView.Count > 0)
                {
                    _result.Value = _returnView;
                    _result.StatusCode = 200;
                    _result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    _result.StatusCode = 500;
                    _result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Belum ada mapping site untuk username ini", nik);
                }
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                _result.StatusCode = 500;
                _result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, ErrorMessage, nik);
            }
            return _result;
        }
    }
}
