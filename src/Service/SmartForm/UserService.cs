/*
 * Builds a two-level navigation menu from MenuMasterLayer records: top-level entries (no parent)
 * ordered by urutan, each with its direct children. It also fetches the entries that match a given
 * id. Both methods report the outcome through ResultModel status fields. On any exception they
 * return 500 with a general failure message and no value, and the exception detail is dropped.
 */
using BssCoreV2.Extension;
using BssCoreV2.Localization;
using ItLibraryV1.Layer.SmartForm;
using ItServiceV1.ViewModel.SmartForm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ItServiceV1.Service.SmartForm
{
    public class UserService
    {
        private MenuMasterLayer _menuLayer;

        public UserService()
        {
            _menuLayer = new MenuMasterLayer();
        }

        public UserService(MenuMasterLayer menuLayer)
        {
            _menuLayer = menuLayer;
        }

        /// <summary>
        /// Runs one query for the top-level entries, then one more query per entry for its
        /// children, so the query count is one plus the number of parents. Only two levels are
        /// read; children of children are not included.
        /// </summary>
        public ResultModel<List<MenuMasterViewModel>> GetParent(string nik, int? noId, string id)
        {
            ResultModel<List<MenuMasterViewModel>> _result = new ResultModel<List<MenuMasterViewModel>>();
            try
            {
                var _queryParent = _menuLayer.Get()
                                            .Where(x => x.parent == null)
                                            .OrderBy(v => v.urutan)
                                            .AsQueryable();

                var _queryParentViewModel = _queryParent.Select(x => new MenuMasterViewModel
                {
                    id = x.id,
                    urutan = x.urutan,
                    nama = x.nama,
                    url = x.link
                });
                var _parentList = _queryParentViewModel.ToList();
                foreach (var item in _parentList)
                {
                    item.children = new List<MenuMasterViewModel>();
                    // A parent with a null id makes .Value throw, which drops the whole menu into
                    // the catch block as 500. Children are not sorted here.
                    var _queryChild = _menuLayer.Get().Where(j => j.parent == item.id.Value)
                        .AsQueryable();
                    // For children in the form portal domain, the id argument is appended as a
                    // query string; other children keep their link as is. For example, link
                    // "/form/a" with id "X7" becomes "/form/a?id=X7". The parent fields are copied
                    // so the client can see the hierarchy.
                    var _childList = _queryChild.Select(y => new MenuMasterViewModel
                    {
                        id = y.id,
                        parent = y.parent,
                        urutan = y.urutan,
                        nama = y.nama,
                        domain = y.domain,
                        url = y.domain == "https://form.portal.example" ? y.link + "?id=" + id : y.link

                    }).ToList();
                    item.children.AddRange(_childList);

                }
                _result.Value = _parentList;
                _result.StatusCode = 200;
                _result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
            }
            catch (Exception)
            {
                _result.StatusCode = 500;
                _result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL);
            }


            return _result;
        }

        /// <summary>
        /// Returns the entries whose id equals menuId, not their children; the children list is
        /// never filled. An unmatched id gives an empty list with status 200.
        /// </summary>
        public ResultModel<List<MenuMasterViewModel>> GetChild(int? menuId)
        {
            ResultModel<List<MenuMasterViewModel>> _result = new ResultModel<List<MenuMasterViewModel>>();
            try
            {
                var _queryParent = _menuLayer.Get()
                                             .Where(x => x.id == menuId)
                                             .AsQueryable();

                var _queryParentViewModel = _queryParent.Select(x => new MenuMasterViewModel
                {
                    id = x.id,
                    urutan = x.urutan,
                    nama = x.nama,
                    url = x.link
                });

                var _parentList = _queryParentViewModel.ToList();
                _result.Value = _parentList;
                _result.StatusCode = 200;
                _result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
            }
            catch (Exception)
            {
                _result.StatusCode = 500;
                _result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL);
            }


            return _result;
        }


    }
}
