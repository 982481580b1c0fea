/*
 * On first load only, passes the ID request value, parsed as a long, to the message content
 * control along with the signed-in user's ID and default page size.
 */
using System;
using SelreLio.Common.UserControl;

namespace SelreLio.User.Messages
{
    public partial class uMessageContent : SessionManagementBase
    {
        #region Attribute
        private string _id = string.Empty;
        #endregion

        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            _id = Request.Params["ID"].ToString();
            if (!IsPostBack)
            {
                MsgContent.TransactID = Convert.ToInt64(_id);
                MsgContent.UserID = this.authUser.UserID;
                MsgContent.GridPageSize = authUser.DefaultPageSize;
            }
        }

        #endregion
    }
}
