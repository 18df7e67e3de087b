// Stand-in for ItLibraryV1's Ams part (the maker's IT library): the asset, type, brand, standard,
// request, handout, log and breakdown tables, and the three dashboard views, computed from the
// stored rows. Written from what ItServiceV1 calls.
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using BssCoreV2.Data;
using ItLibraryV1.Model.Ams;

namespace ItLibraryV1.Model.Ams
{
    public class AssetModel
    {
        [Key]
        public string AssetCode { get; set; }
        public string AssetPrNo { get; set; }
        public string AssetSapNo { get; set; }
        public DateTime? AssetReceivedDate { get; set; }
        public string AssetName { get; set; }
        public string AssetStatus { get; set; }
        public string AssetUsedBy { get; set; }
        public string AssetCategory { get; set; }
        public string AssetTypeCode { get; set; }
        public string AssetSite { get; set; }
        public string AssetLocation { get; set; }
        public bool? AssetCondition { get; set; }
        public string AssetPhoto { get; set; }
        public string AssetPath { get; set; }
        public string AssetSeries { get; set; }
        public string AssetMerk { get; set; }
        public string AssetSn { get; set; }
        public string SnPhoto { get; set; }
        public string SnPhotoPath { get; set; }
        public decimal? AssetPrice { get; set; }
        public string AssetSpecification { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }

    public class AssetLogModel
    {
        [Key]
        public string IdAssetLog { get; set; }
        public string AssetCode { get; set; }
        public string AssetLastLocation { get; set; }
        public string AssetLastSite { get; set; }
        public string AssetLastUser { get; set; }
        public string RequestNumber { get; set; }
    }

    public class AssetTypeModel
    {
        [Key]
        public string AssetTypeCode { get; set; }
        public string AssetTypeName { get; set; }
    }

    public class AssetMerkModel
    {
        [Key]
        public string AssetMerkCode { get; set; }
        public string AssetMerkName { get; set; }
    }

    public class StandardizationModel
    {
        [Key]
        public string IdStandardization { get; set; }
        public string AssetTypeCode { get; set; }
        public string StandardDept { get; set; }
        public string StandardLevel { get; set; }
        public string StandardLevelName { get; set; }
        public string StandardSite { get; set; }
        public string StandardSpec { get; set; }
        public string StandardApp { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }

    public class RequestModel
    {
        [Key]
        public string RequestId { get; set; }
        public string RequestNumber { get; set; }
        public DateTime RequestDate { get; set; }
        public string RequestNik { get; set; }
        public string RequestDept { get; set; }
        public string RequestSite { get; set; }
        public string RequestLevel { get; set; }
        public string RequestAccess { get; set; }
        public string AssetTypeCode { get; set; }
        public string RequestSpec { get; set; }
        public int? RequestOwning { get; set; }
        public string RequestRemark { get; set; }
        public string PreviousAssetCode { get; set; }
        public int? PreviousAssetCondition { get; set; }
        public bool? IsItProcessed { get; set; }
        public int? AssetRecommendation { get; set; }
        public string AssetCode { get; set; }
        public string IdStandardization { get; set; }
        public bool? IsHrProcessed { get; set; }
        public int? MpStatus { get; set; }
        public bool? IsCcProcessed { get; set; }
        public bool? BudgetStatus { get; set; }
        public string BudgetYearPeriod { get; set; }
        public string BudgetMonthPeriod { get; set; }
        public string ItProcessedBy { get; set; }
        public string ItProcessedRemark { get; set; }
        public DateTime? ItProcessedDate { get; set; }
        public string ItProcessEncode { get; set; }
        public string ItProcessSign { get; set; }
        public string ItProcessSignPath { get; set; }
        public string HrProcessedBy { get; set; }
        public string HrProcessedRemark { get; set; }
        public DateTime? HrProcessedDate { get; set; }
        public string HrProcessEncode { get; set; }
        public string HrProcessSign { get; set; }
        public string hrProcessSignPath { get; set; }
        public string CcProcessedBy { get; set; }
        public string CcProcessedRemark { get; set; }
        public DateTime? CcProcessedDate { get; set; }
        public string CcProcessEncode { get; set; }
        public string CcProcessSign { get; set; }
        public string CcProcessSignPath { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }

