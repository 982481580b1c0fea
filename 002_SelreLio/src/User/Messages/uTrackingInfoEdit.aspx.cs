/*
 * Edits or proofs the tracking keys of a message using a tracking user control, and saves them for
 * the signed-in user or a delegator. Page_Load reads type, msgid, delg and pro from the request
 * and configures the control: edit mode gets the message ID and TrackingType 3, proofing gets
 * TrackingType 1. It then builds the control on every request and sets the initial focus. The save
 * button, value 0, checks page validation, saves the control's records for the message, and hands
 * a result message and record count to the client Close function.
 */
using System;
using Telerik.Web.UI;
using System.Collections.Generic;
using FXC3.Entity.Msg;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FXC3.BP.IF.Dir;

namespace SelreLio.User.Messages
{
    public class uTrackingInfoEdit : SessionManagementBase
    {
        #region "Controls"
        protected HtmlForm frmTrackInfo;
        protected RadScriptManager ScriptManager;
        protected RadStyleSheetManager StyleSheetManager;
        protected RadScriptBlock sb;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnSave;
        protected ValidationSummary vs;
        protected FXCNotification notification;
        protected Panel pnlData;
        protected WelsaRix.Web.Common.UserControl.trackingKey tracking;
        protected HiddenField hfTrackingFocus;
        #endregion //"Controls"

        #region "Variables"
        /// <summary>
        /// Defaults to edit mode when no "type" parameter is supplied.
        /// </summary>
        private bool _isEdit = true;
        private string _msgId = string.Empty;
        private long delegatorID = 0;
        private int delgProID = 0;
        #endregion //"Variables"

        #region "Protected Functions"
        /// <summary>
        /// Page_Load Function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {

            //isEdit?
            if (Request.Params["type"] != null)
            {
                // The value goes through int.Parse and then Convert.ToBoolean, so "0" gives
                // proofing and any other integer, such as "1" or "2", gives edit. Text that is not
                // an integer throws.
                _isEdit = Convert.ToBoolean(int.Parse(Request.Params["type"].Trim()));
            }

            //msgId
            if (Request.Params["msgid"] != null)
            {
                _msgId = Request.Params["msgid"].ToString().Trim();
            }

            // check if a delegated user
            if (Request.QueryString["delg"] != null)
            {
                long.TryParse(Request.QueryString["delg"].Trim(), out this.delegatorID);
                // "pro" is read only when "delg" is present, and a failed parse leaves delgProID
                // at 0.
                int.TryParse(Request.QueryString["pro"].Trim(), out this.delgProID);

            }

            if (_isEdit)
            {
                //update the msg tracking
                this.tracking.SearchID = long.Parse(_msgId);
                this.tracking.UserID = this.authUser.UserID;
                this.tracking.TrackingType = 3;
            }
            else
            {
                //proofing the msg tracking
                this.tracking.UserID = this.authUser.UserID;
                this.tracking.TrackingType = 1;
            }

            // CreateTracking runs on every request; its flag is true only on the first one.
            if (!this.IsPostBack)
            {
                this.tracking.CreateTracking(true);
            }
            else
            {
                this.tracking.CreateTracking(false);
            }

            this.tracking.SetCtrlFocus(this.tracking.Controls);

            //set the focus
            HiddenField hfFocus = this.tracking.FindControl("hfFocusId") as HiddenField;
            if (hfFocus != null)
            {
                Control target = Page.FindControl(hfFocus.Value.Trim());
                if (target != null)
                {
                    this.hfTrackingFocus.Value = target.ClientID;

                }
            }
            else
            {
                this.tracking.SetFocus();
            }


        }

        /// <summary>
        /// tlbMenu_ButtonClick Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void tlbMenu_ButtonClick(Object sender, RadToolBarEventArgs e)
        {
            int itemIndex = 0;
            if (int.TryParse(e.Item.Value.Trim(), out itemIndex))
            {
                switch (itemIndex)
                {
                    case 0:
                        // A failed page validation skips the save and leaves the validation
                        // summary to show the errors.
                        if (!Page.IsValid) break;

                        //save
                        try
                        {
                            string msg = string.Empty;
                            IUserManager mgr = FXC3.BP.ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress, Global.connStr);

                            //handle the delegation
                            if (delegatorID > 0)
                            {
                                mgr.DelegatorID = delegatorID;
                                mgr.DelgProfileID = delgProID;
                            }

                            // Save the value to Database
                            List<TrackRec> list = this.tracking.GetTrackRecList();
                            // The records from GetTrackRecList are saved against the message ID
                            // taken from msgid.
                            mgr.SaveMsgTrackRec(long.Parse(_msgId), list);

                            //result
                            msg = "Tracking keys updated";
                            if (GetLocalResourceObject("ResultTrackUpdated") != null)
                            {
                                msg = GetLocalResourceObject("ResultTrackUpdated").ToString().Trim();
                            }

                            // The result text and the number of saved records are passed as
                            // arguments to the client Close function in a startup script.
                            string js = "<script type=\"text/javascript\">Close('" + msg + "', '" + list.Count + "');</script>";
                            this.Page.RegisterStartupScript("Close", js);

                        }
                        catch (FXC3.FXCException ex)
                        {
                            this.HandleException(ex, this.notification);
                        }
                        catch (Exception ex)
                        {
                            string msg = ex.Message;
                            this.notification.SetNotification(msg, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                        }

                        break;
                }
            }
        }

        #endregion //"Protected Functions"



    }
}
