// Stand-in for ItLibraryV1's SmartForm part (the maker's IT library): the form, reference,
// questionnaire, session and menu tables, and the checklist summaries of forms 031 and 032,
// computed from the stored master and answer rows. Written from what ItServiceV1 calls.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using BssCoreV2.Data;
using ItLibraryV1.Model.SmartForm;

namespace ItLibraryV1.Model.SmartForm
{
    public class Form007SMAPModel
    {
        [Key]
        public string IdSmapGivingForm { get; set; }
        public string FormNo { get; set; }
        public string NikRequester { get; set; }
        public string PositionRequester { get; set; }
        public string EmailRequester { get; set; }
        public string PhoneRequester { get; set; }
        public string DeptRequester { get; set; }
        public string SiteRequester { get; set; }
        public string RequestAttachment { get; set; }
        public string GivingCategory { get; set; }
        public string SubGivingCategory { get; set; }
        public string GivingActivity { get; set; }
        public DateTime? GivingDate { get; set; }
        public string GivingPlace { get; set; }
        public decimal? GivingPrice { get; set; }
        public string GivingTo { get; set; }
        public string GivingPosition { get; set; }
        public string GivingOrganization { get; set; }
        public string GivingAddress { get; set; }
        public string GivingRelations { get; set; }
        public string GivingChronology { get; set; }
        public string GivingPurpose { get; set; }
        public bool? IsApprove { get; set; }
        public string ApproveBy { get; set; }
        public DateTime? ApproveDate { get; set; }
        public string ApproveRemark { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }

    public class FormRef007SmapModel
    {
        [Key]
        public string GivingCategory { get; set; }
        public string GivingCategoryDesc { get; set; }
    }

    public class FormRefSub007SmapModel
    {
        [Key]
        public string SubGivingCategory { get; set; }
        public string GivingCategory { get; set; }
        public string SubGivingCategoryDesc { get; set; }
    }

    public class FormRefActivity007SmapModel
    {
        [Key]
        public string ActivityId { get; set; }
        public string GivingCategory { get; set; }
        public string ActivityDesc { get; set; }
    }

    public class Form009ODMasterModel
    {
        [Key]
        public string IdSs { get; set; }
        public DateTime? SsDate { get; set; }
        public string SsNo { get; set; }
        public string SsNik { get; set; }
        public string SsDept { get; set; }
        public string SsSite { get; set; }
        public bool? IsQuality { get; set; }
        public bool? IsCost { get; set; }
        public bool? IsDelivery { get; set; }
        public bool? IsSafety { get; set; }
        public bool? IsMorale { get; set; }
        public string SsTitle { get; set; }
        public DateTime? DeviationDate { get; set; }
        public string DeviationLocation { get; set; }
        public string DeviationRelation { get; set; }
        public string DeviationDesc { get; set; }
        public string IdeaDesc { get; set; }
        public string ProcessDesc { get; set; }
        public string BenefitDesc { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
    }

    /// <summary>The columns that the fuel (031) and lube (032) checklist masters share.</summary>
    public abstract class ChecklistMasterColumns
    {
        public string ChecklistBy { get; set; }
        public DateTime? ChecklistDate { get; set; }
        public int? ChecklistYear { get; set; }
        public int? ChecklistMonth { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public bool? IsFogcValidWeek1 { get; set; }
        public string FogcyByWeek1 { get; set; }
        public DateTime? FogcDateWeek1 { get; set; }
        public string FogcRemarkWeek1 { get; set; }
        public bool? IsSectionValidWeek1 { get; set; }
        public string SectionByWeek1 { get; set; }
        public DateTime? SectionDateWeek1 { get; set; }
        public string SectionRemarkWeek1 { get; set; }
        public bool? IsFogcValidWeek2 { get; set; }
        public string FogcyByWeek2 { get; set; }
        public DateTime? FogcDateWeek2 { get; set; }
        public string FogcRemarkWeek2 { get; set; }
        public bool? IsSectionValidWeek2 { get; set; }
        public string SectionByWeek2 { get; set; }
        public DateTime? SectionDateWeek2 { get; set; }
        public string SectionRemarkWeek2 { get; set; }
        public bool? IsFogcValidWeek3 { get; set; }
        public string FogcyByWeek3 { get; set; }
        public DateTime? FogcDateWeek3 { get; set; }
        public string FogcRemarkWeek3 { get; set; }
        public bool? IsSectionValidWeek3 { get; set; }
        public string SectionByWeek3 { get; set; }
        public DateTime? SectionDateWeek3 { get; set; }
        public string SectionRemarkWeek3 { get; set; }
        public bool? IsFogcValidWeek4 { get; set; }
        public string FogcyByWeek4 { get; set; }
        public DateTime? FogcDateWeek4 { get; set; }
        public string FogcRemarkWeek4 { get; set; }
        public bool? IsSectionValidWeek4 { get; set; }
        public string SectionByWeek4 { get; set; }
        public DateTime? SectionDateWeek4 { get; set; }
        public string SectionRemarkWeek4 { get; set; }
        public bool? IsFogcValidWeek5 { get; set; }
        public string FogcyByWeek5 { get; set; }
        public DateTime? FogcDateWeek5 { get; set; }
        public string FogcRemarkWeek5 { get; set; }
        public bool? IsSectionValidWeek5 { get; set; }
        public string SectionByWeek5 { get; set; }
        public DateTime? SectionDateWeek5 { get; set; }
        public string SectionRemarkWeek5 { get; set; }
    }

