/*
 * Runs the asset-request workflow. It reads requests together with their detail rows, creates a
 * request, records each role's validation or approval, deletes a request, and generates request
 * and handout numbers. Every public operation except the two number generators catches its own
 * exceptions and reports through a ResultModel's StatusCode and StatusMessage. Reads load rows
 * through the layers' Get methods and then enrich each row in memory with names from the employee
 * and position masters and with text labels built from nullable flags. Writes are steered by a
 * role or level code: Update runs at most one branch for that code, and Get uses the same codes to
 * decide which requests a caller sees, so Get's filters follow the order in which Update sets the
 * flags.
 */
using BssCoreV2.Constant;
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

namespace ItServiceV1.Service.Ams
{
    /// <summary>
    /// Keeps only references to the data layers and to AssetService. None of its fields is
    /// reassigned after construction.
    /// </summary>
    public class RequestService
    {
        /// <summary>
        /// Serves both request rows (Get, Insert, Update, Delete) and their detail rows (GetDetail,
        /// InsertDetail, UpdateDetail, DeleteDetail). Its SaveChanges is the save call that Insert,
        /// Update and Delete end with.
        /// </summary>
        private RequestLayer _requestLayer;
        /// <summary>
        /// Read only, to turn a type code into AssetTypeName in Get and GetById.
        /// </summary>
        private AssetTypeLayer _typeLayer;
        /// <summary>
        /// Read only in Get, to turn standard_id into its StandardSpec text.
        /// </summary>
        private StandardizationLayer _standardizationLayer;
        /// <summary>
        /// Read in Get for the previous and assigned assets. Written in Update's IT branch, which
        /// creates or re-statuses an asset and saves it with its own SaveChange call.
        /// </summary>
        private AssetLayer _assetLayer;
        /// <summary>
        /// Employee master, matched on NIK. It supplies the requester's name, every approver's name
        /// and the creator's name, and in Insert also the department and position code stored on
        /// the request.
        /// </summary>
        private EmployeeLayer _empLayer;
        /// <summary>
        /// Position master: maps a KodeJB code to its Nama for req_lvl_desc and created_level_desc.
        /// </summary>
        private JabatanLayer _jabatanLayer;
        /// <summary>
        /// Handout records, written in Update's IT branch and counted by GenerateHandoutNumber to
        /// derive the next sequence.
        /// </summary>
        private AssetHandoutLayer _handoutLayer;
        /// <summary>
        /// Receives one log row for each request that Insert creates.
        /// </summary>
        private AssetLogLayer _logLayer;
        /// <summary>
        /// Used only in Update's IT branch, to produce a new asset code through GenerateNoAset when
        /// no asset with the submitted code exists.
        /// </summary>
        private AssetService _asetSvc;
        /// <summary>
        /// Creates a new instance of every layer and of AssetService for this service.
        /// </summary>
        public RequestService()
        {
            _requestLayer = new RequestLayer();
            _empLayer = new EmployeeLayer();
            _jabatanLayer = new JabatanLayer();
            _standardizationLayer = new StandardizationLayer();
            _typeLayer = new AssetTypeLayer();
            _assetLayer = new AssetLayer();
            _handoutLayer = new AssetHandoutLayer();
            _logLayer = new AssetLogLayer();
            _asetSvc = new AssetService();
        }
        /// <summary>
        /// Lets the caller supply every dependency, for example shared or substituted instances.
        /// The arguments are stored as given without null checks, so a null argument fails only
        /// when a method first uses it, and that failure is reported as status 500 by the method's
        /// catch block.
        /// </summary>
        public RequestService(
            RequestLayer requestLayer,
            AssetTypeLayer typeLayer,
            StandardizationLayer standardizationLayer,
            AssetLayer assetLayer,
            EmployeeLayer empLayer,
            JabatanLayer jabatanLayer,
            AssetHandoutLayer handoutLayer,
            AssetLogLayer logLayer,
            AssetService asetSvc
            )
        {
            _requestLayer = requestLayer;
            _typeLayer = typeLayer;
            _standardizationLayer = standardizationLayer;
            _assetLayer = assetLayer;
            _empLayer = empLayer;
            _jabatanLayer = jabatanLayer;
            _handoutLayer = handoutLayer;
            _logLayer = logLayer;
            _asetSvc = asetSvc;
        }


