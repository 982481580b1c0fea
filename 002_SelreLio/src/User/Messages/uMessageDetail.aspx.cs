/*
 * Shows the details of one record in one of three user controls, chosen by the TYPE parameter: 0
 * for a message, 1 for a transaction, 2 for a transmission. Page_Load reads ID, ADDR, TYPE and
 * isNotify on every request. On first load it passes them to InitDetails for the chosen control
 * and makes only that control visible.
 */
using System;
using Telerik.Web.UI;
using SelreLio.Common;
using FXC3.BP.IF.Retr;
using FXC3.Entity;
using FXC3.BP;
using FXC3;

namespace SelreLio.User.Messages
{
    public partial class uMessageDetail : SessionManagementBase
    {

        #region Controller

        string _id = string.Empty;
        string _type = string.Empty;
        string _addr = string.Empty;
        bool _isNotify = false;
        bool _isHistory = false;

        #endregion

        #region Page Init

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // All four parameters must be present because each is converted with ToString.
            // isNotify must parse as a Boolean such as "true" or "false".
            _id = Request.Params["ID"].ToString();
            _addr = Request.Params["ADDR"].ToString();
            _type = Request.Params["TYPE"].ToString();
            _isNotify = Convert.ToBoolean(Request.Params["isNotify"].ToString());
            
            if (!IsPostBack)
            {
                // A TYPE other than 0, 1 or 2 configures no control and changes no visibility.
                if (_type.Equals("0", StringComparison.InvariantCultureIgnoreCase))
                {
                    InitDetails("MESSAGE", _id, _addr, _isNotify);
                    MessageDetail.Visible = true;
                    TransactDetail.Visible = false;
                    TransmitDetail.Visible = false;
                }
                else if (_type.Equals("1", StringComparison.InvariantCultureIgnoreCase))
                {
                    InitDetails("TRANSACT", _id, _addr, _isNotify);
                    MessageDetail.Visible = false;
                    TransactDetail.Visible = true;
                    TransmitDetail.Visible = false;
                }
                else if (_type.Equals("2", StringComparison.InvariantCultureIgnoreCase))
                {
                    InitDetails("TRANSMIT", _id, _addr, _isNotify);
                    MessageDetail.Visible = false;
                    TransactDetail.Visible = false;
                    TransmitDetail.Visible = true;
                }
            }
        }

        /// <summary>
        /// Gives the chosen control the ID, the current user and the user's time zone. Only the
        /// transaction control takes isNotify, and only the transmission control takes addr, as its
        /// AddrTypeID.
        /// </summary>
        private void InitDetails(string ctrl, string id, string addr, bool isNotify)
        {
            switch (ctrl)
            {
                case "MESSAGE":
                    MessageDetail.MessageID = id;
                    MessageDetail.UserID = authUser.UserID;
                    MessageDetail.TZI = authUser.TimezoneInfo;
                    break;
                case "TRANSACT":
                    TransactDetail.TransactID = id;
                    TransactDetail.IsNotify = isNotify;
                    TransactDetail.UserID = authUser.UserID;
                    TransactDetail.TZI = authUser.TimezoneInfo;
                    break;
                case "TRANSMIT":
                    TransmitDetail.TransmissionID = id;
                    TransmitDetail.AddrTypeID = addr;
                    TransmitDetail.UserID = authUser.UserID;
                    TransmitDetail.TZI = authUser.TimezoneInfo;
                    break;
            }
        }
        #endregion

    }
}
