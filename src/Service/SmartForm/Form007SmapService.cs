/*
 * Reads, creates and approves giving request forms through six data layers held in fields. Get
 * loads every form and maps it to a view model. It then fills in the requester's name and
 * department from employee and department data, the category, sub-category and activity
 * descriptions from reference data, and a text approval flag. Insert checks the required fields,
 * builds a record whose FormNo comes from GenerateReqNumber, and saves it; Approve records a
 * decision on an existing form. Get, Insert and Approve each catch any exception and return a
 * ResultModel with status 200 or 400 and a message instead of throwing.
 */
using BssCoreV2.Extension;
using BssCoreV2.Helper;
using BssCoreV2.Localization;
using ItLibraryV1.Layer.SmartForm;
using ItLibraryV1.Model.SmartForm;
using ItServiceV1.ViewModel.SmartForm;
using System;
using System.Collections.Generic;
using System.Linq;
using HrLibraryV1.Model.Erp;
using HrLibraryV1.Layer;

namespace ItServiceV1.Service.SmartForm
{
    public class Form007SmapService
    {
        /// <summary>
        /// The employee and department layers are read only by Get, to turn a requester NIK into a
        /// person's name and a department name.
        /// </summary>
        EmployeeLayer _empLayer;
        DeptLayer _deptLayer;
        /// <summary>
        /// This is the main store of form records: Get, Insert, Approve and GenerateReqNumber all
        /// read it, and Insert and Approve write through it followed by SaveChanges.
        /// </summary>
        Form007SmapLayer _007SmapLayer;
        /// <summary>
        /// These reference layers cover category, sub-category and activity codes and are used only
        /// by Get to resolve descriptions.
        /// </summary>
        FormRef007SmapLayer _refLayer;
        FormRefSub007SmapLayer _subRefLayer;
        FormRefActivity007SmapLayer _activityLayer;

        /// <summary>
        /// Creates a new instance of each of the six layers; the other constructor takes them from
        /// the caller instead and does no null checks.
        /// </summary>
        public Form007SmapService()
        {
            this._empLayer = new EmployeeLayer();
            this._deptLayer = new DeptLayer();
            this._007SmapLayer = new Form007SmapLayer();
            this._refLayer = new FormRef007SmapLayer();
            this._subRefLayer = new FormRefSub007SmapLayer();
            this._activityLayer = new FormRefActivity007SmapLayer();
        }

