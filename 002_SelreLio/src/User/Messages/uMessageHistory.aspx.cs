/*
 * Shows the history of the message named by the ID parameter through the MessageHistory user
 * control. On first load the control gets the message ID, the current user, the user's default
 * grid page size and the user's time zone.
 */
using System;
using Telerik.Web.UI;
using SelreLio.Common;
using FXC3.BP.IF.Retr;
using FXC3.Entity;
using FXC3.Entity.Dir;
using SelreLio.Common.UserControl;
using FXC3.Entity.Msg;
using System.Data.SqlClient;
using FXC3;
using FXC3.BP;
using System.Net.Security;
using System.Net.Cache;
using System.Web.Configuration;
using FXC3.Common;

namespace SelreLio.User.Messages
{
    public partial class uMessageHistory : SessionManagementBase
    {
        #region Controller

        private string _id = string.Empty;

        #endregion

        #region Page Init

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // ID must be present on every request, postbacks included; a missing value throws at
            // ToString.
            _id = Request.Params["ID"].ToString();

            if (!IsPostBack)
            {
                MessageHistory.MessageID = _id;
                MessageHistory.UserID = authUser.UserID;
                MessageHistory.GridPageSize = authUser.DefaultPageSize;
                if (authUser.TimezoneInfo.StandardName.Contains("GMT")) { }
                MessageHistory.TZI = authUser.TimezoneInfo;
            }
        }
        #endregion

    }
}