        /// <summary>
        /// Returns the requests visible to the caller's roleId, each with its detail row and its
        /// status labels. It loads all requests, enriches every one of them, and only then applies
        /// the role filter in memory, so the work grows with the total number of requests rather
        /// than the number returned. The filters compare site, nik and dept with req_site, req_nik
        /// and req_dept. A roleId that matches none of the filters returns the full list. Any
        /// exception, including a request whose detail row is missing, ends in status 500 with
        /// Value left unset.
        /// </summary>
        public ResultModel<List<RequestViewModel>> Get(string site, string roleId, string nik, string dept)
        {
            ResultModel<List<RequestViewModel>> model = new ResultModel<List<RequestViewModel>>();
            try
            {
                // These four queries are built once and reused for every item in the loop below.
                // The type, asset and detail queries, by contrast, are issued afresh inside the
                // loop for each request.
                IQueryable<RequestModel> _queryRequest = _requestLayer.Get().AsQueryable();
                IQueryable<HrLibraryV1.Model.Erp.MasterEmp> _queryEmployee = _empLayer.Get().AsQueryable();
                IQueryable<HrLibraryV1.Model.Erp.MasterJabatan> _queryJabatan = _jabatanLayer.Get().AsQueryable();
                IQueryable<StandardizationModel> _queryStand = _standardizationLayer.Get().AsQueryable();

                // Get data pengajuan
                var _data = _queryRequest.Select(x => new RequestViewModel
                {
                    req_id = x.RequestId,
                    req_number = x.RequestNumber,
                    req_date = x.RequestDate,
                    req_nik = x.RequestNik,
                    req_dept = x.RequestDept,
                    req_site = x.RequestSite,
                    req_lvl = x.RequestLevel,
                    req_acc = x.RequestAccess,
                    type_code = x.AssetTypeCode,
                    req_spec = x.RequestSpec,
                    req_owning = x.RequestOwning,
                    req_remark = x.RequestRemark,
                    prev_asset = x.PreviousAssetCode,
                    prev_asset_condition = x.PreviousAssetCondition,
                    it_is_process = x.IsItProcessed,
                    asset_recommendation = x.AssetRecommendation,
                    asset_number = x.AssetCode,
                    standard_id = x.IdStandardization,
                    hr_is_process = x.IsHrProcessed,
                    mp_status = x.MpStatus,
                    cc_is_process = x.IsCcProcessed,
                    budget_status = x.BudgetStatus,
                    budget_year_period = x.BudgetYearPeriod,
                    budget_month_period = x.BudgetMonthPeriod,
                    it_processed_by = x.ItProcessedBy,
                    it_processed_remark = x.ItProcessedRemark,
                    it_processed_date = x.ItProcessedDate,
                    it_encode = x.ItProcessEncode,
                    it_sign = x.ItProcessSign,
                    it_sign_path = x.ItProcessSignPath,
                    hr_processed_by = x.HrProcessedBy,
                    hr_processed_remark = x.HrProcessedRemark,
                    hr_processed_date = x.HrProcessedDate,
                    hr_encode = x.HrProcessEncode,
                    hr_sign = x.HrProcessSign,
                    hr_sign_path = x.hrProcessSignPath,
                    cc_processed_by = x.CcProcessedBy,
                    cc_processed_remark = x.CcProcessedRemark,
                    cc_processed_date = x.CcProcessedDate,
                    cc_encode = x.CcProcessEncode,
                    cc_sign = x.CcProcessSign,
                    cc_sign_path = x.CcProcessSignPath
                });

                // ToList materialises the projection so the loop can set the view-model properties
                // that the projection leaves empty, such as names, descriptions, flags and
                // req_detail.
                List<RequestViewModel> _result = _data.ToList();

                // Each iteration fills the lookup text, the detail object and the status labels
                // for one request. The lookups use FirstOrDefault, so a code with no match yields
                // null rather than an exception.
                foreach (RequestViewModel item in _result)
                {
                    // Type name by code; null when type_code has no matching asset type.
                    item.type_name = _typeLayer.Get().Where(x => x.AssetTypeCode == item.type_code).Select(j => j.AssetTypeName).FirstOrDefault();
                    // Requester name by NIK; null when the NIK is not in the employee master.
                    item.req_name = _queryEmployee.Where(y => y.NIK == item.req_nik).Select(j => j.Nama).FirstOrDefault();
                    // req_lvl holds the KodeJB that Insert copied from the employee record, so it
                    // resolves to that position's name.
                    item.req_lvl_desc = _queryJabatan.Where(j => j.KodeJB == item.req_lvl).Select(i => i.Nama).FirstOrDefault();
                    // standard_id is set by Update's IT branch. Before that it is null and so is
                    // this description.
                    item.standard_desc = _queryStand.Where(j => j.IdStandardization == item.standard_id).Select(x => x.StandardSpec).FirstOrDefault();
                    // req_acc is used directly as the key into DcItAccess to obtain the access
                    // description shown to the user.
                    item.req_acc_desc = BssCoreV2.Constant.ITConstant.AccessItCode.DcItAccess[item.req_acc];
                    // One asset query per request, shared by the previous-asset lookup and the
                    // assigned-asset lookup below.
                    var _qryAssetLayer = _assetLayer.Get().AsQueryable();
                    // Looks up the specification of the asset that the requester named as the
                    // previous one.
                    if (item.prev_asset != null || item.prev_asset == "")
                        item.prev_asset_spec = _qryAssetLayer.Where(j => j.AssetCode == item.prev_asset).Select(x => x.AssetSpecification).FirstOrDefault();
                    // asset_number is filled by Update's IT branch, so before IT validation this
                    // block is skipped and asset_condition stays null.
                    if (item.asset_number != null || item.asset_number == "")
                    {
                        // Reads the stored status code of the assigned asset, which is then turned
                        // into text through DcItStatus.
                        string _qAsset = _qryAssetLayer.Where(j => j.AssetCode == item.asset_number).Select(x => x.AssetStatus).FirstOrDefault();
                        // When the asset code matches no asset, asset_condition is left null
                        // instead of indexing DcItStatus with a null key.
                        item.asset_condition = _qAsset == null ? null : BssCoreV2.Constant.ITConstant.AssetStatusCode.DcItStatus[_qAsset];
                    }
                    // Get data pendukung pengajuan
                    RequestDetailModel _queryDetail = _requestLayer.GetDetail().Where(x => x.RequestId == item.req_id).FirstOrDefault();
                    // The detail row is copied field by field into a separate view model, which is
                    // attached to the item as req_detail at the end of the loop. The role filters
                    // further down read approval values from it.
                    RequestDetailViewModel _data_detail = new RequestDetailViewModel();
                    // The upload flags fall back to 0 when the stored value is null. If no detail
                    // row exists for the request, this first dereference throws and the whole call
                    // returns 500.
                    _data_detail.is_upload_so = _queryDetail.IsUploadStructure == null ? 0 : _queryDetail.IsUploadStructure;
                    _data_detail.so_file = _queryDetail.StructureFile == null ? "" : _queryDetail.StructureFile;
                    _data_detail.so_path = _queryDetail.StructurePathFile == null ? "" : _queryDetail.StructurePathFile;
                    _data_detail.is_upload_jobdesc = _queryDetail.IsUploadJobdesc == null ? 0 : _queryDetail.IsUploadJobdesc;
                    _data_detail.jobdesc_file = _queryDetail.JobDescFile == null ? "" : _queryDetail.JobDescFile;
                    _data_detail.jobdesc_path = _queryDetail.JobDescPathFile == null ? "" : _queryDetail.JobDescPathFile;
                    _data_detail.is_upload_budget = _queryDetail.IsUploadBudget == null ? 0 : _queryDetail.IsUploadBudget;
                    _data_detail.budget_file = _queryDetail.BudgetFile == null ? "" : _queryDetail.BudgetFile;
                    _data_detail.budget_path = _queryDetail.BudgetPathFile == null ? "" : _queryDetail.BudgetPathFile;
                    // Carries the detail row's own id alongside the request id held on the item.
                    _data_detail.req_dtl_id = _queryDetail.RequestDetailId;
                    _data_detail.budget_file = _queryDetail.BudgetFile;
                    _data_detail.budget_path = _queryDetail.BudgetPathFile;
                    _data_detail.jobdesc_file = _queryDetail.JobDescFile;
                    _data_detail.jobdesc_path = _queryDetail.JobDescPathFile;
                    _data_detail.so_file = _queryDetail.StructureFile;
                    _data_detail.so_path = _queryDetail.StructurePathFile;
                    // Each approval stage below follows one pattern: a nullable decision, the
                    // approver's NIK, that approver's name from the employee master, the date, a
                    // remark and three signature fields copied unchanged. This block is the
                    // department stage, written by Update for levels containing KHO, KST, KSO or
                    // KSS.
                    _data_detail.approval_dept = _queryDetail.ApprovalDept;
                    _data_detail.dept_by = _queryDetail.ApprovalDeptBy;
                    // Department approver's name; null when ApprovalDeptBy is empty or not in the
                    // employee master.
                    _data_detail.dept_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalDeptBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.dept_date = _queryDetail.ApprovalDeptDate;
                    _data_detail.dept_remark = _queryDetail.ApprovalDeptRemark;
                    _data_detail.dept_sign = _queryDetail.ApprovalDeptSign;
                    _data_detail.dept_sign_path = _queryDetail.ApprovalDeptSignPath;
                    _data_detail.dept_sign_encode = _queryDetail.ApprovalDeptEncode;
                    // PM stage, written by Update's "PMS" branch. Insert already stores pm_by and
                    // dept_by from the submission, so these names can appear before any decision
                    // is made.
                    _data_detail.approval_pm = _queryDetail.ApprovalPm;
                    _data_detail.pm_by = _queryDetail.ApprovalPmBy;
                    _data_detail.pm_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalPmBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.pm_date = _queryDetail.ApprovalPmDate;
                    _data_detail.pm_remark = _queryDetail.ApprovalPmRemark;
                    _data_detail.pm_sign_encode = _queryDetail.ApprovalPmEncode;
                    _data_detail.pm_sign = _queryDetail.ApprovalPmSign;
                    _data_detail.pm_sign_path = _queryDetail.ApprovalPmSignPath;
                    // Cost-control approval stage, written by Update only when levelId is exactly
                    // "CC".
                    _data_detail.approval_cc = _queryDetail.ApprovalCc;
                    _data_detail.cc_by = _queryDetail.ApprovalCcBy;
                    _data_detail.cc_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalCcBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.cc_date = _queryDetail.ApprovalCcDate;
                    _data_detail.cc_remark = _queryDetail.ApprovalCcRemark;
                    _data_detail.cc_sign_encode = _queryDetail.ApprovalCcEncode;
                    _data_detail.cc_sign = _queryDetail.ApprovalCcSign;
                    _data_detail.cc_sign_path = _queryDetail.ApprovalCcSignPath;
                    // IT dev stage, written by Update's "ITD" branch.
                    _data_detail.approval_it_dev = _queryDetail.ApprovalItDev;
                    _data_detail.it_dev_by = _queryDetail.ApprovalItDevBy;
                    _data_detail.it_dev_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalItDevBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.it_dev_date = _queryDetail.ApprovalItDevDate;
                    _data_detail.it_dev_remark = _queryDetail.ApprovalItDevRemark;
                    _data_detail.it_dev_sign_encode = _queryDetail.ApprovalItDevEncode;
                    _data_detail.it_dev_sign = _queryDetail.ApprovalItDevSign;
                    _data_detail.it_dev_sign_path = _queryDetail.ApprovalItDevSignPath;
                    // IT ops stage, written by Update's "ITO" branch.
                    _data_detail.approval_it_ops = _queryDetail.ApprovalItOps;
                    _data_detail.it_ops_by = _queryDetail.ApprovalItOpsBy;
                    _data_detail.it_ops_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalItOpsBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.it_ops_date = _queryDetail.ApprovalItOpsDate;
                    _data_detail.it_ops_remark = _queryDetail.ApprovalItOpsRemark;
                    _data_detail.it_ops_sign_encode = _queryDetail.ApprovalItOpsEncode;
                    _data_detail.it_ops_sign = _queryDetail.ApprovalItOpsSign;
                    _data_detail.it_ops_sign_path = _queryDetail.ApprovalItOpsSignPath;
                    // Thinktank stage, written by Update's "THT" branch.
                    _data_detail.approval_thinktank = _queryDetail.ApprovalThinktank;
                    _data_detail.thinktank_by = _queryDetail.ApprovalThinktankBy;
                    _data_detail.thinktank_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalThinktankBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.thinktank_date = _queryDetail.ApprovalThinktankDate;
                    _data_detail.thinktank_remark = _queryDetail.ApprovalThinktankRemark;
                    _data_detail.thinktank_sign_encode = _queryDetail.ApprovalThinktankEncode;
                    _data_detail.thinktank_sign = _queryDetail.ApprovalThinktankSign;
                    _data_detail.thinktank_sign_path = _queryDetail.ApprovalThinktankSignPath;
                    // Director stage, written by Update's "DIR" branch and the last stage that
                    // gets a label here.
                    _data_detail.approval_director = _queryDetail.ApprovalDirector;
                    _data_detail.director_by = _queryDetail.ApprovalDirectorBy;
                    _data_detail.director_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalDirectorBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.director_date = _queryDetail.ApprovalDirectorDate;
                    _data_detail.director_remark = _queryDetail.ApprovalDirectorRemark;
                    _data_detail.director_sign_encode = _queryDetail.ApprovalDirectorEncode;
                    _data_detail.director_sign = _queryDetail.ApprovalDirectorSign;
                    _data_detail.director_sign_path = _queryDetail.ApprovalDirectorSignPath;


                    // flag approval cek apakah sudah di approve apa belum
                    if (_data_detail.approval_dept == true) { item.dept_flag = "PENGAJUAN DI APPROVE KABAG/KASI"; } else if (_data_detail.approval_dept == false) { item.dept_flag = "PENGAJUAN DI REJECT KABAG/KASI"; } else { item.dept_flag = "PENGAJUAN OUTSTANDING APPROVAL KABAG/KASI"; }
                    // Every stage label comes from the same three-way test on its nullable
                    // decision: true gives the approve label, false the reject label and null the
                    // outstanding label. A stage that has not decided yet is therefore never shown
                    // as rejected.
                    if (_data_detail.approval_pm == true) { item.pm_flag = "PENGAJUAN DI APPROVE PM"; } else if (_data_detail.approval_pm == false) { item.pm_flag = "PENGAJUAN DI REJECT PM"; } else { item.pm_flag = "PENGAJUAN OUTSTANDING APPROVAL PM"; }
                    // cost_flag reads approval_cc, the decision written at the "CC" level. It does
                    // not read cc_is_process, which is the validation written at the "SCC" level.
                    if (_data_detail.approval_cc == true) { item.cost_flag = "PENGAJUAN DI APPROVE COST CONTROL"; } else if (_data_detail.approval_cc == false) { item.cost_flag = "PENGAJUAN DI REJECT COST CONTROL"; } else { item.cost_flag = "PENGAJUAN OUTSTANDING APPROVAL COST CONTROL"; }
                    if (_data_detail.approval_it_dev == true) { item.it_dev_flag = "PENGAJUAN DI APPROVE IT DEV"; } else if (_data_detail.approval_it_dev == false) { item.it_dev_flag = "PENGAJUAN DI REJECT IT DEV"; } else { item.it_dev_flag = "PENGAJUAN OUTSTANDING APPROVAL IT DEV"; }
                    if (_data_detail.approval_it_ops == true) { item.it_ops_flag = "PENGAJUAN DI APPROVE IT OPS"; } else if (_data_detail.approval_it_ops == false) { item.it_ops_flag = "PENGAJUAN DI REJECT IT OPS"; } else { item.it_ops_flag = "PENGAJUAN OUTSTANDING APPROVAL IT OPS"; }
                    // Label for the thinktank decision, built with the same true, false and null
                    // mapping as the other stages.
                    if (_data_detail.approval_thinktank == true) { item.thinktank_flag = "PENGAJUAN DI APPROVE THINTANK"; } else if (_data_detail.approval_thinktank == false) { item.thinktank_flag = "PENGAJUAN DI REJECT THINTANK"; } else { item.thinktank_flag = "PENGAJUAN OUTSTANDING APPROVAL THINTANK"; }
                    // Label for the director decision; the director is the final stage in the
                    // approval order that Get's filters enforce.
                    if (_data_detail.approval_director == true) { item.director_flag = "PENGAJUAN DI APPROVE DIREKTUR"; } else if (_data_detail.approval_director == false) { item.director_flag = "PENGAJUAN DI REJECT DIREKTUR"; } else { item.director_flag = "PENGAJUAN OUTSTANDING APPROVAL DIREKTUR"; }

                    // flag data it hr dan cc nya udah selesai di validasi
                    if (item.it_is_process == null && item.hr_is_process == null && item.cc_is_process == null)
                    {
                        // None of the three validations (IT, HR, CC) has been recorded yet, so
                        // every per-team flag reads outstanding.
                        item.approval_flag = "OUTSTANDING VALIDASI";
                        item.it_flag = "VALIDASI OUTSTANDING IT";
                        item.hr_flag = "VALIDASI OUTSTANDING HR";
                        item.cc_flag = "VALIDASI OUTSTANDING CC";
                    }
                    else if (item.it_is_process == true && item.hr_is_process == true && item.cc_is_process == true)
                    {
                        // All three validations passed. The request now waits on the approval
                        // stages, which approval_flag reports as outstanding.
                        item.it_flag = "SUDAH VALIDASI IT";
                        item.hr_flag = "SUDAH VALIDASI HR";
                        item.cc_flag = "SUDAH VALIDASI CC";
                        item.approval_flag = "OUTSTANDING APPROVAL";
                    }
                    else if (item.it_is_process == false || item.hr_is_process == false || item.cc_is_process == false)
                    {
                        // A single rejection by IT, HR or CC marks the whole request as rejected.
                        // This branch sets only approval_flag and leaves it_flag, hr_flag and
                        // cc_flag null. For example, IT true, HR false and CC null lands here, not
                        // in the mixed branch below.
                        item.approval_flag = "VALIDASI REJECT";
                    }
                    else
                    {
                        // Reached by mixes of true and null that contain at least one of each. For
                        // example, IT true, HR null and CC null gives approval_flag "PROCESS
                        // VALIDASI", it_flag "SUDAH VALIDASI IT", and hr_flag and cc_flag
                        // "OUTSTANDING HR" and "OUTSTANDING CC".
                        item.approval_flag = "PROCESS VALIDASI";
                        // Per-team flag for IT, built from it_is_process in the same way as the
                        // two below.
                        if (item.it_is_process == true) item.it_flag = "SUDAH VALIDASI IT";
                        else if (item.it_is_process == false) item.it_flag = "DATA DITOLAK IT";
                        else item.it_flag = "OUTSTANDING IT";
                        if (item.hr_is_process == true) item.hr_flag = "SUDAH VALIDASI HR";
                        else if (item.hr_is_process == false) item.hr_flag = "DATA DITOLAK HR";
                        else item.hr_flag = "OUTSTANDING HR";
                        if (item.cc_is_process == true) item.cc_flag = "SUDAH VALIDASI CC";
                        else if (item.cc_is_process == false) item.cc_flag = "DATA DITOLAK CC";
                        else item.cc_flag = "OUTSTANDING CC";
                    }

                    // pemasukan data pendukung pengajuan di 1 wadah
                    item.req_detail = _data_detail;
                }

                // pemrosesan validasi untuk menampilkan data pengajuan
                if (roleId == "SIH")
                {
                    // The role filters follow. Each is a separate if that re-filters the already
                    // enriched list. SIH sees every request except those the caller submitted.
                    _result = _result.Where(x => x.req_nik != nik).ToList();
                }
                // SIS sees only requests from the caller's site, again excluding the caller's own.
                if (roleId == "SIS")
                {
                    _result = _result.Where(x => x.req_site == site && x.req_nik != nik).ToList();
                }
                // SHR sees requests that have department approval true and IT validation true,
                // excluding the caller's own. A caller at site "JKT" sees these from every site;
                // any other site sees only its own.
                if (roleId == "SHR")
                {
                    if (site == "JKT")
                        _result = _result.Where(x => x.req_detail.approval_dept == true && x.it_is_process == true && x.req_nik != nik).ToList();
                    else _result = _result.Where(x => x.req_site == site && x.req_detail.approval_dept == true && x.it_is_process == true && x.req_nik != nik).ToList();
                }
                // SCC applies SHR's conditions and also requires HR validation to be true, with
                // the same "JKT" rule for site.
                if (roleId == "SCC")
                {
                    if (site == "JKT")
                        _result = _result.Where(x => x.req_detail.approval_dept == true && x.it_is_process == true && x.hr_is_process == true && x.req_nik != nik).ToList();
                    else _result = _result.Where(x => x.req_site == site && x.req_detail.approval_dept == true && x.it_is_process == true && x.hr_is_process == true && x.req_nik != nik).ToList();
                }
                // SHO and SSS see only the requests they submitted themselves.
                if (roleId == "SHO" || roleId == "SSS")
                {
                    _result = _result.Where(x => x.req_nik == nik).ToList();
                }
                // KHO sees every request from the caller's department, across all sites.
                if (roleId == "KHO")
                {
                    _result = _result.Where(x => x.req_dept == dept).ToList();
                }
                // Unlike the other tests, this one is a substring match, so any roleId containing
                // "KST", "KSO" or "KSS" qualifies and is limited to the caller's site and
                // department. A null roleId reaches this line, throws here, and the method returns
                // 500.
                if (new List<string>() { "KST", "KSO", "KSS" }.Any(j => roleId.Contains(j)))
                {
                    _result = _result.Where(x => x.req_site == site && x.req_dept == dept).ToList();
                }
                // PMS sees requests from the caller's site with department approval true and no PM
                // decision yet. A request leaves this list as soon as the PM decides, whichever
                // way.
                if (roleId == "PMS")
                {
                    _result = _result.Where(x => x.req_site == site && x.req_detail.approval_dept == true && x.req_site == site && x.req_detail.approval_pm == null).ToList();
                }
                // The "CC" queue holds requests with PM approval true and no cost-control
                // decision. It has no site or own-request restriction.
                if (roleId == "CC")
                {
                    _result = _result.Where(x => x.req_detail.approval_pm == true && x.req_detail.approval_cc == null).ToList();
                }
                // ITD sees requests with cost control approved and no IT dev decision, excluding
                // the caller's own.
                if (roleId == "ITD")
                {
                    _result = _result.Where(x => x.req_detail.approval_cc == true && x.req_detail.approval_it_dev == null && x.req_nik != nik).ToList();
                }
                // ITO sees requests with IT dev approved and no IT ops decision, excluding the
                // caller's own.
                if (roleId == "ITO")
                {
                    _result = _result.Where(x => x.req_detail.approval_it_dev == true && x.req_detail.approval_it_ops == null && x.req_nik != nik).ToList();
                }
                // THT sees requests from the caller's site with both IT approvals true, excluding
                // the caller's own. Unlike the queues above, it does not require its own decision
                // to be null, so requests it has already decided stay visible.
                if (roleId == "THT")
                {
                    _result = _result.Where(x => x.req_site == site && x.req_detail.approval_it_dev == true && x.req_detail.approval_it_ops == true && x.req_nik != nik).ToList();
                }
                // DIR sees every request the thinktank approved, whether or not the director has
                // already decided.
                if (roleId == "DIR")
                {
                    _result = _result.Where(x => x.req_detail.approval_thinktank == true).ToList();
                }


                // Value is set only on the success path; on failure the caller gets a status
                // without data.
                model.Value = _result;
                model.StatusCode = 200;
                model.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
            }
            catch (Exception ex)
            {
                // Only the first inner exception's message is reported here. Insert, Update and
                // Delete report the second-level inner exception instead.
                var error = ex.InnerException == null ? ex.Message.ToString() : ex.InnerException.Message.ToString();
                model.StatusCode = 500;
                model.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, error, "*");
            }

