/*
 * Lists the signed-in user's delegation profiles in a grid and lets the user refresh the list or
 * delete the selected profiles. grdDelg_NeedDataSource loads the rows and runs whenever
 * grdDelg.Rebind is called, so the Refresh toolbar command and Delete both end by rebinding.
 * grdDelg_ItemDataBound turns each row's flag columns into check or cross images and wires the
 * edit image to the client-side showDelgWin call. FXCException errors go to HandleException with
 * the page label; in the grid and delete handlers other errors are written to that label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using FXC3.BP;
using FXC3.BP.IF.Retr;
using FXC3.BP.IF.Dir;

namespace SelreLio.Outlook
{
    public partial class User_Settings_Delegation : SessionManagementBase
    {
        #region User Events
        /// <summary>
        /// Page Load event of delegation grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {                
                // Runs only on the first request; postbacks leave the grid's page size as it is.
                if (!Page.IsPostBack)
                {                    
                    //Set the grid page size
                    grdDelg.PageSize = authUser.DefaultPageSize;
                }
            }
            catch (FXC3.FXCException fex)
            {
                // FXCException goes to HandleException with the label; any other exception is
                // rethrown here, unlike the grid handlers below, which show it on the label.
                HandleException(fex, labeling);
            }
            catch (Exception ex)
            { throw ex; }
        }
        #endregion User Events
        #region Delegation GridEvents
        /// <summary>
        /// Delete the delegation profile from DataBase
        /// </summary>
        protected void Delete()
        {
            try
            {
                // Builds the ID list from each selected row's xProfileID cell; with no rows
                // selected the list is empty and is still passed to DeleteDelgProfileList.
                List<int> lstProfileIDs=new List<int>();

                foreach (GridDataItem item in grdDelg.SelectedItems)
                {
                    // The cell text must parse as an int; a blank or non-numeric ID throws
                    // FormatException, which the generic catch shows on the label, and nothing is
                    // deleted because the list is never sent.
                    lstProfileIDs.Add(Convert.ToInt32(item["xProfileID"].Text.Trim()));
                }

                IUserManager objMan = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                // Rebinding afterwards runs grdDelg_NeedDataSource again, so the grid reloads
                // without the removed profiles; if the delete throws, the rebind is skipped and
                // the grid keeps its old rows.
                objMan.DeleteDelgProfileList(lstProfileIDs);

                //Rebind the Grid
                grdDelg.Rebind();
            }
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, labeling);
            }
            catch (Exception ex)
            {
                // Non-FXC errors are shown as the label text with the flag set to true.
                labeling.SetLabel(ex.Message, true);
            }
        }

        /// <summary>
        /// For Binding the Query Data with the Grid
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        protected void grdDelg_NeedDataSource(Object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                // Loads the full delegation profile table for the current user with no page or
                // sort arguments, so paging over the returned rows is left to the grid.
                IGridRetrieval gsRetr = ProviderBP.CreateGridRetrieval(authUser.UserID);
                grdDelg.DataSource = gsRetr.GetUserDelgProfileDt();
            }
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, labeling);
            }
            catch (Exception ex)
            {
                labeling.SetLabel(ex.Message, true);
            }
        }

        /// <summary>
        /// DataBound event of Delegation Profile Grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void grdDelg_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Only data rows are dressed; header, footer and pager items pass through unchanged.
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                //Binding the Edit Column

                TableCell tcEdit = (TableCell)dataItem["edit"];
                // Each of these cells is expected to hold an Image as its first control; the as
                // cast yields null otherwise, and the following Attributes or Style call would
                // throw.
                System.Web.UI.WebControls.Image objLinkEdit = tcEdit.Controls[0] as System.Web.UI.WebControls.Image;
                // Clicking the edit image calls the client function showDelgWin with this row's
                // profile ID and 1, e.g. showDelgWin('42', 1) for profile 42.
                objLinkEdit.Attributes.Add("onclick", "showDelgWin('" + dataItem["xProfileID"].Text + "', 1)");
                objLinkEdit.Style.Add("cursor", "pointer");

                TableCell tcRemove = (TableCell)dataItem["remove"];
                System.Web.UI.WebControls.Image objLinkRemove = tcRemove.Controls[0] as System.Web.UI.WebControls.Image;
                // The remove image only gets a pointer cursor; no click handler is attached here.
                objLinkRemove.Style.Add("cursor", "pointer");

                TableCell tcMoveTrsh = (TableCell)dataItem["colMtt"];
                System.Web.UI.WebControls.Image objMtt = tcMoveTrsh.Controls[0] as System.Web.UI.WebControls.Image;

                // Flag cells are compared case-insensitively with "TRUE", so "True" or "true"
                // shows check3.png and anything else, including an empty cell, shows delete3.png.
                // The same rule holds for every flag column below except xSend.
                if (dataItem["xMoveToTrash"].Text.ToUpper().Equals(Boolean.TrueString.ToUpper()))
                    objMtt.ImageUrl = "../../Images/check3.png";
                else
                    objMtt.ImageUrl = "../../Images/delete3.png";

                TableCell tcFwdUser = (TableCell)dataItem["colFwdUsr"];
                System.Web.UI.WebControls.Image objFwdUser = tcFwdUser.Controls[0] as System.Web.UI.WebControls.Image;

                if (dataItem["xForwardToUser"].Text.ToUpper().Equals(Boolean.TrueString.ToUpper()))
                    objFwdUser.ImageUrl = "../../Images/check3.png";
                else
                    objFwdUser.ImageUrl = "../../Images/delete3.png";

                TableCell tcFwdFax = (TableCell)dataItem["colFwdFx"];
                System.Web.UI.WebControls.Image objFwdFax = tcFwdFax.Controls[0] as System.Web.UI.WebControls.Image;

                if (dataItem["xForwardToFax"].Text.ToUpper().Equals(Boolean.TrueString.ToUpper()))
                    objFwdFax.ImageUrl = "../../Images/check3.png";
                else
                    objFwdFax.ImageUrl = "../../Images/delete3.png";

                TableCell tcPrint = (TableCell)dataItem["colPrint"];
                System.Web.UI.WebControls.Image objPrint = tcPrint.Controls[0] as System.Web.UI.WebControls.Image;

                if (dataItem["xPrint"].Text.ToUpper().Equals(Boolean.TrueString.ToUpper()))
                    objPrint.ImageUrl = "../../Images/check3.png";
                else
                    objPrint.ImageUrl = "../../Images/delete3.png";

                TableCell tcSend = (TableCell)dataItem["colSend"];
                System.Web.UI.WebControls.Image objSend = tcSend.Controls[0] as System.Web.UI.WebControls.Image;

                // xSend is read as a number rather than a boolean: only the exact text "0" shows
                // delete3.png, so "1", "2" or an empty cell all show check3.png.
                if (dataItem["xSend"].Text=="0")
                    objSend.ImageUrl = "../../Images/delete3.png";
                else
                    objSend.ImageUrl = "../../Images/check3.png";

                TableCell tcResend = (TableCell)dataItem["colResend"];
                System.Web.UI.WebControls.Image objResend = tcResend.Controls[0] as System.Web.UI.WebControls.Image;

                if (dataItem["xResendMsg"].Text.ToUpper().Equals(Boolean.TrueString.ToUpper()))
                    objResend.ImageUrl = "../../Images/check3.png";
                else
                    objResend.ImageUrl = "../../Images/delete3.png";

                TableCell tcRetry = (TableCell)dataItem["colRetry"];
                System.Web.UI.WebControls.Image objRetry = tcRetry.Controls[0] as System.Web.UI.WebControls.Image;

                if (dataItem["xRetryFailed"].Text.ToUpper().Equals(Boolean.TrueString.ToUpper()))
                    objRetry.ImageUrl = "../../Images/check3.png";
                else
                    objRetry.ImageUrl = "../../Images/delete3.png";

                TableCell tcAssign = (TableCell)dataItem["colAssign"];
                System.Web.UI.WebControls.Image objAssign = tcAssign.Controls[0] as System.Web.UI.WebControls.Image;

                if (dataItem["xAssign"].Text.ToUpper().Equals(Boolean.TrueString.ToUpper()))
                    objAssign.ImageUrl = "../../Images/check3.png";
                else
                    objAssign.ImageUrl = "../../Images/delete3.png";

                TableCell tcDelete = (TableCell)dataItem["colDelete"];
                System.Web.UI.WebControls.Image objDelete = tcDelete.Controls[0] as System.Web.UI.WebControls.Image;

                if (dataItem["xDelete"].Text.ToUpper().Equals(Boolean.TrueString.ToUpper()))
                    objDelete.ImageUrl = "../../Images/check3.png";
                else
                    objDelete.ImageUrl = "../../Images/delete3.png";

                TableCell tcApproval = (TableCell)dataItem["colApproval"];
                System.Web.UI.WebControls.Image objApproval = tcApproval.Controls[0] as System.Web.UI.WebControls.Image;

                if (dataItem["xApproval"].Text.ToUpper().Equals(Boolean.TrueString.ToUpper()))
                    objApproval.ImageUrl = "../../Images/check3.png";
                else
                    objApproval.ImageUrl = "../../Images/delete3.png";

                TableCell tcTracking = (TableCell)dataItem["colTracking"];
                System.Web.UI.WebControls.Image objTracking = tcTracking.Controls[0] as System.Web.UI.WebControls.Image;

                if (dataItem["xTracking"].Text.ToUpper().Equals(Boolean.TrueString.ToUpper()))
                    objTracking.ImageUrl = "../../Images/check3.png";
                else
                    objTracking.ImageUrl = "../../Images/delete3.png";

            }
        }       
        #endregion Delegation GridEvents
        #region Delegation ToolbarEvents
        /// <summary>
        /// Processes the events generated by the user's actions on the toolbar command buttons.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Every toolbar button's Value must be an integer matching a RadToolBarMethodType
            // member; a non-numeric Value throws FormatException, which this handler doesn't
            // catch.
            int i = Convert.ToInt32(e.Item.Value.Trim());

            switch (i)
            {
                // Refresh only rebinds, which reloads the rows through grdDelg_NeedDataSource.
                case (int)RadToolBarMethodType.Refresh:
                    grdDelg.Rebind();
                    break;
                // Delete removes the selected profiles and rebinds on its own; values that match
                // no case do nothing on the server.
                case (int)RadToolBarMethodType.Delete:
                    Delete();
                    break;

            }
        }
        #endregion Delegation ToolbarEvents
    }
}