        public Form007SmapService(EmployeeLayer empLayer, DeptLayer deptLayer, Form007SmapLayer _007SmapLayer, FormRef007SmapLayer refLayer, FormRefSub007SmapLayer subRefLayer, FormRefActivity007SmapLayer activityLayer)
        {
            this._empLayer = empLayer;
            this._deptLayer = deptLayer;
            this._007SmapLayer = _007SmapLayer;
            this._refLayer = refLayer;
            this._subRefLayer = subRefLayer;
            this._activityLayer = activityLayer;
        }
        public ResultModel<List<Form007SmapViewModel>> Get()
        {
            var rm = new ResultModel<List<Form007SmapViewModel>>();
            try
            {
                // All four sources are fetched before any mapping starts; the Where/FirstOrDefault
                // lookups in the loop below run against these results.
                var get = _007SmapLayer.Get().AsQueryable();
                var getEmp = _empLayer.Get().AsQueryable();
                var getDept = _deptLayer.Get().AsQueryable();
                var getActivity = _activityLayer.Get().AsQueryable();

                if (get.Count() > 0)
                {
                    var dataform = get.Select(x => new Form007SmapViewModel()
                    {
                        id_smap_giving = x.IdSmapGivingForm,
                        form_no = x.FormNo,

                        nik_req = x.NikRequester,
                        position_req = x.PositionRequester,
                        email_req = x.EmailRequester,
                        phone_req = x.PhoneRequester,
                        site_req = x.SiteRequester,
                        attachment = x.RequestAttachment,

                        giving_category = x.GivingCategory,
                        sub_giving_category = x.SubGivingCategory,
                        giving_activity = x.GivingActivity,
                        giving_date = x.GivingDate,
                        giving_place = x.GivingPlace,
                        giving_price = x.GivingPrice,
                        giving_to = x.GivingTo,
                        giving_position = x.GivingPosition,
                        giving_organization = x.GivingOrganization,
                        giving_address = x.GivingAddress,
                        giving_relation = x.GivingRelations,
                        giving_chronology = x.GivingChronology,
                        giving_purpose = x.GivingPurpose,

                        created_by = x.CreatedBy,
                        created_date = x.CreatedDate,
                        updated_by = x.UpdatedBy,
                        updated_date = x.UpdatedDate,

                        is_approve = x.IsApprove,
                        approve_by = x.ApproveBy,
                        approve_remark = x.ApproveRemark,
                        approve_date = x.ApproveDate
                    });

                    // The list is built here so the loop can set the derived fields on each view
                    // model; the projection above leaves the names, descriptions and approve_flag
                    // unset.
                    var datamodel = dataform.ToList();
                    foreach (var item in datamodel)
                    {
                        // A form without a NIK keeps a null name and department. If the NIK
                        // matches no employee, or the employee's KodeDP matches no department, the
                        // matching field also stays null.
                        if (item.nik_req != null)
                        {
                            var _dataEmp = getEmp.Where(x => x.NIK == item.nik_req).FirstOrDefault();
                            var _dataEmpDept = _dataEmp == null ? null : getDept.Where(x => x.KodeDP == _dataEmp.KodeDP).FirstOrDefault();
                            item.name_req = _dataEmp?.Nama;
                            item.dept_req = _dataEmpDept?.Nama;
                        }
                        // The reference layers are queried again for each form, and a code with no
                        // match gives a null description.
                        item.giving_category_desc = _refLayer.Get().Where(j => j.GivingCategory == item.giving_category).Select(x => x.GivingCategoryDesc).FirstOrDefault();
                        item.sub_giving_category_desc = _subRefLayer.Get().Where(j => j.SubGivingCategory == item.sub_giving_category).Select(x => x.SubGivingCategoryDesc).FirstOrDefault();

                        // Activity falls back to the stored code when no activity has that id; for
                        // example, a value "X" with no match shows "X" as its description, and a
                        // null activity leaves the description null.
                        if (item.giving_activity != null)
                        {
                            var _data = getActivity.Where(j => j.ActivityId == item.giving_activity).FirstOrDefault();
                            if (_data != null)
                                item.giving_activity_desc = _data.ActivityDesc;
                            else
                                item.giving_activity_desc = item.giving_activity;
                        }

                        // is_approve has three states: null means no decision has been recorded by
                        // Approve yet, and true and false map to the two decision labels.
                        if (item.is_approve == null)
                        {
                            item.approve_flag = "OUTSTANDING APPROVAL";
                        }
                        else
                        {
                            if (item.is_approve == true)
                                item.approve_flag = "PENGAJUAN DISETUJUI";
                            else if (item.is_approve == false)
                                item.approve_flag = "PENGAJUAN DITOLAK";
                        }
                    }


                    rm.Value = datamodel;
                    rm.StatusCode = 200;
                    rm.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
            }
            catch (Exception e)
            {
                // If the exception wraps another that itself wraps a third, the innermost one's
                // full ToString text is reported; otherwise only the outer Message is used.
                string message = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                rm.StatusCode = 400;
                rm.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, message);
            }

            return rm;
        }