            return model;
        }

        /// <summary>
        /// Returns the requests whose RequestId equals reqId, enriched like Get but without any
        /// role filtering. It also adds the creator's name and position, and it does not fill the
        /// standard, asset or upload-flag fields that Get fills. An unknown reqId gives status 200
        /// with an empty list. A matching request without a detail row throws inside the loop and
        /// gives 500.
        /// </summary>
        public ResultModel<List<RequestViewModel>> GetById(string site, string roleId, string nik, string dept, string reqId)
        {
            ResultModel<List<RequestViewModel>> model = new ResultModel<List<RequestViewModel>>();
            try
            {
                // Filtering by RequestId before the projection keeps the loop to the rows for this
                // one request.
                IQueryable<RequestModel> _queryRequest = _requestLayer.Get().Where(x => x.RequestId == reqId).AsQueryable();
                // Fetched once, outside the loop, because every matching request shares this
                // RequestId. It is only dereferenced inside the loop, so when no request matches,
                // a missing detail row causes no error.
                RequestDetailModel _queryDetail = _requestLayer.GetDetail().Where(x => x.RequestId == reqId).FirstOrDefault();
                IQueryable<HrLibraryV1.Model.Erp.MasterJabatan> _masterJabatan = _jabatanLayer.Get().AsQueryable();
                IQueryable<HrLibraryV1.Model.Erp.MasterEmp> _queryEmployee = _empLayer.Get().AsQueryable();

                // Get data pengajuan
                var _data = _queryRequest.Select(x => new RequestViewModel
                {
                    req_id = x.RequestId,
                    req_number = x.RequestNumber,
                    req_date = x.RequestDate,
                    req_nik = x.RequestNik,
                    req_dept = x.RequestDept,
                    req_site = x.RequestSite,
                    req_lvl = x.RequestLevel,
                    req_acc = x.RequestAccess,
                    type_code = x.AssetTypeCode,
                    req_spec = x.RequestSpec,
                    req_owning = x.RequestOwning,
                    req_remark = x.RequestRemark,
                    prev_asset = x.PreviousAssetCode,
                    prev_asset_condition = x.PreviousAssetCondition,
                    it_is_process = x.IsItProcessed,
                    asset_recommendation = x.AssetRecommendation,
                    asset_number = x.AssetCode,
                    standard_id = x.IdStandardization,
                    hr_is_process = x.IsHrProcessed,
                    mp_status = x.MpStatus,
                    cc_is_process = x.IsCcProcessed,
                    budget_status = x.BudgetStatus,
                    budget_year_period = x.BudgetYearPeriod,
                    budget_month_period = x.BudgetMonthPeriod,
                    it_processed_by = x.ItProcessedBy,
                    it_processed_remark = x.ItProcessedRemark,
                    it_processed_date = x.ItProcessedDate,
                    hr_processed_by = x.HrProcessedBy,
                    hr_processed_remark = x.HrProcessedRemark,
                    hr_processed_date = x.HrProcessedDate,
                    cc_processed_by = x.CcProcessedBy,
                    cc_processed_remark = x.CcProcessedRemark,
                    cc_processed_date = x.CcProcessedDate,
                    created_by = x.CreatedBy,
                    created_date = x.CreatedDate
                });

                // ToList materialises the matching rows so the loop can set the view-model
                // properties that the projection leaves empty.
                List<RequestViewModel> _result = _data.ToList();

                // Each iteration enriches one request with lookup text, the shared detail row and
                // status labels, in the same way as Get.
                foreach (RequestViewModel item in _result)
                {
                    item.type_name = _typeLayer.Get().Where(x => x.AssetTypeCode == item.type_code).Select(j => j.AssetTypeName).FirstOrDefault();
                    item.req_name = _queryEmployee.Where(y => y.NIK == item.req_nik).Select(j => j.Nama).FirstOrDefault();
                    item.req_lvl_desc = _masterJabatan.Where(j => j.KodeJB == item.req_lvl).Select(i => i.Nama).FirstOrDefault();
                    // created_by is the value Insert stored from the submission. When it matches
                    // no employee, created_name and created_level_desc stay null through the
                    // null-conditional reads below.
                    var _datacreated = _queryEmployee.Where(y => y.NIK == item.created_by).FirstOrDefault();
                    // The creator's position comes from the creator's own KodeJB, which can differ
                    // from the request's req_lvl.
                    var _lvlCreated = _datacreated == null ? null : _masterJabatan.Where(y => y.KodeJB == _datacreated.KodeJB).FirstOrDefault();
                    item.created_name = _datacreated?.Nama;
                    item.created_level_desc = _lvlCreated?.Nama;
                    // Same access description lookup as in Get, keyed directly by req_acc.
                    item.req_acc_desc = BssCoreV2.Constant.ITConstant.AccessItCode.DcItAccess[item.req_acc];

                    // Get data pendukung pengajuan
                    RequestDetailViewModel _data_detail = new RequestDetailViewModel();
                    // Unlike Get, file names, paths and upload flags are copied here without null
                    // fallbacks.
                    _data_detail.req_dtl_id = _queryDetail.RequestDetailId;
                    _data_detail.budget_file = _queryDetail.BudgetFile;
                    _data_detail.budget_path = _queryDetail.BudgetPathFile;
                    _data_detail.jobdesc_file = _queryDetail.JobDescFile;
                    _data_detail.jobdesc_path = _queryDetail.JobDescPathFile;
                    _data_detail.so_file = _queryDetail.StructureFile;
                    _data_detail.so_path = _queryDetail.StructurePathFile;
                    // The department stage is copied in the same shape as in Get: decision,
                    // approver, name, date, remark and signature fields.
                    _data_detail.approval_dept = _queryDetail.ApprovalDept;
                    _data_detail.dept_by = _queryDetail.ApprovalDeptBy;
                    _data_detail.dept_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalDeptBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.dept_date = _queryDetail.ApprovalDeptDate;
                    _data_detail.dept_remark = _queryDetail.ApprovalDeptRemark;
                    _data_detail.dept_by = _queryDetail.ApprovalDeptBy;
                    _data_detail.dept_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalDeptBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.dept_date = _queryDetail.ApprovalDeptDate;
                    _data_detail.dept_remark = _queryDetail.ApprovalDeptRemark;
                    _data_detail.dept_sign = _queryDetail.ApprovalDeptSign;
                    _data_detail.dept_sign_path = _queryDetail.ApprovalDeptSignPath;
                    _data_detail.dept_sign_encode = _queryDetail.ApprovalDeptEncode;
                    // PM stage, the one Update's "PMS" branch writes.
                    _data_detail.approval_pm = _queryDetail.ApprovalPm;
                    _data_detail.pm_by = _queryDetail.ApprovalPmBy;
                    _data_detail.pm_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalPmBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.pm_date = _queryDetail.ApprovalPmDate;
                    _data_detail.pm_remark = _queryDetail.ApprovalPmRemark;
                    _data_detail.pm_sign_encode = _queryDetail.ApprovalPmEncode;
                    _data_detail.pm_sign = _queryDetail.ApprovalPmSign;
                    _data_detail.pm_sign_path = _queryDetail.ApprovalPmSignPath;
                    _data_detail.approval_cc = _queryDetail.ApprovalCc;
                    _data_detail.cc_by = _queryDetail.ApprovalCcBy;
                    _data_detail.cc_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalCcBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.cc_date = _queryDetail.ApprovalCcDate;
                    _data_detail.cc_remark = _queryDetail.ApprovalCcRemark;
                    _data_detail.cc_sign_encode = _queryDetail.ApprovalCcEncode;
                    _data_detail.cc_sign = _queryDetail.ApprovalCcSign;
                    _data_detail.cc_sign_path = _queryDetail.ApprovalCcSignPath;
                    _data_detail.approval_it_dev = _queryDetail.ApprovalItDev;
                    _data_detail.it_dev_by = _queryDetail.ApprovalItDevBy;
                    _data_detail.it_dev_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalItDevBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.it_dev_date = _queryDetail.ApprovalItDevDate;
                    _data_detail.it_dev_remark = _queryDetail.ApprovalItDevRemark;
                    _data_detail.it_dev_sign_encode = _queryDetail.ApprovalItDevEncode;
                    _data_detail.it_dev_sign = _queryDetail.ApprovalItDevSign;
                    _data_detail.it_dev_sign_path = _queryDetail.ApprovalItDevSignPath;
                    _data_detail.approval_it_ops = _queryDetail.ApprovalItOps;
                    _data_detail.it_ops_by = _queryDetail.ApprovalItOpsBy;
                    _data_detail.it_ops_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalItOpsBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.it_ops_date = _queryDetail.ApprovalItOpsDate;
                    _data_detail.it_ops_remark = _queryDetail.ApprovalItOpsRemark;
                    _data_detail.it_ops_sign_encode = _queryDetail.ApprovalItOpsEncode;
                    _data_detail.it_ops_sign = _queryDetail.ApprovalItOpsSign;
                    _data_detail.it_ops_sign_path = _queryDetail.ApprovalItOpsSignPath;
                    _data_detail.approval_thinktank = _queryDetail.ApprovalThinktank;
                    _data_detail.thinktank_by = _queryDetail.ApprovalThinktankBy;
                    _data_detail.thinktank_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalThinktankBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.thinktank_date = _queryDetail.ApprovalThinktankDate;
                    _data_detail.thinktank_remark = _queryDetail.ApprovalThinktankRemark;
                    _data_detail.thinktank_sign_encode = _queryDetail.ApprovalThinktankEncode;
                    _data_detail.thinktank_sign = _queryDetail.ApprovalThinktankSign;
                    _data_detail.thinktank_sign_path = _queryDetail.ApprovalThinktankSignPath;
                    _data_detail.approval_director = _queryDetail.ApprovalDirector;
                    _data_detail.director_by = _queryDetail.ApprovalDirectorBy;
                    _data_detail.director_name = _queryEmployee.Where(y => y.NIK == _queryDetail.ApprovalDirectorBy).Select(j => j.Nama).FirstOrDefault();
                    _data_detail.director_date = _queryDetail.ApprovalDirectorDate;
                    _data_detail.director_remark = _queryDetail.ApprovalDirectorRemark;
                    _data_detail.director_sign_encode = _queryDetail.ApprovalDirectorEncode;
                    _data_detail.director_sign = _queryDetail.ApprovalDirectorSign;
                    _data_detail.director_sign_path = _queryDetail.ApprovalDirectorSignPath;

                    // flag approval cek apakah sudah di approve apa belum
                    if (_data_detail.approval_dept == true) { item.dept_flag = "PENGAJUAN DI APPROVE KABAG/KASI"; } else if (_data_detail.approval_dept == false) { item.dept_flag = "PENGAJUAN DI REJECT KABAG/KASI"; } else { item.dept_flag = "PENGAJUAN OUTSTANDING APPROVAL KABAG/KASI"; }
                    // The labels use the same true, false and null mapping as Get, so both methods
                    // describe a given stage in the same words.
                    if (_data_detail.approval_pm == true) { item.pm_flag = "PENGAJUAN DI APPROVE PM"; } else if (_data_detail.approval_pm == false) { item.pm_flag = "PENGAJUAN DI REJECT PM"; } else { item.pm_flag = "PENGAJUAN OUTSTANDING APPROVAL PM"; }
                    if (_data_detail.approval_cc == true) { item.cost_flag = "PENGAJUAN DI APPROVE COST CONTROL"; } else if (_data_detail.approval_cc == false) { item.cost_flag = "PENGAJUAN DI REJECT COST CONTROL"; } else { item.cost_flag = "PENGAJUAN OUTSTANDING APPROVAL COST CONTROL"; }
                    if (_data_detail.approval_it_dev == true) { item.it_dev_flag = "PENGAJUAN DI APPROVE IT DEV"; } else if (_data_detail.approval_it_dev == false) { item.it_dev_flag = "PENGAJUAN DI REJECT IT DEV"; } else { item.it_dev_flag = "PENGAJUAN OUTSTANDING APPROVAL IT DEV"; }
                    if (_data_detail.approval_it_ops == true) { item.it_ops_flag = "PENGAJUAN DI APPROVE IT OPS"; } else if (_data_detail.approval_it_ops == false) { item.it_ops_flag = "PENGAJUAN DI REJECT IT OPS"; } else { item.it_ops_flag = "PENGAJUAN OUTSTANDING APPROVAL IT OPS"; }
                    if (_data_detail.approval_thinktank == true) { item.thinktank_flag = "PENGAJUAN DI APPROVE THINTANK"; } else if (_data_detail.approval_thinktank == false) { item.thinktank_flag = "PENGAJUAN DI REJECT THINTANK"; } else { item.thinktank_flag = "PENGAJUAN OUTSTANDING APPROVAL THINTANK"; }
                    if (_data_detail.approval_director == true) { item.director_flag = "PENGAJUAN DI APPROVE DIREKTUR"; } else if (_data_detail.approval_director == false) { item.director_flag = "PENGAJUAN DI REJECT DIREKTUR"; } else { item.director_flag = "PENGAJUAN OUTSTANDING APPROVAL DIREKTUR"; }

                    // flag data it hr dan cc nya udah selesai di validasi
                    if (item.it_is_process == null && item.hr_is_process == null && item.cc_is_process == null)
                    {
                        // No validation recorded yet by IT, HR or CC, so every per-team flag reads
                        // outstanding.
                        item.approval_flag = "OUTSTANDING VALIDASI";
                        item.it_flag = "VALIDASI OUTSTANDING IT";
                        item.hr_flag = "VALIDASI OUTSTANDING HR";
                        item.cc_flag = "VALIDASI OUTSTANDING CC";
                    }
                    else if (item.it_is_process == true && item.hr_is_process == true && item.cc_is_process == true)
                    {
                        // All three validations passed, and the request moves on to the approval
                        // stages.
                        item.it_flag = "SUDAH VALIDASI IT";
                        item.hr_flag = "SUDAH VALIDASI HR";
                        item.cc_flag = "SUDAH VALIDASI CC";
                        item.approval_flag = "OUTSTANDING APPROVAL";
                    }
                    else
                    {
                        // Unlike Get, there is no separate rejection branch here. Any combination
                        // other than all null or all true, including one with a false, lands here
                        // and gets per-team flags. For example, IT false, HR true and CC null
                        // gives "PROCESS VALIDASI", "DATA DITOLAK IT", "SUDAH VALIDASI HR" and
                        // "OUTSTANDING CC".
                        item.approval_flag = "PROCESS VALIDASI";
                        if (item.it_is_process == true) item.it_flag = "SUDAH VALIDASI IT";
                        else if (item.it_is_process == false) item.it_flag = "DATA DITOLAK IT";
                        else item.it_flag = "OUTSTANDING IT";
                        if (item.hr_is_process == true) item.hr_flag = "SUDAH VALIDASI HR";
                        else if (item.hr_is_process == false) item.hr_flag = "DATA DITOLAK HR";
                        else item.hr_flag = "OUTSTANDING HR";
                        if (item.cc_is_process == true) item.cc_flag = "SUDAH VALIDASI CC";
                        else if (item.cc_is_process == false) item.cc_flag = "DATA DITOLAK CC";
                        else item.cc_flag = "OUTSTANDING CC";
                    }

                    // pemasukan data pendukung pengajuan di 1 wadah
                    item.req_detail = _data_detail;
                }

                // Value is set only on success; an empty list is still a success.
                model.Value = _result;
                model.StatusCode = 200;
                model.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
            }
            catch (Exception ex)
            {
                // Reports the first inner exception's message when there is one, otherwise the
                // exception's own message.
                var error = ex.InnerException == null ? ex.Message.ToString() : ex.InnerException.Message.ToString();
                model.StatusCode = 500;
                model.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, error, "*");
            }

