/*
 * Loads the questions of one questionnaire group, ordered by their sort number, and returns them
 * as view models carrying their form, group, score type and score inside a ResultModel.
 * GetQuestionaire reads the questions through the layer, filters and orders them, then projects
 * them into view models. An empty group and any exception both come back as status 500 rather than
 * as thrown errors.
 */
using BssCoreV2.Extension;
using BssCoreV2.Localization;
using ItLibraryV1.Layer.SmartForm;
using ItLibraryV1.Model.SmartForm;
using ItServiceV1.ViewModel.SmartForm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ItServiceV1.Service.SmartForm
{
    public class RefQuestionaireService
	{
        /// <summary>
        /// Source of question rows; the parameterless constructor creates it, and the other
        /// constructor stores the supplied layer without checking it.
        /// </summary>
        private FormRefQuestionaireLayer _questionaireLayer;

        public RefQuestionaireService()
		{
            _questionaireLayer = new FormRefQuestionaireLayer();
        }

        public RefQuestionaireService(FormRefQuestionaireLayer questionaireLayer)
		{
            _questionaireLayer = questionaireLayer;
        }

        public ResultModel<List<FormRefQuestionaireViewModel>> GetQuestionaire(string groupName)
		{
            var result = new ResultModel<List<FormRefQuestionaireViewModel>>();

            try
			{
                // Only rows whose QuestionaireGroup equals groupName are kept, sorted ascending by
                // SortNo, and the projection keeps that order: sort numbers 3, 1, 2 come back as
                // 1, 2, 3.
                var questionaireQry = _questionaireLayer.Get().Where(x => x.QuestionaireGroup == groupName).OrderBy(x => x.SortNo).AsQueryable();
                if (questionaireQry.Count() > 0)
				{
                    var questionaire = questionaireQry.Select(x => new FormRefQuestionaireViewModel
                    {
                        id_questionaire = x.IdQuestionaire,
                        questionaire = x.Questionaire,
                        sort_no = x.SortNo,
                        questionaire_form = x.QuestionaireForm,
                        questionaire_group = x.QuestionaireGroup,
                        score_type = x.QuestionaireScoreType,
                        score = x.QuestionaireScore,
                    });

                    var listQuestionaire = questionaire.ToList(); 

                    result.Value = listQuestionaire;
                    result.StatusCode = 200;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_SUCCESS);
                } 
				else 
				{
                    // An unknown or empty group gets status 500 with Data Kosong, the same code
                    // used for exceptions, so the two cases differ only in the message text.
                    result.StatusCode = 500;
                    result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, "Data Kosong");
                }
			}
            catch (Exception ex)
			{
                // Uses the exception two levels down when present, otherwise the outer message.
                var errMessage = ex.InnerException?.InnerException?.ToString() ?? ex.Message.ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_GET_FAIL, errMessage);
            }

            return result;
        }



    }
}
