/*
 * Serves three reference lists, namely giving categories, their sub-categories and their
 * activities, each read through its own data layer and projected into view models inside a
 * ResultModel. Sub-categories and activities carry a giving_category value, so a caller can load
 * categories with Get and then fetch the related rows with GetSubById or GetActivityById. Every
 * method follows the same pattern: read, check for rows, project and materialise. Both an empty
 * set and any exception become status 400 with a formatted failure message, and Value is set only
 * on success.
 */
using ItLibraryV1.Layer.SmartForm;
using ItLibraryV1.Model.SmartForm;
using ItServiceV1.ViewModel.SmartForm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using BssCoreV2.Extension;
using BssCoreV2.Localization;

namespace ItServiceV1.Service.SmartForm
{
    public class Ref007SmapService
	{
        /// <summary>
        /// Each layer serves its own methods only: _refLayer is used by Get, _subRefLayer by GetSub
        /// and GetSubById, and _activityLayer by GetActivity and GetActivityById.
        /// </summary>
        private FormRef007SmapLayer _refLayer;
        private FormRefSub007SmapLayer _subRefLayer;
        private FormRefActivity007SmapLayer _activityLayer;

        /// <summary>
        /// Creates all three layers itself, so a service built this way needs no outside setup.
        /// </summary>
        public Ref007SmapService()
		{
            _refLayer = new FormRef007SmapLayer();
            _subRefLayer = new FormRefSub007SmapLayer();
            _activityLayer = new FormRefActivity007SmapLayer();
        }

        /// <summary>
        /// Stores the given layers as they are; a null layer is not rejected here, and the first
        /// method that uses it throws inside its try block and returns a 400 result.
        /// </summary>
        public Ref007SmapService(FormRef007SmapLayer refLayer,
            FormRefSub007SmapLayer subRefLayer,
            FormRefActivity007SmapLayer activityLayer)
		{
            _refLayer = refLayer;
            _subRefLayer = subRefLayer;
            _activityLayer = activityLayer;
        }

        /// <summary>
        /// Returns every giving category with its description; Value stays unset when the list is
        /// empty or the read fails, so callers should check StatusCode before using it.
        /// </summary>
        public ResultModel<List<FormRef007SmapViewModel>> Get()
		{
            var result = new ResultModel<List<FormRef007SmapViewModel>>();

            try
			{
                var refqry = _refLayer.Get().AsQueryable();
                // An empty source is reported as a failure with the text Data Kosong rather than
                // as a successful empty list.
                if (refqry.Count() > 0)
				{
                    var refvalue = refqry.Select(x => new FormRef007SmapViewModel
                    {
                        giving_category = x.GivingCategory,
                        giving_category_desc = x.GivingCategoryDesc
                    });

                    // ToList forces the projection to run here, inside the try block, so errors
                    // raised while reading rows are caught and reported instead of surfacing later
                    // in the caller.
                    var refResult = refvalue.ToList();

                    result.Value = refResult;
                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
				else
				{
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data Kosong");
                }
			}
            catch (Exception ex)
			{
                // Takes the full text of the exception two levels down when present, otherwise the
                // outer message; every catch block in this class uses the same rule and the same
                // 400 code.
                var errMessage = ex.InnerException?.InnerException?.ToString() ?? ex.Message.ToString();
                result.StatusCode = 400;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, errMessage);
            }

            return result;
        }

        /// <summary>
        /// Returns all sub-categories across every giving category, exposing SubGivingCategory as
        /// sub_category_id and SubGivingCategoryDesc as sub_category_desc.
        /// </summary>
        public ResultModel<List<FormRefSub007SmapViewModel>> GetSub()
		{
            var result = new ResultModel<List<FormRefSub007SmapViewModel>>();

            try
            {
                var subRefqry = _subRefLayer.Get().AsQueryable();
                if (subRefqry.Count() > 0)
                {
                    var subRefvalue = subRefqry.Select(x => new FormRefSub007SmapViewModel
                    {
                        giving_category = x.GivingCategory,
                        sub_category_id = x.SubGivingCategory,
                        sub_category_desc = x.SubGivingCategoryDesc
                    });

                    var subRefResult = subRefvalue.ToList();

                    result.Value = subRefResult;
                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data Kosong");
                }
            }
            catch (Exception ex)
            {
                var errMessage = ex.InnerException?.InnerException?.ToString() ?? ex.Message.ToString();
                result.StatusCode = 400;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, errMessage);
            }

