/*
 * Shows the four fields of a message error record on first load. It looks the record up by the id
 * request value and, when that finds nothing, by the err value; if neither finds a record, the
 * labels are left unset.
 */
using System;

namespace SelreLio.User.Messages
{
    public partial class uErrorInfo : SessionManagementBase
    {
        private string _errorId = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            _errorId = Request.Params["id"].ToString();

            if (!IsPostBack)
            {
                var objErrInfo = FXC3.BL.Data.DataRetrieval.GetMsgErrorInfo(_errorId);
                if (objErrInfo == null) objErrInfo = FXC3.BL.Data.DataRetrieval.GetMsgErrorInfo(Request.Params["err"].ToString());

                if (objErrInfo != null)
                {
                    lblErrContextVal.Text = objErrInfo.ResultContext;
                    lblErrDescVal.Text = objErrInfo.Description;
                    lblErrNameVal.Text = objErrInfo.ResultName;
                    lblTypeVal.Text = objErrInfo.ResultType;
                }
            }
        }
    }
}