            return model;
        }

        /// <summary>
        /// Creates a request, its detail row and an asset log row from the submitted view models.
        /// req_number must already be filled in by the caller; a number that is already in use
        /// returns 302 and nothing is written. The validation checks stop at the first failure,
        /// which returns 404 with a message naming the missing or unknown field.
        /// </summary>
        public ResultModel<RequestViewModel> Insert(RequestViewModel model, RequestDetailViewModel detail)
        {
            ResultModel<RequestViewModel> result = new ResultModel<RequestViewModel>();

            try
            {
                // The duplicate lookup by request number is done up front, but its result is only
                // acted on after every validation check has passed.
                RequestModel _queryRequestNumber = _requestLayer.Get().Where(x => x.RequestNumber == model.req_number).FirstOrDefault();
                // The employee record supplies the department and position stored on the request,
                // so those two values never come from the submitted model.
                HrLibraryV1.Model.Erp.MasterEmp _queryEmployee = _empLayer.Get().Where(x => x.NIK == model.req_nik).FirstOrDefault();
                // The order of checks decides which message the caller sees: NIK, then ownership,
                // then registered employee, then job description file, then so file. Budget files
                // are optional.
                if (model.req_nik == "" || model.req_nik == null)
                {
                    // 404 is used for missing input as well as for an unknown employee.
                    result.StatusCode = 404;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Nik");
                }
                else if (model.req_owning == null)
                {
                    result.StatusCode = 404;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "Kepemilikan");
                }
                else if (_queryEmployee == null)
                {
                    result.StatusCode = 404;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_PARAMETER_FAIL, model.req_nik, "Nik ini belum terdaftar");
                }
                else if (detail.jobdesc_file == "" || detail.jobdesc_file == null || detail.jobdesc_path == null)
                {
                    // For the job description, both the file name and the path are required; for
                    // the so file, only the name is.
                    result.StatusCode = 404;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "File Jobdesc");
                }
                else if (detail.so_file == "" || detail.so_file == null)
                {
                    // An so_file that is null or empty is rejected here.
                    result.StatusCode = 404;
                    result.StatusMessage = string.Format(AppMessage.CORE_EMPTY_INPUT, "File Struktur Organisasi");
                }
                else
                {
                    // A new request is created only when no existing row carries this number.
                    if (_queryRequestNumber == null)
                    {
                        RequestModel _request = new RequestModel();
                        // Ids are new GUID strings, and the detail row below links to the request
                        // through this id.
                        _request.RequestId = Guid.NewGuid().ToString();
                        _request.RequestNumber = model.req_number;
                        _request.RequestAccess = model.req_acc;
                        _request.RequestDate = model.req_date;
                        _request.RequestNik = model.req_nik;
                        // The department and position are copied from the employee master, so they
                        // reflect the employee's record at the moment of submission.
                        _request.RequestDept = _queryEmployee.KodeDP;
                        _request.RequestSite = model.req_site;
                        _request.RequestLevel = _queryEmployee.KodeJB;
                        _request.AssetTypeCode = model.type_code;
                        _request.RequestSpec = model.req_spec;
                        _request.RequestOwning = model.req_owning;
                        _request.RequestRemark = model.req_remark;
                        _request.PreviousAssetCode = model.prev_asset;
                        _request.PreviousAssetCondition = model.prev_asset_condition;
                        _request.CreatedBy = model.created_by;
                        // CreatedDate is the server's current time, while RequestDate comes from
                        // the submitted model.
                        _request.CreatedDate = DateTime.Now;
                        // The request row is queued here; it is written only by the SaveChanges
                        // call further down.
                        _requestLayer.Insert(_request);

                        RequestDetailModel _requestDetail = new RequestDetailModel();
                        _requestDetail.RequestDetailId = Guid.NewGuid().ToString(); ;
                        _requestDetail.RequestId = _request.RequestId;
                        _requestDetail.JobDescFile = detail.jobdesc_file;
                        _requestDetail.JobDescPathFile = detail.jobdesc_path;
                        _requestDetail.IsUploadJobdesc = detail.is_upload_jobdesc;
                        _requestDetail.StructureFile = detail.so_file;
                        _requestDetail.StructurePathFile = detail.so_path;
                        _requestDetail.IsUploadStructure = detail.is_upload_so;
                        _requestDetail.BudgetFile = detail.budget_file;
                        _requestDetail.BudgetPathFile = detail.budget_path;
                        _requestDetail.IsUploadBudget = detail.is_upload_budget;
                        // The department and PM approvers are named at submission, so Get can show
                        // their names before they decide. Their decision fields stay null, which
                        // Get labels as outstanding.
                        _requestDetail.ApprovalDeptBy = detail.dept_by;
                        _requestDetail.ApprovalPmBy = detail.pm_by;
                        // The detail row records the creator as its last updater.
                        _requestDetail.UpdatedBy = model.created_by;
                        _requestDetail.UpdatedDate = DateTime.Now;
                        _requestLayer.InsertDetail(_requestDetail);

                        // One log row per new request, tying the submitted asset number, location,
                        // requester and site to the request number.
                        AssetLogModel asetLog = new AssetLogModel();
                        asetLog.IdAssetLog = TextHelper.GenerateGuid();
                        asetLog.AssetCode = model.asset_number;
                        asetLog.AssetLastLocation = model.asset_location;
                        asetLog.AssetLastUser = model.req_nik;
                        asetLog.AssetLastSite = model.req_site;
                        asetLog.RequestNumber = model.req_number;
                        _logLayer.Insert(asetLog);


                        // Persists the request and detail rows only after the duplicate check and
                        // every validation check have passed.
                        _requestLayer.SaveChanges();

                        result.StatusCode = 200;
                        result.StatusMessage = string.Format(AppMessage.CORE_SAVE_SUCCESS);
                    }
                    else
                    {
                        // 302 signals that the request number already exists; no rows are queued
                        // in this case.
                        result.StatusCode = 302;
                        result.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, "Data ini sudah diajukan");
                    }
                }
            }
            catch (Exception ex)
            {
                // When there are two nested inner exceptions, the innermost one's full ToString
                // text, including its type and stack trace, is reported. Otherwise the top-level
                // message is reported, so a single level of inner exception is never shown.
                var _message = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_SAVE_FAIL, _message);
            }

            return result;
        }

        /// <summary>
        /// Applies one role's step to an existing request, chosen by levelId. The possible steps
        /// are the requester's file changes, IT validation (which also creates or re-statuses an
        /// asset and issues a handout), HR validation, cost-control validation, or one of seven
        /// approval decisions. Branches are tried in order and the first match wins; branches that
        /// test a list of codes use substring matching, the rest use exact equality. Whichever
        /// branch runs, including none, the request row is then updated and saved and the call
        /// returns 200.
        /// </summary>
        public ResultModel<RequestViewModel> Update(RequestViewModel model, RequestDetailViewModel detail, string levelId)
        {
            ResultModel<RequestViewModel> result = new ResultModel<RequestViewModel>();
            try
            {
                // Only the request's existence is checked below. A branch that writes the detail
                // row therefore throws, and the call returns 500, when the detail row is missing.
                RequestModel _queryRequest = _requestLayer.Get().Where(x => x.RequestId == model.req_id).FirstOrDefault();
                RequestDetailModel _queryRequestDetail = _requestLayer.GetDetail().Where(x => x.RequestId == model.req_id).FirstOrDefault();
                // Looks up the asset named by the submitted asset_number. Only the IT branch uses
                // it, to choose between creating an asset and updating one.
                AssetModel _queryAsset = _assetLayer.Get().Where(x => x.AssetCode == model.asset_number).FirstOrDefault();

                if (_queryRequest != null)
                {
                    // SHO or SSS in levelId: replaces the budget, job description and so file
                    // names and paths on the detail row with the submitted values, nulls included.
                    // A null levelId throws here and the call returns 500.
                    if (new List<string>() { "SHO", "SSS" }.Any(x => levelId.Contains(x)))
                    {

                        _queryRequestDetail.BudgetFile = detail.budget_file;
                        _queryRequestDetail.BudgetPathFile = detail.budget_path;
                        _queryRequestDetail.JobDescFile = detail.jobdesc_file;
                        _queryRequestDetail.JobDescPathFile = detail.jobdesc_path;
                        _queryRequestDetail.StructureFile = detail.so_file;
                        _queryRequestDetail.StructurePathFile = detail.so_path;
                    }
                    else if (new List<string>() { "SIH", "SIS" }.Any(x => levelId.Contains(x)))
                    {
                        // IT validation records the decision, the standard, the recommendation and
                        // the asset code from the model. The dates are set from server time.
                        _queryRequest.IsItProcessed = model.it_is_process;
                        _queryRequest.IdStandardization = model.standard_id;
                        _queryRequest.AssetRecommendation = model.asset_recommendation;
                        _queryRequest.AssetCode = model.asset_number;
                        _queryRequest.ItProcessedBy = model.it_processed_by;
                        _queryRequest.ItProcessedRemark = model.it_processed_remark;
                        _queryRequest.ItProcessedDate = DateTime.Now;
                        _queryRequest.ItProcessEncode = model.it_encode;
                        _queryRequest.ItProcessSign = model.it_sign;
                        _queryRequest.ItProcessSignPath = model.it_sign_path;
                        _queryRequest.UpdatedBy = model.it_processed_by;
                        _queryRequest.UpdatedDate = DateTime.Now;

                        // No asset has the submitted code, so a new IT asset is created at the
                        // request's site. Its code comes from GenerateNoAset, built from the
                        // receipt time, site and type code, and that code replaces the request's
                        // AssetCode so the handout below points to it.
                        if (_queryAsset == null)
                        {
                            AssetModel _asset = new AssetModel();
                            _asset.AssetTypeCode = model.type_code;
                            _asset.AssetCategory = "IT";
                            _asset.AssetSite = model.req_site;
                            _asset.AssetSpecification = model.asset_spec;
                            // The same status code "2F" is also written to an existing asset in
                            // the else branch below.
                            _asset.AssetStatus = "2F";
                            _asset.AssetLocation = "Office";
                            _asset.CreatedBy = model.created_by;
                            _asset.CreatedDate = DateTime.Now;

                            // The receipt time placed in this view model is used both to generate
                            // the code and as AssetReceivedDate, so the two stay consistent.
                            AssetViewModel asset = new AssetViewModel { asset_received = DateTime.Now, asset_site = model.req_site, type_code = model.type_code };
                            // GenerateNoAset runs before the insert, so it does not see the asset
                            // being created.
                            _asset.AssetCode = _asetSvc.GenerateNoAset(asset);
                            _asset.AssetReceivedDate = asset.asset_received;
                            _queryRequest.AssetCode = _asset.AssetCode;
                            _assetLayer.Insert(_asset);
                        }
                        else
                        {
                            // An existing asset keeps its code and data; only its status and audit
                            // fields change.
                            _queryAsset.AssetStatus = "2F";
                            _queryAsset.UpdatedBy = model.created_by;
                            _queryAsset.UpdatedDate = DateTime.Now;
                            _assetLayer.Update(_queryAsset);
                        }
                        // The asset change is saved here, before the handout and before the
                        // request row. A failure after this point does not undo it.
                        _assetLayer.SaveChange();

                        // handout aset
                        AssetHandoutModel _handout = new AssetHandoutModel();
                        // A handout is added on every call that reaches this branch, whatever
                        // it_is_process holds and whether the asset is new or existing.
                        _handout.IdAssetHandout = TextHelper.GenerateGuid();
                        // The number is generated before this handout is inserted, so the count it
                        // relies on does not include it.
                        _handout.AssetHandoutNumber = GenerateHandoutNumber(model);
                        _handout.AssetHandoutDate = DateTime.Now;
                        _handout.AssetHandoutSite = model.req_site;
                        _handout.RequestNumber = model.req_number;
                        // Takes the code from the request row, which after the block above holds
                        // either the submitted code or the newly generated one.
                        _handout.AssetCode = _queryRequest.AssetCode;
                        // The handout is always marked as IT-processed, independent of the
                        // submitted it_is_process value.
                        _handout.IsItProcessed = true;
                        _handout.ItProcessedBy = model.it_processed_by;
                        _handout.UserAcceptedBy = model.req_nik;
                        _handout.CreatedBy = model.it_processed_by;
                        _handout.CreatedDate = DateTime.Now;
                        _handoutLayer.Insert(_handout);
                        // The handout is saved on its own, still before the request row.
                        _handoutLayer.SaveChanges();
                    }
                    else if (new List<string>() { "SHR" }.Any(x => levelId.Contains(x)))
                    {
                        // HR validation: Get's SCC queue only shows a request once hr_is_process
                        // is true.
                        _queryRequest.IsHrProcessed = model.hr_is_process;
                        _queryRequest.MpStatus = model.mp_status;
                        _queryRequest.HrProcessedBy = model.hr_processed_by;
                        _queryRequest.HrProcessedRemark = model.hr_processed_remark;
                        _queryRequest.HrProcessedDate = DateTime.Now;
                        _queryRequest.HrProcessEncode = model.hr_encode;
                        _queryRequest.HrProcessSign = model.hr_sign;
                        _queryRequest.hrProcessSignPath = model.hr_sign_path;
                        // The HR processor is also recorded as the request's last updater.
                        _queryRequest.UpdatedBy = model.hr_processed_by;
                        _queryRequest.UpdatedDate = DateTime.Now;

                    }
                    else if (new List<string>() { "SCC" }.Any(x => levelId.Contains(x)))
                    {
                        // Cost-control validation, which stores the budget status and period
                        // together with the decision.
                        _queryRequest.IsCcProcessed = model.cc_is_process;
                        _queryRequest.BudgetStatus = model.budget_status;
                        _queryRequest.BudgetYearPeriod = model.budget_year_period;
                        _queryRequest.BudgetMonthPeriod = model.budget_month_period;
                        _queryRequest.CcProcessedBy = model.cc_processed_by;
                        _queryRequest.CcProcessedRemark = model.cc_processed_remark;
                        _queryRequest.CcProcessedDate = DateTime.Now;
                        _queryRequest.CcProcessEncode = model.cc_encode;
                        _queryRequest.CcProcessSign = model.cc_sign;
                        _queryRequest.CcProcessSignPath = model.cc_sign_path;
                        _queryRequest.UpdatedBy = model.cc_processed_by;
                        _queryRequest.UpdatedDate = DateTime.Now;
                    }
                    else if (new List<string>() { "KHO", "KST", "KSO", "KSS" }.Any(x => levelId.Contains(x)))
                    {
                        // Department approval: Get's PMS queue opens for a request only after
                        // approval_dept is true.
                        _queryRequestDetail.ApprovalDept = detail.approval_dept;
                        _queryRequestDetail.ApprovalDeptBy = detail.dept_by;
                        _queryRequestDetail.ApprovalDeptDate = DateTime.Now;
                        _queryRequestDetail.ApprovalDeptRemark = detail.dept_remark;
                        _queryRequestDetail.ApprovalDeptEncode = detail.dept_sign_encode;
                        _queryRequestDetail.ApprovalDeptSign = detail.dept_sign;
                        _queryRequestDetail.ApprovalDeptSignPath = detail.dept_sign_path;
                        // The detail row is passed to UpdateDetail and is persisted by the shared
                        // SaveChanges at the end.
                        _requestLayer.UpdateDetail(_queryRequestDetail);
                    }
                    else if (levelId == "PMS")
                    {
                        // PM decision: a true value makes the request visible to the "CC" queue in
                        // Get.
                        _queryRequestDetail.ApprovalPm = detail.approval_pm;
                        _queryRequestDetail.ApprovalPmBy = detail.pm_by;
                        _queryRequestDetail.ApprovalPmDate = DateTime.Now;
                        _queryRequestDetail.ApprovalPmRemark = detail.pm_remark;
                        _queryRequestDetail.ApprovalPmEncode = detail.pm_sign_encode;
                        _queryRequestDetail.ApprovalPmSign = detail.pm_sign;
                        _queryRequestDetail.ApprovalPmSignPath = detail.pm_sign_path;
                        _requestLayer.UpdateDetail(_queryRequestDetail);
                    }
                    else if (levelId == "CC")
                    {
                        // Reached only when levelId is exactly "CC"; "SCC" is caught earlier by
                        // the validation branch. A true value opens the ITD queue.
                        _queryRequestDetail.ApprovalCc = detail.approval_cc;
                        _queryRequestDetail.ApprovalCcBy = detail.cc_by;
                        _queryRequestDetail.ApprovalCcDate = DateTime.Now;
                        _queryRequestDetail.ApprovalCcRemark = detail.cc_remark;
                        _queryRequestDetail.ApprovalCcEncode = detail.cc_sign_encode;
                        _queryRequestDetail.ApprovalCcSign = detail.cc_sign;
                        _queryRequestDetail.ApprovalCcSignPath = detail.cc_sign_path;
                        _requestLayer.UpdateDetail(_queryRequestDetail);
                    }
                    else if (levelId == "ITD")
                    {
                        // IT dev decision: a true value opens the ITO queue.
                        _queryRequestDetail.ApprovalItDev = detail.approval_it_dev;
                        _queryRequestDetail.ApprovalItDevBy = detail.it_dev_by;
                        _queryRequestDetail.ApprovalItDevDate = DateTime.Now;
                        _queryRequestDetail.ApprovalItDevRemark = detail.it_dev_remark;
                        _queryRequestDetail.ApprovalItDevEncode = detail.it_dev_sign_encode;
                        _queryRequestDetail.ApprovalItDevSign = detail.it_dev_sign;
                        _queryRequestDetail.ApprovalItDevSignPath = detail.it_dev_sign_path;
                        _requestLayer.UpdateDetail(_queryRequestDetail);
                    }
                    else if (levelId == "ITO")
                    {
                        // IT ops decision: together with a true IT dev decision, it makes the
                        // request visible to THT.
                        _queryRequestDetail.ApprovalItOps = detail.approval_it_ops;
                        _queryRequestDetail.ApprovalItOpsBy = detail.it_ops_by;
                        _queryRequestDetail.ApprovalItOpsDate = DateTime.Now;
                        _queryRequestDetail.ApprovalItOpsRemark = detail.it_ops_remark;
                        _queryRequestDetail.ApprovalItOpsEncode = detail.it_ops_sign_encode;
                        _queryRequestDetail.ApprovalItOpsSign = detail.it_ops_sign;
                        _queryRequestDetail.ApprovalItOpsSignPath = detail.it_ops_sign_path;
                        _requestLayer.UpdateDetail(_queryRequestDetail);
                    }
                    else if (levelId == "THT")
                    {
                        // Thinktank decision: a true value makes the request visible to DIR.
                        _queryRequestDetail.ApprovalThinktank = detail.approval_thinktank;
                        _queryRequestDetail.ApprovalThinktankBy = detail.thinktank_by;
                        _queryRequestDetail.ApprovalThinktankDate = DateTime.Now;
                        _queryRequestDetail.ApprovalThinktankRemark = detail.thinktank_remark;
                        _queryRequestDetail.ApprovalThinktankEncode = detail.thinktank_sign_encode;
                        _queryRequestDetail.ApprovalThinktankSign = detail.thinktank_sign;
                        _queryRequestDetail.ApprovalThinktankSignPath = detail.thinktank_sign_path;
                        _requestLayer.UpdateDetail(_queryRequestDetail);
                    }
                    else if (levelId == "DIR")
                    {
                        // Director decision, the last approval stage.
                        _queryRequestDetail.ApprovalDirector = detail.approval_director;
                        _queryRequestDetail.ApprovalDirectorBy = detail.director_by;
                        _queryRequestDetail.ApprovalDirectorDate = DateTime.Now;
                        _queryRequestDetail.ApprovalDirectorRemark = detail.director_remark;
                        _queryRequestDetail.ApprovalDirectorEncode = detail.director_sign_encode;
                        _queryRequestDetail.ApprovalDirectorSign = detail.director_sign;
                        _queryRequestDetail.ApprovalDirectorSignPath = detail.director_sign_path;
                        _requestLayer.UpdateDetail(_queryRequestDetail);
                    }

                    // Runs after every branch, including the branches that only touched the detail
                    // row and the case where no branch matched.
                    _requestLayer.Update(_queryRequest);
                    // A single save covers the changes queued through the request layer. The asset
                    // and handout were already saved above.
                    _requestLayer.SaveChanges();
                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_SUCCESS);
                }
                else
                {
                    // 404 is returned only when req_id matches no request.
                    result.StatusCode = 404;
                    result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_FAIL, "Data tidak ditemukan");
                }
            }
            catch (Exception ex)
            {
                // Same reporting rule as Insert: the innermost of two nested inner exceptions in
                // full text, otherwise the top-level message.
                var _message = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_FAIL, _message);
            }

            return result;
        }

        /// <summary>
        /// Removes a request and its detail row by req_id. Other records created alongside the
        /// request, such as Insert's asset log row or a handout from Update, are left untouched.
        /// </summary>
        public ResultModel<RequestViewModel> Delete(RequestViewModel model, RequestDetailViewModel detail)
        {
            ResultModel<RequestViewModel> result = new ResultModel<RequestViewModel>();
            try
            {
                RequestModel _queryRequest = _requestLayer.Get().Where(x => x.RequestId == model.req_id).FirstOrDefault();
                RequestDetailModel _queryRequestDetail = _requestLayer.GetDetail().Where(x => x.RequestId == model.req_id).FirstOrDefault();
                if (_queryRequest != null)
                {
                    // Both removals are queued before the single save, so they are persisted
                    // together.
                    _requestLayer.Delete(_queryRequest);
                    _requestLayer.DeleteDetail(_queryRequestDetail);
                    _requestLayer.SaveChanges();

                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_DELETE_SUCCESS);
                }
                else
                {
                    // The not-found message includes the submitted req_number.
                    result.StatusCode = 404;
                    result.StatusMessage = string.Format(AppMessage.CORE_DELETE_FAIL, "Data tidak ditemukan", model.req_number);
                }
            }
            catch (Exception ex)
            {
                var _message = ex.InnerException?.InnerException == null ? ex.Message.ToString() : ex.InnerException.InnerException.ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_UPDATE_FAIL, _message);
            }

            return result;
        }

        /// <summary>
        /// Builds the next request number for a site from the count of that site's requests dated
        /// in the same year. The format is "FPA", a four-digit sequence, "-", a two-digit day, the
        /// month code, the year, "-" and the site. Nothing is stored here, so two calls made before
        /// either request is inserted produce the same number, and Insert then rejects the second
        /// one with 302.
        /// </summary>
        public string GenerateReqNumber(RequestViewModel model)
        {
            string _generateNumber = string.Empty;
            var tahun = model.req_date.Year;
            // Pads the day to two digits; for example, day 5 gives "05" and day 12 stays "12".
            string day = model.req_date.Day < 10 ? "0" + model.req_date.Day.ToString() : model.req_date.Day.ToString();

            // Counts the site's requests whose RequestDate falls in req_date's year. The
            // descending order does not affect the count.
            IOrderedQueryable<RequestModel> _daftarRequest = _requestLayer.Get().Where(j => j.RequestSite == model.req_site && j.RequestDate.Year == tahun).AsQueryable()
              .OrderByDescending(j => j.RequestNumber);

            // First request of the year at this site: sequence "0001", for example
            // "FPA0001-05...".
            if (_daftarRequest.Count() == 0)
                _generateNumber = "FPA000" + 1.ToString() + "-" + day + BssCoreV2.Constant.AppConstant.MonthCode.DcMonthNumber[model.req_date.Month.ToString()] + model.req_date.Year.ToString() + "-" + model.req_site;
            // The sequence is the count plus one; for example, 3 existing requests give "FPA0004".
            if (_daftarRequest.Count() >= 1)
                _generateNumber = "FPA000" + (_daftarRequest.Count() + 1).ToString() + "-" + day + BssCoreV2.Constant.AppConstant.MonthCode.DcMonthNumber[model.req_date.Month.ToString()] + model.req_date.Year.ToString() + "-" + model.req_site;
            // Each threshold sits one below a width change because the number written is the count
            // plus one: 9 existing gives 10, so "FPA00" + "10" = "FPA0010".
            if (_daftarRequest.Count() >= 9)
                _generateNumber = "FPA00" + (_daftarRequest.Count() + 1).ToString() + "-" + day + BssCoreV2.Constant.AppConstant.MonthCode.DcMonthNumber[model.req_date.Month.ToString()] + model.req_date.Year.ToString() + "-" + model.req_site;
            // 99 existing gives 100, so "FPA0" + "100" = "FPA0100". Later ifs overwrite earlier
            // ones, so the last matching threshold decides the result.
            if (_daftarRequest.Count() >= 99)
                _generateNumber = "FPA0" + (_daftarRequest.Count() + 1).ToString() + "-" + day + BssCoreV2.Constant.AppConstant.MonthCode.DcMonthNumber[model.req_date.Month.ToString()] + model.req_date.Year.ToString() + "-" + model.req_site;
            // 999 or more existing drops the zeros; 999 gives "FPA1000". DcMonthNumber is keyed by
            // the unpadded month number text, for example "3".
            if (_daftarRequest.Count() >= 999)
                _generateNumber = "FPA" + (_daftarRequest.Count() + 1).ToString() + "-" + day + BssCoreV2.Constant.AppConstant.MonthCode.DcMonthNumber[model.req_date.Month.ToString()] + model.req_date.Year.ToString() + "-" + model.req_site;

            // Returns the assembled number without reserving it.
            return _generateNumber;
        }

        /// <summary>
        /// Builds the next handout number as "STB/IT-BSS/" + site + "/" + year of req_date + "/" +
        /// an eight-digit sequence. The count covers every handout at the site regardless of year,
        /// so the sequence does not restart when the year changes.
        /// </summary>
        public string GenerateHandoutNumber(RequestViewModel model)
        {
            string _generateNumber = string.Empty;
            // Only the year of req_date is used, and only in the text; it does not filter the
            // count.
            var tahun = model.req_date.Year;

            // Counts all handouts whose site equals req_site; the order does not affect the count.
            IOrderedQueryable<AssetHandoutModel> _daftarHandout = _handoutLayer.Get().Where(j => j.AssetHandoutSite == model.req_site).AsQueryable()
              .OrderByDescending(j => j.AssetHandoutNumber);

            // No handouts at the site yet gives sequence "00000001".
            if (_daftarHandout.Count() == 0)
                _generateNumber = "STB/IT-BSS/" + model.req_site + "/" + tahun + "/0000000" + 1.ToString();
            // For example, 5 existing handouts give "0000000" + "6" = "00000006".
            if (_daftarHandout.Count() >= 1)
                _generateNumber = "STB/IT-BSS/" + model.req_site + "/" + tahun + "/0000000" + (_daftarHandout.Count() + 1).ToString();
            // 9 existing gives 10, so "000000" + "10" = "00000010"; each threshold keeps the
            // sequence at eight digits.
            if (_daftarHandout.Count() >= 9)
                _generateNumber = "STB/IT-BSS/" + model.req_site + "/" + tahun + "/000000" + (_daftarHandout.Count() + 1).ToString();
            // 99 existing gives "00000" + "100" = "00000100".
            if (_daftarHandout.Count() >= 99)
                _generateNumber = "STB/IT-BSS/" + model.req_site + "/" + tahun + "/00000" + (_daftarHandout.Count() + 1).ToString();
            // 999 existing gives "0000" + "1000" = "00001000".
            if (_daftarHandout.Count() >= 999)
                _generateNumber = "STB/IT-BSS/" + model.req_site + "/" + tahun + "/0000" + (_daftarHandout.Count() + 1).ToString();
            // 9999 existing gives "000" + "10000".
            if (_daftarHandout.Count() >= 9999)
                _generateNumber = "STB/IT-BSS/" + model.req_site + "/" + tahun + "/000" + (_daftarHandout.Count() + 1).ToString();
            // 99999 existing gives "00" + "100000".
            if (_daftarHandout.Count() >= 99999)
                _generateNumber = "STB/IT-BSS/" + model.req_site + "/" + tahun + "/00" + (_daftarHandout.Count() + 1).ToString();
            // 999999 existing gives "0" + "1000000".
            if (_daftarHandout.Count() >= 999999)
                _generateNumber = "STB/IT-BSS/" + model.req_site + "/" + tahun + "/0" + (_daftarHandout.Count() + 1).ToString();
            // 9999999 or more existing appends the count plus one unpadded, which is eight digits
            // at this threshold.
            if (_daftarHandout.Count() >= 9999999)
                _generateNumber = "STB/IT-BSS/" + model.req_site + "/" + tahun + "/" + (_daftarHandout.Count() + 1).ToString();


            // Returns the number; the handout that uses it is inserted by the caller afterwards.
            return _generateNumber;
        }
    }
}