    public class Form031LOGMasterModel : ChecklistMasterColumns
    {
        [Key]
        public string IdChecklistFuelComp { get; set; }
    }

    public class Form032LOGMasterModel : ChecklistMasterColumns
    {
        [Key]
        public string IdChecklistLubeComp { get; set; }
    }

    public class Form031LOGDetailModel
    {
        [Key]
        public string IdChecklistFuelCompDetail { get; set; }
        public string IdChecklistFuelComp { get; set; }
        public int? ChecklistWeek { get; set; }
        public string IdQuestionaire { get; set; }
        public int? ChecklistValue { get; set; }
        public string ChecklistComment { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
    }

    public class Form032LOGDetailModel
    {
        [Key]
        public string IdChecklistLubeCompDetail { get; set; }
        public string IdChecklistLubeComp { get; set; }
        public int? ChecklistWeek { get; set; }
        public string IdQuestionaire { get; set; }
        public int? ChecklistValue { get; set; }
        public string ChecklistComment { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
    }

    /// <summary>One summary row of a checklist master: its weeks, their averages and approvals.</summary>
    public abstract class ChecklistSummaryColumns
    {
        public int? ChecklistYear { get; set; }
        public int? ChecklistMonth { get; set; }
        public string ChecklistBy { get; set; }
        public decimal? MonthToDate { get; set; }
        public int? Week1 { get; set; }
        public decimal? AverageScoreWeek1 { get; set; }
        public bool? IsFogcValidWeek1 { get; set; }
        public bool? IsSectionValidWeek1 { get; set; }
        public int? Week2 { get; set; }
        public decimal? AverageScoreWeek2 { get; set; }
        public bool? IsFogcValidWeek2 { get; set; }
        public bool? IsSectionValidWeek2 { get; set; }
        public int? Week3 { get; set; }
        public decimal? AverageScoreWeek3 { get; set; }
        public bool? IsFogcValidWeek3 { get; set; }
        public bool? IsSectionValidWeek3 { get; set; }
        public int? Week4 { get; set; }
        public decimal? AverageScoreWeek4 { get; set; }
        public bool? IsFogcValidWeek4 { get; set; }
        public bool? IsSectionValidWeek4 { get; set; }
        public int? Week5 { get; set; }
        public decimal? AverageScoreWeek5 { get; set; }
        public bool? IsFogcValidWeek5 { get; set; }
        public bool? IsSectionValidWeek5 { get; set; }

        /// <summary>Fills this row from a master and its answers (week, value).</summary>
        internal void Fill(ChecklistMasterColumns master, List<(int? Week, int? Value)> answers)
        {
            ChecklistYear = master.ChecklistYear;
            ChecklistMonth = master.ChecklistMonth;
            ChecklistBy = master.ChecklistBy;
            MonthToDate = answers.Average(a => (decimal?)a.Value);
            Week1 = Week(answers, 1);
            AverageScoreWeek1 = Average(answers, 1);
            IsFogcValidWeek1 = master.IsFogcValidWeek1;
            IsSectionValidWeek1 = master.IsSectionValidWeek1;
            Week2 = Week(answers, 2);
            AverageScoreWeek2 = Average(answers, 2);
            IsFogcValidWeek2 = master.IsFogcValidWeek2;
            IsSectionValidWeek2 = master.IsSectionValidWeek2;
            Week3 = Week(answers, 3);
            AverageScoreWeek3 = Average(answers, 3);
            IsFogcValidWeek3 = master.IsFogcValidWeek3;
            IsSectionValidWeek3 = master.IsSectionValidWeek3;
            Week4 = Week(answers, 4);
            AverageScoreWeek4 = Average(answers, 4);
            IsFogcValidWeek4 = master.IsFogcValidWeek4;
            IsSectionValidWeek4 = master.IsSectionValidWeek4;
            Week5 = Week(answers, 5);
            AverageScoreWeek5 = Average(answers, 5);
            IsFogcValidWeek5 = master.IsFogcValidWeek5;
            IsSectionValidWeek5 = master.IsSectionValidWeek5;
        }