    public class RequestDetailModel
    {
        [Key]
        public string RequestDetailId { get; set; }
        public string RequestId { get; set; }
        public int? IsUploadBudget { get; set; }
        public string BudgetFile { get; set; }
        public string BudgetPathFile { get; set; }
        public int? IsUploadJobdesc { get; set; }
        public string JobDescFile { get; set; }
        public string JobDescPathFile { get; set; }
        public int? IsUploadStructure { get; set; }
        public string StructureFile { get; set; }
        public string StructurePathFile { get; set; }
        public bool? ApprovalDept { get; set; }
        public string ApprovalDeptBy { get; set; }
        public DateTime? ApprovalDeptDate { get; set; }
        public string ApprovalDeptRemark { get; set; }
        public string ApprovalDeptEncode { get; set; }
        public string ApprovalDeptSign { get; set; }
        public string ApprovalDeptSignPath { get; set; }
        public bool? ApprovalPm { get; set; }
        public string ApprovalPmBy { get; set; }
        public DateTime? ApprovalPmDate { get; set; }
        public string ApprovalPmRemark { get; set; }
        public string ApprovalPmEncode { get; set; }
        public string ApprovalPmSign { get; set; }
        public string ApprovalPmSignPath { get; set; }
        public bool? ApprovalCc { get; set; }
        public string ApprovalCcBy { get; set; }
        public DateTime? ApprovalCcDate { get; set; }
        public string ApprovalCcRemark { get; set; }
        public string ApprovalCcEncode { get; set; }
        public string ApprovalCcSign { get; set; }
        public string ApprovalCcSignPath { get; set; }
        public bool? ApprovalItDev { get; set; }
        public string ApprovalItDevBy { get; set; }
        public DateTime? ApprovalItDevDate { get; set; }
        public string ApprovalItDevRemark { get; set; }
        public string ApprovalItDevEncode { get; set; }
        public string ApprovalItDevSign { get; set; }
        public string ApprovalItDevSignPath { get; set; }
        public bool? ApprovalItOps { get; set; }
        public string ApprovalItOpsBy { get; set; }
        public DateTime? ApprovalItOpsDate { get; set; }
        public string ApprovalItOpsRemark { get; set; }
        public string ApprovalItOpsEncode { get; set; }
        public string ApprovalItOpsSign { get; set; }
        public string ApprovalItOpsSignPath { get; set; }
        public bool? ApprovalThinktank { get; set; }
        public string ApprovalThinktankBy { get; set; }
        public DateTime? ApprovalThinktankDate { get; set; }
        public string ApprovalThinktankRemark { get; set; }
        public string ApprovalThinktankEncode { get; set; }
        public string ApprovalThinktankSign { get; set; }
        public string ApprovalThinktankSignPath { get; set; }
        public bool? ApprovalDirector { get; set; }
        public string ApprovalDirectorBy { get; set; }
        public DateTime? ApprovalDirectorDate { get; set; }
        public string ApprovalDirectorRemark { get; set; }
        public string ApprovalDirectorEncode { get; set; }
        public string ApprovalDirectorSign { get; set; }
        public string ApprovalDirectorSignPath { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }

    public class AssetHandoutModel
    {
        [Key]
        public string IdAssetHandout { get; set; }
        public string AssetHandoutNumber { get; set; }
        public string AssetHandoutSite { get; set; }
        public DateTime? AssetHandoutDate { get; set; }
        public string RequestNumber { get; set; }
        public string AssetCode { get; set; }
        public bool? IsItProcessed { get; set; }
        public string ItProcessedBy { get; set; }
        public DateTime? ItProcessedDate { get; set; }
        public bool? IsItDigitalSign { get; set; }
        public string ItSignEncode { get; set; }
        public string ItDigitalSignName { get; set; }
        public string ItDigitalSignPath { get; set; }
        public bool? IsUserAccepted { get; set; }
        public string UserAcceptedBy { get; set; }
        public DateTime? UserAcceptedDate { get; set; }
        public bool? IsUserDigitalSign { get; set; }
        public string UserSignEncode { get; set; }
        public string UserDigitalSignName { get; set; }
        public string UserDigitalSignPath { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }

    public class AssetBreakdownModel
    {
        [Key]
        public string IdBreakdown { get; set; }
        public string AssetBreakdownNumber { get; set; }
        public string ReportedBy { get; set; }
        public string ReportedDept { get; set; }
        public string ReportedLevel { get; set; }
        public string ReportedSite { get; set; }
        public string ReportedSignEncode { get; set; }
        public string ReportedSignName { get; set; }
        public string ReportedSignPath { get; set; }
        public string AssetTypeCode { get; set; }
        public string AssetCode { get; set; }
        public string BreakdownDesc { get; set; }
        public string BreakdownChronology { get; set; }
        public string BreakdownRemark { get; set; }
        public bool? IsAccepted { get; set; }
        public string AcceptedBy { get; set; }
        public DateTime? AcceptedDate { get; set; }
        public string AcceptedLevel { get; set; }
        public string AcceptedSite { get; set; }
        public string AcceptedRemark { get; set; }
        public string AcceptedSignEncode { get; set; }
        public string AcceptedSignName { get; set; }
        public string AcceptedSignPath { get; set; }
        public bool? IsHrValidation { get; set; }
        public string ValidationBy { get; set; }
        public DateTime? ValidationDate { get; set; }
        public string ValidationLevel { get; set; }
        public string ValidationRemark { get; set; }
        public string ValidationSite { get; set; }
        public string HrSignEncode { get; set; }
        public string HrSignName { get; set; }
        public string HrSignPath { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
    }