        /// <summary>
        /// Rejects the first missing required field, checked in this fixed order, with status 400
        /// and that field's label. An empty string counts as missing for text fields, but
        /// whitespace does not. Position, phone, department, site, attachment, sub-category, place,
        /// price and relation are optional.
        /// </summary>
        public ResultModel<Form007SmapViewModel> Insert(Form007SmapViewModel model)
        {
            var rm = new ResultModel<Form007SmapViewModel>();
            try
            {
                if (model.nik_req == null || model.nik_req == "")
                {
                    rm.StatusCode = 400;
                    rm.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "NIK");
                }
                else if (model.email_req == null || model.email_req == "")
                {
                    rm.StatusCode = 400;
                    rm.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Email");
                }
                else if (model.giving_date == null)
                {
                    rm.StatusCode = 400;
                    rm.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Tgl Pemberian");
                }
                else if (model.giving_category == null || model.giving_category == "")
                {
                    rm.StatusCode = 400;
                    rm.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Kategori Pemberian");
                }
                else if (model.giving_activity == null || model.giving_activity == "")
                {
                    rm.StatusCode = 400;
                    rm.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Aktivitas Pemberian");
                }
                else if (model.giving_to == null || model.giving_to == "")
                {
                    rm.StatusCode = 400;
                    rm.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Penerima");
                }
                else if (model.giving_address == null || model.giving_address == "")
                {
                    rm.StatusCode = 400;
                    rm.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Alamat Penerima");
                }
                else if (model.giving_organization == null || model.giving_organization == "")
                {
                    rm.StatusCode = 400;
                    rm.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Instansi Penerima");
                }
                else if (model.giving_purpose == null || model.giving_purpose == "")
                {
                    rm.StatusCode = 400;
                    rm.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Tujuan Pemberian");
                }
                else if (model.giving_chronology == null || model.giving_chronology == "")
                {
                    rm.StatusCode = 400;
                    rm.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Kronologi Pemberian");
                }
                else
                {
                    // giving_date is known to be non-null at this point, which GenerateReqNumber
                    // needs. The id comes from TextHelper.GenerateGuid and CreatedDate is the
                    // server's local time. DeptRequester is stored here, but Get takes the
                    // department from employee data instead.
                    var data = new Form007SMAPModel
                    {
                        IdSmapGivingForm = TextHelper.GenerateGuid(),
                        FormNo = GenerateReqNumber(model),

                        NikRequester = model.nik_req,
                        PositionRequester = model.position_req,
                        EmailRequester = model.email_req,
                        PhoneRequester = model.phone_req,
                        DeptRequester = model.dept_req,
                        SiteRequester = model.site_req,
                        RequestAttachment = model.attachment,

                        GivingCategory = model.giving_category,
                        SubGivingCategory = model.sub_giving_category,
                        GivingActivity = model.giving_activity,
                        GivingPlace = model.giving_place,
                        GivingTo = model.giving_to,

                        GivingOrganization = model.giving_organization,
                        GivingPosition = model.giving_position,
                        GivingAddress = model.giving_address,
                        GivingDate = model.giving_date,
                        GivingPrice = model.giving_price,
                        GivingChronology = model.giving_chronology,
                        GivingPurpose = model.giving_purpose,
                        GivingRelations = model.giving_relation,

                        CreatedBy = model.created_by,
                        CreatedDate = DateTime.Now
                    };

                    // The record is persisted by SaveChanges; an exception from either call is
                    // reported through the catch block with CORE_SAVE_FAIL.
                    this._007SmapLayer.Insert(data);
                    this._007SmapLayer.SaveChanges();
                    rm.StatusCode = 200;
                    rm.StatusMessage = string.Format(AppMessage.CORE_SAVE_SUCCESS);
                }
            }
            catch (Exception e)
            {
                string message = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                rm.StatusCode = 400;
                rm.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, message);
            }
            return rm;
        }

        public ResultModel<Form007SmapViewModel> Approve(Form007SmapViewModel model)
        {
            var rm = new ResultModel<Form007SmapViewModel>();
            try
            {
                // The form is looked up by id first, so an unknown id returns 400 with "Data tidak
                // ditemukan" before the decision fields are validated.
                var cek = _007SmapLayer.Get().Where(x => x.IdSmapGivingForm == model.id_smap_giving).FirstOrDefault();
                if (cek != null)
                {
                    if (model.is_approve == null)
                    {
                        rm.StatusCode = 400;
                        rm.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Status Approval");
                    }
                    else if (model.approve_by == null || model.approve_by == "")
                    {
                        rm.StatusCode = 400;
                        rm.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Nik Approval");
                    }
                    else
                    {
                        // Only the four approval fields change. ApproveDate is stamped with the
                        // server's local time, and the remark may be null.
                        cek.IsApprove = model.is_approve;
                        cek.ApproveBy = model.approve_by;
                        cek.ApproveDate = DateTime.Now;
                        cek.ApproveRemark = model.approve_remark;
                        _007SmapLayer.Update(cek);
                        _007SmapLayer.SaveChanges();
                        rm.StatusCode = 200;
                        rm.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                    }
                }
                else
                {
                    rm.StatusCode = 400;
                    rm.StatusMessage = string.Format(AppMessage.CORE_UPDATE_FAIL, "Data tidak ditemukan");
                }
            }
            catch (Exception e)
            {
                string message = e.InnerException?.InnerException == null ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                rm.StatusCode = 400;
                rm.StatusMessage = string.Format(AppMessage.CORE_UPDATE_FAIL, message);
            }
            return rm;
        }

        /// <summary>
        /// Builds the form number from a fixed prefix, the requester's site, the year of
        /// giving_date and a running sequence. The sequence is the count of stored forms, from
        /// every site, whose GivingDate falls in the same year, plus one. For example, with three
        /// forms already dated in year Y, a request from site S gets
        /// ".../S/PENGAJUAN-PEMBERIAN/Y/4". A null site_req concatenates as an empty segment.
        /// </summary>
        public string GenerateReqNumber(Form007SmapViewModel model)
        {
            string number = string.Empty;
            int? tahun = model.giving_date.Value.Year;
            var data = _007SmapLayer.Get().Where(j => j.GivingDate.Value.Year == tahun).AsQueryable();
            var cek = data.OrderByDescending(j => j.FormNo).AsQueryable();

            // Both branches yield the count plus one, so a year with no forms starts at 1.
            if (cek.Count() == 0)
            {
                number = "RALRAREX/" + model.site_req + "/PENGAJUAN-PEMBERIAN/" + tahun + "/" + 1.ToString();
            }
            if (cek.Count() >= 1)
            {
                number = "RALRAREX/" + model.site_req + "/PENGAJUAN-PEMBERIAN/" + tahun + "/" + (cek.Count() + 1).ToString();
            }
            return number;
        }
    }
}