        private static int? Week(List<(int? Week, int? Value)> answers, int week) =>
            answers.Any(a => a.Week == week) ? week : null;

        private static decimal? Average(List<(int? Week, int? Value)> answers, int week) =>
            answers.Where(a => a.Week == week).Average(a => (decimal?)a.Value);
    }

    public class ViewForm031LogModel : ChecklistSummaryColumns
    {
        public string IdChecklistFuelComp { get; set; }
    }

    public class ViewForm032LogModel : ChecklistSummaryColumns
    {
        public string IdChecklistLubeComp { get; set; }
    }

    public class FormRefQuestionaireModel
    {
        [Key]
        public string IdQuestionaire { get; set; }
        public string QuestionaireForm { get; set; }
        public string QuestionaireGroup { get; set; }
        public string Questionaire { get; set; }
        public int? SortNo { get; set; }
        public string QuestionaireScoreType { get; set; }
        public decimal? QuestionaireScore { get; set; }
    }

    public class FormSessionLoginModel
    {
        [Key]
        public int no { get; set; }
        public string nik { get; set; }
        public DateTime? log_on { get; set; }
        public DateTime? log_off { get; set; }
    }

    public class MenuMasterModel
    {
        [Key]
        public int id { get; set; }
        public int? urutan { get; set; }
        public string nama { get; set; }
        public string domain { get; set; }
        public string link { get; set; }
        public int? parent { get; set; }
    }
}

namespace ItLibraryV1.Layer.SmartForm
{
    public class Form007SmapLayer : StandInLayer<Form007SMAPModel> { }

    public class FormRef007SmapLayer : StandInLayer<FormRef007SmapModel> { }

    public class FormRefSub007SmapLayer : StandInLayer<FormRefSub007SmapModel> { }

    public class FormRefActivity007SmapLayer : StandInLayer<FormRefActivity007SmapModel> { }

    public class Form009OdLayer : StandInLayer<Form009ODMasterModel> { }

    public class FormRefQuestionaireLayer : StandInLayer<FormRefQuestionaireModel> { }

    public class FormSessionLoginLayer : StandInLayer<FormSessionLoginModel> { }

    public class MenuMasterLayer : StandInLayer<MenuMasterModel> { }

    public class Form031LogLayer : StandInLayer<Form031LOGMasterModel>
    {
        public IQueryable<Form031LOGDetailModel> GetDetail() => Db.Set<Form031LOGDetailModel>();
        public void BulkInsertDetail(List<Form031LOGDetailModel> models) => Db.Set<Form031LOGDetailModel>().AddRange(models);

        public IQueryable<ViewForm031LogModel> GetSummary()
        {
            var answers = GetDetail().AsEnumerable().ToLookup(d => d.IdChecklistFuelComp, d => (d.ChecklistWeek, d.ChecklistValue));
            return Get().AsEnumerable().Select(m =>
            {
                var row = new ViewForm031LogModel { IdChecklistFuelComp = m.IdChecklistFuelComp };
                row.Fill(m, answers[m.IdChecklistFuelComp].ToList());
                return row;
            }).ToList().AsQueryable();
        }
    }

    public class Form032LogLayer : StandInLayer<Form032LOGMasterModel>
    {
        public IQueryable<Form032LOGDetailModel> GetDetail() => Db.Set<Form032LOGDetailModel>();
        public void BulkInsertDetail(List<Form032LOGDetailModel> models) => Db.Set<Form032LOGDetailModel>().AddRange(models);

        public IQueryable<ViewForm032LogModel> GetSummary()
        {
            var answers = GetDetail().AsEnumerable().ToLookup(d => d.IdChecklistLubeComp, d => (d.ChecklistWeek, d.ChecklistValue));
            return Get().AsEnumerable().Select(m =>
            {
                var row = new ViewForm032LogModel { IdChecklistLubeComp = m.IdChecklistLubeComp };
                row.Fill(m, answers[m.IdChecklistLubeComp].ToList());
                return row;
            }).ToList().AsQueryable();
        }
    }
}