    public class ViewGraphAssetStatusModel
    {
        public string SiteStatus { get; set; }
        public int? YearStatus { get; set; }
        public int? MonthStatus { get; set; }
        public string StatusCode { get; set; }
        public int? TotalStatus { get; set; }
    }

    public class ViewGraphLaptopPopulationAllModel
    {
        public string AssetSite { get; set; }
        public string AssetTypeCode { get; set; }
        public int? TotalPerSite { get; set; }
    }

    public class ViewGraphTotalAssetRequestModel
    {
        public string KodeST { get; set; }
        public int? YearRequest { get; set; }
        public int? MonthRequest { get; set; }
        public int? AssetRecommendation { get; set; }
        public int? TotalReq { get; set; }
    }
}

namespace ItLibraryV1.Layer.Ams
{
    public class AssetLayer : StandInLayer<AssetModel>
    {
        public void SaveChange() => SaveChanges();
        public void InsertLog(AssetLogModel model) => Db.Set<AssetLogModel>().Add(model);
    }

    public class AssetLogLayer : StandInLayer<AssetLogModel> { }

    public class AssetTypeLayer : StandInLayer<AssetTypeModel> { }

    public class AssetMerkLayer : StandInLayer<AssetMerkModel> { }

    public class StandardizationLayer : StandInLayer<StandardizationModel> { }

    public class RequestLayer : StandInLayer<RequestModel>
    {
        public IQueryable<RequestDetailModel> GetDetail() => Db.Set<RequestDetailModel>();
        public void InsertDetail(RequestDetailModel model) => Db.Set<RequestDetailModel>().Add(model);
        public void UpdateDetail(RequestDetailModel model) => Db.Set<RequestDetailModel>().Update(model);
        public void DeleteDetail(RequestDetailModel model) => Db.Set<RequestDetailModel>().Remove(model);
    }

    public class AssetHandoutLayer : StandInLayer<AssetHandoutModel> { }

    public class AssetBreakdownLayer : StandInLayer<AssetBreakdownModel> { }

    /// <summary>Per asset site, year and month of CreatedDate, and status: the number of assets.</summary>
    public class ViewGraphAssetStatusLayer
    {
        public IQueryable<ViewGraphAssetStatusModel> Get() =>
            StandInDbContext.Current.Set<AssetModel>().AsEnumerable()
                .GroupBy(x => new { x.AssetSite, x.CreatedDate?.Year, x.CreatedDate?.Month, x.AssetStatus })
                .Select(g => new ViewGraphAssetStatusModel
                {
                    SiteStatus = g.Key.AssetSite,
                    YearStatus = g.Key.Year,
                    MonthStatus = g.Key.Month,
                    StatusCode = g.Key.AssetStatus,
                    TotalStatus = g.Count()
                }).AsQueryable();
    }

    /// <summary>Per asset site and type: the number of assets.</summary>
    public class ViewGraphLaptopPopulationAllLayer
    {
        public IQueryable<ViewGraphLaptopPopulationAllModel> Get() =>
            StandInDbContext.Current.Set<AssetModel>().AsEnumerable()
                .GroupBy(x => new { x.AssetSite, x.AssetTypeCode })
                .Select(g => new ViewGraphLaptopPopulationAllModel
                {
                    AssetSite = g.Key.AssetSite,
                    AssetTypeCode = g.Key.AssetTypeCode,
                    TotalPerSite = g.Count()
                }).AsQueryable();
    }

    /// <summary>Per request site, year and month of RequestDate, and recommendation: the number of requests.</summary>
    public class ViewGraphTotalAssetRequestLayer
    {
        public IQueryable<ViewGraphTotalAssetRequestModel> Get() =>
            StandInDbContext.Current.Set<RequestModel>().AsEnumerable()
                .GroupBy(x => new { x.RequestSite, x.RequestDate.Year, x.RequestDate.Month, x.AssetRecommendation })
                .Select(g => new ViewGraphTotalAssetRequestModel
                {
                    KodeST = g.Key.RequestSite,
                    YearRequest = g.Key.Year,
                    MonthRequest = g.Key.Month,
                    AssetRecommendation = g.Key.AssetRecommendation,
                    TotalReq = g.Count()
                }).AsQueryable();
    }
}
