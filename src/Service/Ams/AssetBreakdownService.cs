/*
 * Serves asset breakdown reports. Get reads stored reports, filters them by department and
 * reporting site, then adds asset, asset type, employee and position names and status text to each
 * one. Insert checks a new report, gives it a generated id and a yearly running number from
 * GenerateBreakdownNumber, and saves it. Get and Insert run their work inside a try block and
 * report the outcome through a ResultModel status code and message rather than throwing. The five
 * data layers are held as fields, and every query starts from their Get methods.
 */
using BssCoreV2.Extension;
using BssCoreV2.Helper;
using BssCoreV2.Localization;
using HrLibraryV1.Layer;
using ItLibraryV1.Layer.Ams;
using ItLibraryV1.Model.Ams;
using ItServiceV1.ViewModel.Ams;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace ItServiceV1.Service.Ams
{
    public class AssetBreakdownService
    {
        /// <summary>
        /// Source of breakdown records: Get reads it, Insert writes and saves through it, and
        /// GenerateBreakdownNumber counts its rows for the current year.
        /// </summary>
        private AssetBreakdownLayer _breakdownLayer;
        private AssetLayer _assetLayer;
        private AssetTypeLayer _typeLayer;
        /// <summary>
        /// The employee and position layers are searched by NIK and KodeJB in Get to turn the
        /// stored codes into display names.
        /// </summary>
        private HrLibraryV1.Layer.EmployeeLayer _empLayer;
        private HrLibraryV1.Layer.JabatanLayer _jabLayer;

        /// <summary>
        /// Creates a new instance of each of the five layers.
        /// </summary>
        public AssetBreakdownService()
        {
            this._breakdownLayer = new ItLibraryV1.Layer.Ams.AssetBreakdownLayer();
            this._assetLayer = new ItLibraryV1.Layer.Ams.AssetLayer();
            this._typeLayer = new ItLibraryV1.Layer.Ams.AssetTypeLayer();
            this._empLayer = new HrLibraryV1.Layer.EmployeeLayer();
            this._jabLayer = new HrLibraryV1.Layer.JabatanLayer();
        }

        /// <summary>
        /// Stores the given layers without checks. A null one shows up later as an exception inside
        /// Get or Insert, which their catch blocks turn into an InternalServerError result.
        /// </summary>
        public AssetBreakdownService(AssetBreakdownLayer breakdownLayer, AssetLayer assetLayer, AssetTypeLayer typeLayer, EmployeeLayer empLayer, JabatanLayer jabLayer)
        {
            this._breakdownLayer = breakdownLayer;
            this._assetLayer = assetLayer;
            this._typeLayer = typeLayer;
            this._empLayer = empLayer;
            this._jabLayer = jabLayer;
        }

        /// <summary>
        /// sessSite drives the site filter and dept the department filter. site filters nothing and
        /// only appears in the text of a failure message.
        /// </summary>
        public ResultModel<List<AssetBreakdownViewModel>> Get(string sessSite, string site, string dept)
        {
            var result = new ResultModel<List<AssetBreakdownViewModel>>();
            try
            {
                // Filters are added to the queryable before anything is counted or listed.
                var queryBreakdown = this._breakdownLayer.Get().AsQueryable();
                // A null or empty dept means all departments.
                if (dept != null && dept != "")
                {
                    queryBreakdown = queryBreakdown.Where(x => x.ReportedDept == dept);
                }
                // Any session site other than "JKT" sees only reports made from that same site.
                // With "JKT", reports from every site are returned.
                if (sessSite != "JKT") {
                    queryBreakdown = queryBreakdown.Where(x => x.ReportedSite == sessSite);
                }   
                // These are the lookup sources for the loop below. Each one is searched again for
                // every breakdown item.
                var queryAsset = this._assetLayer.Get().AsQueryable();
                var queryType = this._typeLayer.Get().AsQueryable();
                var queryEmp = this._empLayer.Get().AsQueryable();
                var queryJab = this._jabLayer.Get().AsQueryable();
                // An empty filtered set returns NotFound with no Value, not an empty list.
                if (queryBreakdown.Count() > 0)
                {
                    // The projection copies stored fields into the view model. Names, descriptions
                    // and flags stay empty here and are filled in by the loop below.
                    var query = queryBreakdown.Select(x => new AssetBreakdownViewModel()
                    {
                        id_breakdown = x.IdBreakdown,
                        breakdown_number = x.AssetBreakdownNumber,
                        reported_by = x.ReportedBy,
                        reported_dept = x.ReportedDept,
                        reported_level = x.ReportedLevel,
                        reported_site = x.ReportedSite,
                        reported_sign_encode = x.ReportedSignEncode,
                        reported_sign_name = x.ReportedSignName,
                        reported_sign_path = x.ReportedSignPath,
                        type_code = x.AssetTypeCode,
                        asset_number = x.AssetCode,
                        breakdown_desc = x.BreakdownDesc,
                        breakdown_chronology = x.BreakdownChronology,
                        breakdown_remark = x.BreakdownRemark,
                        accepted_by = x.AcceptedBy,
                        accepted_date = x.AcceptedDate,
                        accepted_lvl = x.AcceptedLevel,
                        accepted_site = x.AcceptedSite,
                        accepted_remark = x.AcceptedRemark,
                        accepted_sign_encode = x.AcceptedSignEncode,
                        accepted_sign_name = x.AcceptedSignName,
                        accepted_sign_path = x.AcceptedSignPath,
                        is_accepted = x.IsAccepted,
                        is_hr_valid = x.IsHrValidation,
                        hr_valid_by = x.ValidationBy,
                        hr_valid_lvl = x.ValidationLevel,
                        hr_valid_site = x.ValidationSite,
                        hr_valid_date = x.ValidationDate,
                        hr_valid_remark = x.ValidationRemark,
                        hr_sign_encode = x.HrSignEncode,
                        hr_sign_name = x.HrSignName,
                        hr_sign_path = x.HrSignPath,
                        created_by = x.CreatedBy,
                        created_date = x.CreatedDate
                    });
                    // The list is built once, so the loop edits the same objects that are then
                    // returned in Value.
                    var resultQuery = query.ToList();
                    foreach(var item in resultQuery)
                    {
                        // Each lookup takes the first match or null. A code with no match leaves
                        // the related display fields unset instead of failing.
                        var assetModel = queryAsset.Where(x => x.AssetCode == item.asset_number).FirstOrDefault();
                        var assetType = queryType.Where(x => x.AssetTypeCode == item.type_code).FirstOrDefault();
                        var reportedBy = queryEmp.Where(x => x.NIK == item.reported_by).FirstOrDefault();
                        var reportedLvl = queryJab.Where(x => x.KodeJB == item.reported_level).FirstOrDefault();
                        var acceptedBy = queryEmp.Where(x => x.NIK == item.accepted_by).FirstOrDefault();
                        var acceptedLvl = queryJab.Where(x => x.KodeJB == item.accepted_lvl).FirstOrDefault();
                        var validatedBy = queryEmp.Where(x => x.NIK == item.hr_valid_by).FirstOrDefault();
                        var validatedLvl = queryJab.Where(x => x.KodeJB == item.hr_valid_lvl).FirstOrDefault();
                        if(assetModel != null)
                        {
                            item.asset_name = assetModel.AssetName;
                            item.asset_site = assetModel.AssetSite;
                            item.asset_condition = assetModel.AssetCondition;
                        }
                        if(assetType != null)
                        {
                            item.type_name = assetType.AssetTypeName;
                        }
                        // A level description is filled only when its employee is found, so a
                        // known level with an unknown NIK stays without a description.
                        if(reportedBy != null)
                        {
                            item.reported_name = reportedBy.Nama;
                            item.reported_level_desc = reportedLvl?.Nama;
                        }
                        if(acceptedBy != null)
                        {
                            item.accepted_name = acceptedBy.Nama;
                            item.accepted_lvl_desc = acceptedLvl?.Nama;
                        }
                        if(validatedBy != null)
                        {
                            item.hr_valid_name = validatedBy.Nama;
                            item.hr_valid_lvl_desc = validatedLvl?.Nama;
                        }
                        // The status has three states: null means still pending, and true or false
                        // picks the accepted or rejected text. The HR flag below follows the same
                        // rule.
                        if (item.is_accepted != null)
                        {
                            item.accepted_flag = item.is_accepted == true ? "DITERIMA OLEH IT" : "DITOLAK OLEH IT";
                        }
                        else
                        {
                            item.accepted_flag = "OUTSTANDING IT";
                        }
                        if(item.is_hr_valid != null)
                        {
                            item.hr_valid_flag = item.is_hr_valid == true ? "DITERIMA OLEH HR" : "DITOLAK OLEH HR";
                        }
                        else
                        {
                            item.hr_valid_flag = "OUTSTANDING HR ";
                        }
                    }
                    result.Value = resultQuery;
                    result.StatusCode = (int)HttpStatusCode.OK;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                }
                else
                {
                    result.StatusCode = (int)HttpStatusCode.NotFound;
                    // site is placed into the failure message along with the empty-data text.
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_FAIL, site, "Data kosong");
                }
            }
            catch (Exception e)
            {
                // When a second-level inner exception exists, its full ToString text, including
                // type and stack trace, becomes the message. Otherwise only the top-level Message
                // is used.
                var msg = (e.InnerException?.InnerException == null) ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                result.StatusCode = (int)HttpStatusCode.InternalServerError;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_FAIL, site, msg);
            }
            return result;
        }

        /// <summary>
        /// Checks the model, builds the stored record, and saves it. Returns BadRequest for the
        /// first missing field, OK on success, or InternalServerError with the exception text.
        /// </summary>
        public ResultModel<AssetBreakdownViewModel> Insert(AssetBreakdownViewModel model)
        {
            var result = new ResultModel<AssetBreakdownViewModel>();
            try
            {
                // The checks run in this order and stop at the first failure, so each call reports
                // only one missing field. For example, a model missing both the NIK and the asset
                // number reports only the NIK.
                if (model.reported_by == null || model.reported_by == "")
                {
                    result.StatusCode = (int)HttpStatusCode.BadRequest;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Nik Pelapor");
                }
                else if (model.asset_number == null || model.asset_number == "")
                {
                    result.StatusCode = (int)HttpStatusCode.BadRequest;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Nomor Asset");
                }
                else if (model.breakdown_chronology == null || model.breakdown_chronology == "")
                {
                    result.StatusCode = (int)HttpStatusCode.BadRequest;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Kronologi Kerusakan");
                }
                else if (model.breakdown_desc == null || model.breakdown_desc == "")
                {
                    result.StatusCode = (int)HttpStatusCode.BadRequest;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Deskripsi kerusakan");
                }
                else if (model.is_accepted == null)
                {
                    // Both decision flags must already be true or false on insert, so a new record
                    // never has the pending null state that Get shows as outstanding.
                    result.StatusCode = (int)HttpStatusCode.BadRequest;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Penerima");
                }
                else if(model.is_hr_valid == null)
                {
                    result.StatusCode = (int)HttpStatusCode.BadRequest;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Validasi HRD");
                }
                else
                {
                    // The id comes from TextHelper.GenerateGuid, and the number comes from
                    // GenerateBreakdownNumber, which counts existing rows before this one is
                    // added. CreatedDate uses the server's local clock rather than any value from
                    // the model.
                    var data = new AssetBreakdownModel()
                    {
                        IdBreakdown = TextHelper.GenerateGuid(),
                        AssetBreakdownNumber = GenerateBreakdownNumber(model),
                        ReportedBy = model.reported_by,
                        ReportedDept = model.reported_dept,
                        ReportedLevel = model.reported_level,
                        ReportedSite = model.reported_site,
                        ReportedSignEncode = model.reported_sign_encode,
                        ReportedSignName = model.reported_sign_name,
                        ReportedSignPath = model.reported_sign_path,
                        AssetTypeCode = model.type_code,
                        AssetCode = model.asset_number,
                        BreakdownChronology = model.breakdown_chronology,
                        BreakdownDesc = model.breakdown_desc,
                        BreakdownRemark = model.breakdown_remark,
                        IsAccepted = model.is_accepted,
                        AcceptedBy = model.accepted_by,
                        AcceptedDate = model.accepted_date,
                        AcceptedLevel = model.accepted_lvl,
                        AcceptedSite = model.accepted_site,
                        AcceptedRemark = model.accepted_remark,
                        AcceptedSignEncode = model.accepted_sign_encode,
                        AcceptedSignName = model.accepted_sign_name,
                        AcceptedSignPath = model.accepted_sign_path,
                        IsHrValidation = model.is_hr_valid,
                        ValidationBy = model.hr_valid_by,
                        ValidationDate = model.hr_valid_date,
                        ValidationLevel = model.hr_valid_lvl,
                        ValidationRemark = model.hr_valid_remark,
                        ValidationSite = model.hr_valid_site,
                        HrSignEncode = model.hr_sign_encode,
                        HrSignName = model.hr_sign_name,
                        HrSignPath = model.hr_sign_path,
                        CreatedBy = model.created_by,
                        CreatedDate = DateTime.Now
                    };
                    // The record is written only after SaveChanges. An exception from either call
                    // is reported through the catch below.
                    this._breakdownLayer.Insert(data);
                    this._breakdownLayer.SaveChanges();
                    // On success Value stays null, so the caller gets only the status and message.
                    result.StatusCode = (int)HttpStatusCode.OK;
                    result.StatusMessage = string.Format(AppMessage.CORE_SAVE_SUCCESS);
                }
            }
            catch (Exception e)
            {
                // Uses the same message choice as Get, but formats it with the save-failure text.
                var msg = (e.InnerException?.InnerException == null) ? e.Message.ToString() : e.InnerException.InnerException.ToString();
                result.StatusCode = (int)HttpStatusCode.InternalServerError;
                result.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, msg);
            }
            return result;
        }


        /// <summary>
        /// Builds the number from a fixed prefix, the current year, and a seven-digit sequence
        /// equal to this year's record count plus one. The model argument does not change the
        /// result.
        /// </summary>
        public string GenerateBreakdownNumber(AssetBreakdownViewModel model)
        {
            var result = string.Empty;
            // The filter uses the year of CreatedDate, which Insert sets from DateTime.Now, so the
            // sequence starts again at 1 each new year.
            int? tahun = DateTime.Now.Year;
            // Count() is called again in each check below, so the set is counted up to fifteen
            // times per call.
            var countBreakdown = this._breakdownLayer.Get()
                .Where(x => x.CreatedDate.Value.Year == tahun)
                .AsQueryable();

            // With no records yet this year, the sequence is 0000001.
            if (countBreakdown.Count() == 0)
            {
                result = "KRB/IT-RALRAREX/" + tahun + "/0000001";
            }
            // Each later check overrides the ones before it, so the last threshold met decides the
            // zero padding. For example, a count of 42 passes the >= 1 and >= 9 checks; the second
            // one wins, and 00000 followed by 43 gives 0000043.
            if (countBreakdown.Count() >= 1) { result = "KRB/IT-RALRAREX/" + tahun + "/000000" + (countBreakdown.Count() + 1).ToString(); }
            if (countBreakdown.Count() >= 9) { result = "KRB/IT-RALRAREX/" + tahun + "/00000" + (countBreakdown.Count() + 1).ToString(); }
            if (countBreakdown.Count() >= 99) { result = "KRB/IT-RALRAREX/" + tahun + "/0000" + (countBreakdown.Count() + 1).ToString(); }
            if (countBreakdown.Count() >= 999) { result = "KRB/IT-RALRAREX/" + tahun + "/000" + (countBreakdown.Count() + 1).ToString(); }
            if (countBreakdown.Count() >= 9999) { result = "KRB/IT-RALRAREX/" + tahun + "/00" + (countBreakdown.Count() + 1).ToString(); }
            if (countBreakdown.Count() >= 99999) { result = "KRB/IT-RALRAREX/" + tahun + "/0" + (countBreakdown.Count() + 1).ToString(); }
            // At a count of 999999 or more no padding is added, so from the millionth record on
            // the sequence has seven or more digits.
            if (countBreakdown.Count() >= 999999) { result = "KRB/IT-RALRAREX/" + tahun + "/" + (countBreakdown.Count() + 1).ToString(); }
            return result;
        }
    }
}
