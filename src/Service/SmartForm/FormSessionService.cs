/*
 * Looks up one stored login record by nik and record number and reports whether it is still open,
 * returning its nik, number and log-on and log-off times in a ResultModel with a status code and
 * message. GetSession reads the records through the session layer, keeps the first match and
 * compares its log_off with the current local time. A missing record, an expired one and any
 * exception all come back as results rather than as thrown errors.
 */
using BssCoreV2.Extension;
using BssCoreV2.Localization;
using ItLibraryV1;
using ItLibraryV1.Layer.SmartForm;
using ItLibraryV1.Model;
using ItLibraryV1.Model.SmartForm;
using ItServiceV1.ViewModel;
using ItServiceV1.ViewModel.SmartForm;
using System;
using System.Linq;

namespace ItServiceV1.Service.SmartForm
{
    public class FormSessionService
	{
        /// <summary>
        /// Source of login records; the parameterless constructor builds its own, while the other
        /// stores whatever layer is passed.
        /// </summary>
        private FormSessionLoginLayer _sessionLayer;

        public FormSessionService()
		{
            _sessionLayer = new FormSessionLoginLayer();
        }

        public FormSessionService(FormSessionLoginLayer sessionLayer)
		{
            _sessionLayer = sessionLayer;
        }

        public ResultModel<FormSessionViewModel> GetSession(string nik, int? noId)
		{
            var result = new ResultModel<FormSessionViewModel>();

            try
			{
                var CheckSession = _sessionLayer.Get().Where(x => x.nik == nik && x.no == noId).FirstOrDefault();

                if (CheckSession != null)
				{
                    var SessionResult = new FormSessionViewModel();
                    SessionResult.no = CheckSession.no;
                    SessionResult.nik = CheckSession.nik;
                    SessionResult.log_on = CheckSession.log_on;
                    SessionResult.log_off = CheckSession.log_off;

                    // A log_off strictly earlier than now counts as expired: log_off 10:00 with
                    // now 10:01 gives 400, while a log_off equal to now still passes as valid.
                    var currDate = DateTime.Now;
                    // The explicit cast needs log_off to hold a value; when it does not, the cast
                    // throws and the catch block returns status 500.
                    var CheckDateResult = (DateTime)SessionResult.log_off;

                    // Validate Date Expire
                    if (CheckDateResult < currDate)
					{
                        result.StatusCode = 400;
                        result.StatusMessage = "Session telah berakhir. Silahkan login kembali";
                    }
					else
					{
                        // Value is filled only on this branch, so on every 400 or 500 result it
                        // stays unset.
                        result.Value = SessionResult;
                        result.StatusCode = 200;
                        result.StatusMessage = "Session sesuai";
                    }
				}
				else
				{
                    result.StatusCode = 400;
                    result.StatusMessage = string.Format(AppMessage.CORE_LOGIN_NOTFOUND, nik);
                }
			}
            catch (Exception ex)
			{
                // Takes the full text of the exception two levels down when one exists, otherwise
                // only the outer message; a single level of inner exception is not reported.
                var errMessage = ex.InnerException?.InnerException?.ToString() ?? ex.Message.ToString();
                result.StatusCode = 500;
                result.StatusMessage = string.Format(AppMessage.CORE_LOGIN_FAIL, errMessage);
            }

            return result;
        }



    }
}
