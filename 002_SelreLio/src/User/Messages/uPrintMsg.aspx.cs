/*
 * Implements a dialog that sends selected messages to a network printer. On first load it fills
 * the printer list from the user's printer profiles and the paper list from localized XML, adds a
 * leading default paper item and picks a banner default for the current printer. The toolbar
 * button with value 0 runs PrintNetwork. PrintNetwork reads message IDs from the hidden field,
 * applies any delegation and takes the printer profile ID from the printer value. It then calls
 * the single or list network print and closes the window through client script on success, or
 * shows a notification on failure.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

using Telerik.Web.UI;

using FXC3.BL;
using FXC3.BL.Data;
using FXC3.Entity;
using FXC3.BP;
using FXC3.BP.IF;
using FXC3.BP.IF.Dir;
using FXC3;
using FXC3.Log;


using log4net;
using FXC3.BP.IF.Retr;

namespace SelreLio.User.Messages
{
    /// <summary>
    /// User print message.
    /// </summary>
    public partial class uPrintMsg : SelreLio.SessionManagementBase
    {
        #region Members

        private long delegatorID = 0;
        private int delgProID = 0;

        #endregion

        #region Events

        /// <summary>
        /// Default page event handler.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // This is read on every request, postbacks included, because the fields reset each
            // request and PrintNetwork relies on them.
            if (Request.QueryString["delg"] != null)
            {
                delegatorID = Convert.ToInt64(Request.QueryString["delg"].Trim());
                delgProID = Convert.ToInt32(Request.QueryString["pro"].Trim());
            }

            if (!this.Page.IsPostBack)
            {
                ddlNetPrinter.DataSource = DataRetrieval.GetUserDataSources(authUser.UserID, RetrieveTypes.PrinterProfile);
                ddlPaperSize.LoadXml(Localize.PaperKindXml());

                // A missing resource falls back to fixed text; this "-1" item is selected by
                // default, and its value is passed unchanged as the paper size.
                String sText = (GetLocalResourceObject("itmZeroSel") == null ? "Network Printer Setting" : GetLocalResourceObject("itmZeroSel").ToString().Trim());
                ddlPaperSize.Items.Insert(0, new RadComboBoxItem(sText, "-1"));
                ddlPaperSize.SelectedIndex = 0;
                // Binding happens only after the paper list is prepared, so the banner handler
                // below sees a selected printer.
                ddlNetPrinter.DataBind();

                // With fewer than six items the fixed height is cleared so the dropdown sizes to
                // its content.
                if (ddlNetPrinter.Items.Count < 6)
                    ddlNetPrinter.Height = Unit.Empty;
                if (ddlPaperSize.Items.Count < 6)
                    ddlPaperSize.Height = Unit.Empty;

                // Called with nulls to set the banner default for the initially selected printer;
                // the handler does not read its arguments.
                ddlNetPrinter_SelectedIndexChanged(null, null);
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Sends the selected messages to the selected network printer.
        /// </summary>
        private void PrintNetwork()
        {
            try
            {
                List<Int64> lstMsgQueueIDItem = new List<Int64>();
                // hfData uses the same format as the download page: "101|x;102|y" gives [101,
                // 102]; a blank field gives an empty list.
                if (!String.IsNullOrWhiteSpace(hfData.Value.Trim()))
                {
                    String[] aData = hfData.Value.Trim().Split(';');

                    foreach (String s in aData)
                    {
                        if (String.IsNullOrWhiteSpace(s.Trim()))
                            continue;
                        String[] aMsgQueueIDItem = s.Trim().Split('|');
                        lstMsgQueueIDItem.Add(Convert.ToInt64(aMsgQueueIDItem[0].Trim()));
                    }
                }
                IUserManager um = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                // Here delegation applies only when the parsed delegator ID is positive.
                if (delegatorID > 0)
                {
                    um.DelegatorID = delegatorID;
                    um.DelgProfileID = delgProID;
                }
                
                String netPrinter = ddlNetPrinter.SelectedValue.Trim();
                // The printer value needs at least two '|' fields, and the second is the profile
                // ID, so "Laser|12" gives 12; otherwise the exception reaches the generic handler
                // below.
                Int32 printerProID = Convert.ToInt32(netPrinter.Trim().Split('|')[1]);

                // One ID allows page deselection and the message/transaction choice; zero or
                // several IDs take the list call.
                if (lstMsgQueueIDItem.Count == 1)
                {
                    Boolean isMsg = true;
                    if (Request.QueryString["isMsg"] != null)
                        isMsg = (Request.QueryString["isMsg"].Trim().ToLowerInvariant().Equals("true") ? true : false);

                    String deselect = string.Empty;
                    if (Request.QueryString["des"] != null)
                        deselect = Request.QueryString["des"].Trim();
                    List<int> lstDeSel = GetDeselectPageList(deselect);

                    if (isMsg)
                    {
                        um.PrintMsgNetwork(lstMsgQueueIDItem[0],
                                            printerProID,
                                            ddlPaperSize.SelectedValue.Trim(),
                                            Convert.ToBoolean(int.Parse(ddlBannerPg.SelectedValue.Trim())),
                                            lstDeSel);
                    }
                    else
                    {
                        um.PrintXsactNetwork(lstMsgQueueIDItem[0],
                                              printerProID,
                                              ddlPaperSize.SelectedValue.Trim(),
                                              Convert.ToBoolean(int.Parse(ddlBannerPg.SelectedValue.Trim())),
                                              lstDeSel);
                    }
                    
                }
                else 
                {
                    um.PrintMsgListNetwork(lstMsgQueueIDItem,
                                            printerProID,
                                            ddlPaperSize.SelectedValue.Trim(),
                                            Convert.ToBoolean(int.Parse(ddlBannerPg.SelectedValue.Trim())));
                }

                String sText = (GetLocalResourceObject("ResultPrintSuccess") == null ? "Selected message(s) printed to network printer." : GetLocalResourceObject("ResultPrintSuccess").ToString().Trim());
                // The client closeWindow function receives the success text and the 'ok' status.
                ajxManager.ResponseScripts.Add(String.Format("closeWindow('{0}','ok')", sText));
            }
            catch (FXCException ex)
            {
                // Application exceptions go through the shared handler, while any other exception
                // shows its raw message at the top right.
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Given "3;7" this returns [3, 7]; blank parts are skipped and non-numeric parts throw
        /// FormatException.
        /// </summary>
        private List<int> GetDeselectPageList(string deselectPages)
        {
            List<int> lst = new List<int>();
            String[] aSel = deselectPages.Split(';');
            foreach (String s in aSel)
            {
                if (String.IsNullOrWhiteSpace(s.Trim()))
                    continue;

                lst.Add(Convert.ToInt32(s.Trim()));
            }

            return lst;
        }
        #endregion

        #region Events: Handle Controls

        protected void ddlNetPrinter_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            String netPrinter = ddlNetPrinter.SelectedValue.Trim();
            if (!String.IsNullOrWhiteSpace(netPrinter))
            {
                // An empty selection is skipped; otherwise banner index 0 is chosen when the
                // printer profile allows banner pages, else index 1.
                Int32 printerProID = Convert.ToInt32(netPrinter.Trim().Split('|')[1]);

                if (DataRetrieval.GetPrinterAllowBannerPage(printerProID))
                    ddlBannerPg.SelectedIndex = 0;
                else
                    ddlBannerPg.SelectedIndex = 1;
            }

        }

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // The button Value must parse as an int or this throws; only 0 triggers printing, and
            // any other value does nothing.
            int menu = Convert.ToInt32((e.Item as RadToolBarButton).Value.Trim());
            switch (menu)
            {
                case 0:
                    this.PrintNetwork();
                    break;

                default:
                    break;
            }
        }

        #endregion
    }
}
