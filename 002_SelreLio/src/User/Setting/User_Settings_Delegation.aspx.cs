/*
 * Manages the user's delegation profiles in a grid that loads its rows on demand from a
 * grid-retrieval object. As each row binds, its edit image is wired to a client-side dialog, and
 * each flag column is shown as a check or cross image. Toolbar values choose between rebinding and
 * deleting the selected profiles; a delete goes through a user manager and then rebinds. Client
 * AJAX requests that start with "notification" carry a status and a message, which are shown
 * before the grid is rebound.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace SelreLio.User.Setting
{
    public partial class User_Settings_Delegation : SessionManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The page size is taken from the user's default only on the first request, not on
                // postbacks.
                if (!this.Page.IsPostBack)
                {
                    this.grdDelg.PageSize = authUser.DefaultPageSize;
                }
            }
            catch (FXC3.FXCException fxc3Exc)
            {
                HandleException(fxc3Exc, notification);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Collects the xProfileID of every selected row and deletes them all in one call, then
        /// rebinds so grdDelg_NeedDataSource reloads the list. A non-numeric ID makes
        /// Convert.ToInt32 throw while the list is still being built, so nothing is deleted and the
        /// message goes to the general catch. With no selection, an empty list is still passed to
        /// DeleteDelgProfileList.
        /// </summary>
        protected void Delete()
        {
            try
            {
                List<int> listProfID = new List<int>();
                foreach (GridDataItem gridRow in this.grdDelg.SelectedItems)
                {
                    listProfID.Add(Convert.ToInt32(gridRow["xProfileID"].Text.Trim()));
                }
                FXC3.BP.IF.Dir.IUserManager userMgr = FXC3.BP.ProviderBP.CreateUserManager(this.authUser.UserID, this.authUser.IpAddress);
                userMgr.DeleteDelgProfileList(listProfID);
                this.grdDelg.Rebind();
            }
            catch (FXC3.FXCException fxc3Exc)
            {
                HandleException(fxc3Exc, notification);
            }
            catch (Exception exc)
            {
                notification.SetNotification(exc.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// If retrieval fails, DataSource is not assigned here and only a notification is shown.
        /// </summary>
        protected void grdDelg_NeedDataSource(Object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                FXC3.BP.IF.Retr.IGridRetrieval GridRetrieval = FXC3.BP.ProviderBP.CreateGridRetrieval(authUser.UserID);
                this.grdDelg.DataSource = GridRetrieval.GetUserDelgProfileDt();
            }
            catch (FXC3.FXCException fxc3Exc)
            {
                HandleException(fxc3Exc, notification);
            }
            catch (Exception exc)
            {
                notification.SetNotification(exc.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        /// <summary>
        /// Only data rows are handled; header and footer items fail the type check. The first
        /// control of each named cell is expected to be an Image. The edit image calls showDelgWin
        /// with the row's xProfileID and 1, while the remove image only gets a pointer cursor. Each
        /// flag column shows check3.png when its text equals "TRUE" in any letter case, so "True"
        /// gives check3.png and "False" or empty gives delete3.png.
        /// </summary>
        protected void grdDelg_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;

                TableCell tblCellEdit = (TableCell)item["edit"];
                Image _actImgEdit = tblCellEdit.Controls[0] as Image;
                _actImgEdit.Attributes.Add("onclick", "showDelgWin('" + item["xProfileID"].Text + "', 1)");
                _actImgEdit.Style.Add("cursor", "pointer");

                TableCell tblCellRemove = (TableCell)item["remove"];
                Image _actImgRemove = tblCellRemove.Controls[0] as Image;
                _actImgRemove.Style.Add("cursor", "pointer");

                TableCell tblCellMtt = (TableCell)item["colMtt"];
                Image imgMtt = tblCellMtt.Controls[0] as Image;
                if (item["xMoveToTrash"].Text.ToUpper().Equals("TRUE"))
                    imgMtt.ImageUrl = "../../Images/check3.png";
                else
                    imgMtt.ImageUrl = "../../Images/delete3.png";

                TableCell tblCellFwdUsr = (TableCell)item["colFwdUsr"];
                Image imgFwdUsr= tblCellFwdUsr.Controls[0] as Image;
                if (item["xForwardToUser"].Text.ToUpper().Equals("TRUE"))
                    imgFwdUsr.ImageUrl = "../../Images/check3.png";
                else
                    imgFwdUsr.ImageUrl = "../../Images/delete3.png";

                TableCell tblCellFwdFx = (TableCell)item["colFwdFx"];
                Image imgFwdFx = tblCellFwdFx.Controls[0] as Image;
                if (item["xForwardToFax"].Text.ToUpper().Equals("TRUE"))
                    imgFwdFx.ImageUrl = "../../Images/check3.png";
                else
                    imgFwdFx.ImageUrl = "../../Images/delete3.png";

                TableCell tblCellPrint = (TableCell)item["colPrint"];
                Image imgPrt = tblCellPrint.Controls[0] as Image;
                if (item["xPrint"].Text.ToUpper().Equals("TRUE"))
                    imgPrt.ImageUrl = "../../Images/check3.png";
                else
                    imgPrt.ImageUrl = "../../Images/delete3.png";

                TableCell tblCellSend = (TableCell)item["colSend"];
                Image imgSend = tblCellSend.Controls[0] as Image;
                // xSend is compared with "0" instead: exactly "0" gives delete3.png, and any other
                // text, including empty, gives check3.png. No trim is applied here.
                if (item["xSend"].Text == "0")
                    imgSend.ImageUrl = "../../Images/delete3.png";
                else
                    imgSend.ImageUrl = "../../Images/check3.png";

                TableCell tblCellResend = (TableCell)item["colResend"];
                Image imgResend = tblCellResend.Controls[0] as Image;
                if (item["xResendMsg"].Text.ToUpper().Equals("TRUE"))
                    imgResend.ImageUrl = "../../Images/check3.png";
                else
                    imgResend.ImageUrl = "../../Images/delete3.png";

                TableCell tblCellRetry = (TableCell)item["colRetry"];
                Image imgRetry = tblCellRetry.Controls[0] as Image;
                if (item["xRetryFailed"].Text.ToUpper().Equals("TRUE"))
                    imgRetry.ImageUrl = "../../Images/check3.png";
                else
                    imgRetry.ImageUrl = "../../Images/delete3.png";

                TableCell tblCellAssign = (TableCell)item["colAssign"];
                Image imgAssign = tblCellAssign.Controls[0] as Image;
                if (item["xAssign"].Text.ToUpper().Equals("TRUE"))
                    imgAssign.ImageUrl = "../../Images/check3.png";
                else
                    imgAssign.ImageUrl = "../../Images/delete3.png";

                TableCell tblCellDelete = (TableCell)item["colDelete"];
                Image imgDlt = tblCellDelete.Controls[0] as Image;
                if (item["xDelete"].Text.ToUpper().Equals("TRUE"))
                    imgDlt.ImageUrl = "../../Images/check3.png";
                else
                    imgDlt.ImageUrl = "../../Images/delete3.png";

                TableCell tblCellApproval = (TableCell)item["colApproval"];
                Image imgApp = tblCellApproval.Controls[0] as Image;
                if (item["xApproval"].Text.ToUpper().Equals("TRUE"))
                    imgApp.ImageUrl = "../../Images/check3.png";
                else
                    imgApp.ImageUrl = "../../Images/delete3.png";

                TableCell tblCellTracking = (TableCell)item["colTracking"];
                Image imgTrak = tblCellTracking.Controls[0] as Image;
                if (item["xTracking"].Text.ToUpper().Equals("TRUE"))
                    imgTrak.ImageUrl = "../../Images/check3.png";
                else
                    imgTrak.ImageUrl = "../../Images/delete3.png";

                TableCell tblCellPF = (TableCell)item["colPF"];
                Image imgPF = tblCellPF.Controls[0] as Image;
                // xPersonalFolder is trimmed before it is compared with "0", so " 0" also gives
                // delete3.png; any other value shows check3.png.
                if (item["xPersonalFolder"].Text.Trim().Equals("0"))
                    imgPF.ImageUrl = "../../Images/delete3.png";
                else
                    imgPF.ImageUrl = "../../Images/check3.png";
            }
        }

        /// <summary>
        /// The clicked item's Value is trimmed and parsed as an int. A value of 3 rebinds the grid,
        /// 8 deletes the selected profiles, and any other number does nothing. A non-numeric value
        /// throws, because there is no try block here.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {

            switch (Convert.ToInt32(((ControlItem)e.Item).Value.Trim()))
            {
                case 3:
                    this.grdDelg.Rebind();
                    break;                
                case 8:
                    Delete();
                    break;
            }
        }

        /// <summary>
        /// The prefix test ignores case, and the argument is read as notification;type;message. For
        /// example, "notification;ok;Saved" shows "Saved" with the ok icon, while any type other
        /// than "ok" uses the delete icon. An argument with fewer than three parts makes rq[2]
        /// throw. A blank message skips the notification, but the grid is still rebound.
        /// </summary>
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                string[] rq = e.Argument.Trim().Split(';');
                string msg = rq[2].ToString();
                string type = rq[1].ToString();

                if (!string.IsNullOrWhiteSpace(msg))
                {
                    if (type.ToLower() == "ok")
                        notification.SetNotification(msg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(msg, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
                this.grdDelg.Rebind();
            }     
        }

    }
}