            return result;
        }

        /// <summary>
        /// Returns all activities across every giving category, each tagged with the category it
        /// belongs to.
        /// </summary>
        public ResultModel<List<FormRefActivity007SmapViewModel>> GetActivity()
        {
            var result = new ResultModel<List<FormRefActivity007SmapViewModel>>();

            try
            {
                var activityqry = _activityLayer.Get().AsQueryable();
                if (activityqry.Count() > 0)
                {
                    var activityResult = activityqry.Select(x => new FormRefActivity007SmapViewModel
                    {
                        giving_category = x.GivingCategory,
                        activity_id = x.ActivityId,
                        activity_desc = x.ActivityDesc,
                    });

                    var refResult = activityResult.ToList();

                    result.Value = refResult;
                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data Kosong");
                }
            }
            catch (Exception ex)
            {
                var errMessage = ex.InnerException?.InnerException?.ToString() ?? ex.Message.ToString();
                result.StatusCode = 400;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, errMessage);
            }

            return result;
        }

        /// <summary>
        /// Returns only the sub-categories whose GivingCategory equals id; an id that matches no
        /// row yields status 400 with Data Kosong, the same result as an empty table.
        /// </summary>
        public ResultModel<List<FormRefSub007SmapViewModel>> GetSubById(string id)
		{
            var result = new ResultModel<List<FormRefSub007SmapViewModel>>();

            try
            {
                // The filter is applied before the row check, so Count reflects only the rows for
                // this category.
                var subRefqry = _subRefLayer.Get().Where(x => x.GivingCategory == id).AsQueryable();
                if (subRefqry.Count() > 0)
                {
                    var subRefvalue = subRefqry.Select(x => new FormRefSub007SmapViewModel
                    {
                        giving_category = x.GivingCategory,
                        sub_category_id = x.SubGivingCategory,
                        sub_category_desc = x.SubGivingCategoryDesc
                    });

                    var refResult = subRefvalue.ToList();

                    result.Value = refResult;
                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data Kosong");
                }
            }
            catch (Exception ex)
            {
                var errMessage = ex.InnerException?.InnerException?.ToString() ?? ex.Message.ToString();
                result.StatusCode = 400;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, errMessage);
            }

            return result;
        }

        /// <summary>
        /// Same lookup as GetSubById but over activities: rows are kept only when GivingCategory
        /// equals id, and no match gives status 400.
        /// </summary>
        public ResultModel<List<FormRefActivity007SmapViewModel>> GetActivityById(string id)
		{
            var result = new ResultModel<List<FormRefActivity007SmapViewModel>>();

            try
            {
                var activityqry = _activityLayer.Get().Where(x => x.GivingCategory == id).AsQueryable();
                if (activityqry.Count() > 0)
                {
                    var activityResult = activityqry.Select(x => new FormRefActivity007SmapViewModel
                    {
                        giving_category = x.GivingCategory,
                        activity_id = x.ActivityId,
                        activity_desc = x.ActivityDesc,
                    });

                    // Materialised inside the try block so that read errors are caught and
                    // reported as status 400.
                    var refResult = activityResult.ToList();

                    result.Value = refResult;
                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data Kosong");
                }
            }
            catch (Exception ex)
            {
                var errMessage = ex.InnerException?.InnerException?.ToString() ?? ex.Message.ToString();
                result.StatusCode = 400;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, errMessage);
            }

            return result;
        }
    }
}
