/*
 * Admin page that reads import settings from its form controls into an ImportUser object and sends
 * it, with the uploaded file bytes, to the admin manager's ImportUser call. Page_Load fills the
 * domain tree inside the ddlDomain combo box and, on the first request, the role and preferred
 * address type lists, then preselects the signed-in user's domain and that domain's default role.
 * Toolbar clicks go to Import or Reset, and a domain change through a node click or a "TV" AJAX
 * request reloads the default role. The import's result table is kept in Session under a new GUID
 * that is passed to the client, and a "CR" AJAX request removes that entry.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using Telerik.Web.UI;

using FXC3.Entity.Uti;
using FXC3.BP;
using FXC3.BP.IF.Local;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.BL.Data;


namespace SelreLio.Admin.Utilities
{
    public partial class Admin_Utilities_ImportUsers : AdminManagementBase
    {
        /// <summary>
        /// Domain tree held in the first item of ddlDomain; Page_Load sets it on every request, so
        /// handlers that run later in the request, such as ajxManager_AjaxRequest, can read it.
        /// </summary>
        private RadTreeView tvDomain;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs on postbacks too, because the field is not kept between requests and the
                // AJAX handler reads tvDomain.SelectedNode.
                tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                if (!Page.IsPostBack)
                {
                    // The tree and the lists are filled only on the first request, not on
                    // postbacks.
                    IXmlRetrieval domainProv = ProviderBP.CreateXmlRetrieval(authUser.DomainID); ;
                    tvDomain.LoadXml(domainProv.GetDomainList());
                    // The user's own domain is preselected only if the tree contains it; otherwise
                    // no node is selected.
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;

                    List<RetrieveTypes> typeList = new List<RetrieveTypes>();
                    typeList.Add(RetrieveTypes.UserRoleList);
                    typeList.Add(RetrieveTypes.AddrTypeList);

                    // The returned list follows the order of typeList, so index 0 is the role list
                    // and index 1 the address type list; swapping the Add calls would swap the two
                    // data sources.
                    List<IDictionary> selectionList = DataRetrieval.GetUserDataSources(authUser.UserID, typeList);

                    ddlUsrRole.DataSource = Localize.UserRoleList(selectionList[0]);
                    ddlPrefAddrType.DataSource = Localize.AddrTypeList(selectionList[1]);
                    // Binds the whole page, so both lists take their data here; the default role
                    // is chosen after the bind so the list already holds the value to select.
                    Page.DataBind();

                    IObjRetrieval objProvider = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    ddlUsrRole.SelectedValue = objProvider.GetDefaultUserRole(authUser.DomainID);
                }


            }
            catch (FXC3.FXCException fex)
            {
                // Application exceptions go to HandleException with the page's notification
                // control; any other exception is rethrown.
                HandleException(fex, notification);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Reports back through the notification control. Stops with a message when no import file
        /// is uploaded, or when a custom header is chosen without a header file. A conversion
        /// error, such as a non-numeric route priority, falls into the generic catch, and its
        /// message is shown.
        /// </summary>
        private void Import()
        {
            try
            {
                string localText = string.Empty;
                if (fuImptFile.HasFile)
                {
                    // This local variable hides the field and is read again from the combo box
                    // item.
                    RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");

                    ImportUser info = new ImportUser();
                    info.FileType = Convert.ToInt32(ddlFileType.SelectedValue.Trim());
                    info.ImportFileBytes = fuImptFile.FileBytes;
                    // The list value is parsed as a short and any nonzero value becomes true, so
                    // "1" gives true and "0" gives false; NOR, NOS and IsExtAuth are read the same
                    // way.
                    info.UseDefaultHeader = Convert.ToBoolean(Convert.ToInt16(ddlHdrFormat.SelectedValue.Trim()));
                    info.DomainID = Convert.ToInt64(tvDomain.SelectedValue.Trim());
                    info.DefaultRole = Convert.ToInt32(ddlUsrRole.SelectedValue.Trim());
                    info.DefaultPwd = txtUsrPwd.Text.Trim();
                    info.NOR = Convert.ToBoolean(Convert.ToInt16(ddlNOR.SelectedValue.Trim()));
                    info.NOS = Convert.ToBoolean(Convert.ToInt16(ddlNOS.SelectedValue.Trim()));
                    info.AttachFormat = ddlFAFormat.SelectedValue.Trim();
                    info.PreferAddrTypeID = Convert.ToInt32(ddlPrefAddrType.SelectedValue.Trim());
                    info.RouteField = ddlRouteField.SelectedValue.Trim();
                    info.PrefixAppendRoute = txtPreAppendRoute.Text.Trim();
                    info.RoutePriority = Convert.ToInt32(txtRoutePriority.Text.Trim());
                    info.IsExtAuth = Convert.ToBoolean(Convert.ToInt16(ddlExtAuth.SelectedValue.Trim()));
                    // An empty route-length box gives 0 instead of a conversion error.
                    info.RouteLength = string.IsNullOrWhiteSpace(txtRouteLen.Text.Trim()) ? 0 : Convert.ToInt32(txtRouteLen.Text.Trim());

                    // Delimited files need a delimiter and the has-header flag; every other file
                    // type uses a table name instead.
                    if (info.FileType == (int)FileType.Delimited)
                    {
                        // Choosing "CUSTOM", in any letter case, takes the delimiter typed into
                        // txtCustDeliFormat; otherwise the list value itself is the delimiter
                        // format.
                        if (ddlDeliFormat.SelectedValue.Trim().ToUpperInvariant().Equals("CUSTOM"))
                            info.DelimiterFormat = txtCustDeliFormat.Text.Trim();
                        else
                            info.DelimiterFormat = ddlDeliFormat.SelectedValue.Trim();

                        info.HasHeader = Convert.ToBoolean(int.Parse(ddlHasHdr.SelectedValue.Trim()));
                    }
                    else
                    {
                        info.TableName = txtTblNm.Text.Trim();
                    }

                    // Without the default header, a control file holding the custom header must be
                    // uploaded, or the method returns before the admin manager is created.
                    if (!info.UseDefaultHeader)
                    {
                        if (fuCtrlFile.HasFile)
                            info.CustomHeader = fuCtrlFile.FileBytes;
                        else
                        {
                            // If the resource key is missing, a built-in English message is used
                            // instead; every notification text on the page follows this pattern.
                            localText = GetLocalResourceObject("ResultNoCustHdrFileErr") == null ? "No custom header file is attached!" : GetLocalResourceObject("ResultNoCustHdrFileErr").ToString();
                            notification.SetNotification(localText, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                            return;
                        }
                    }

                    IAdminManager adminManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);

                    DataTable result = adminManager.ImportUser(info);

                    notification.SetNotification(GetLocalResourceObject("ResultImport") == null ? "Import is done." : GetLocalResourceObject("ResultImport").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    // The result table is stored in Session under a fresh GUID, and the same GUID
                    // is handed to the client-side showResultWin script; a later "CR" AJAX request
                    // carrying that GUID removes the entry.
                    Guid guid = Guid.NewGuid();
                    Session[guid.ToString()] = result;
                    this.ajxManager.ResponseScripts.Add(string.Format("showResultWin('{0}')", guid.ToString()));
                }
                else
                {
                    localText = GetLocalResourceObject("ResultNoImptFileErr") == null ? "No import file is attached!" : GetLocalResourceObject("ResultNoImptFileErr").ToString();
                    notification.SetNotification(localText, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
            }
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Sets most lists back to their first item, clears the text boxes, reselects the user's
        /// own domain and loads that domain's default role. The role lookup reads
        /// tvDomain.SelectedValue, so it depends on the preselection below having found a node.
        /// </summary>
        private void Reset()
        {
            RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");

            if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;

            ddlHdrFormat.SelectedIndex = 0;
            ddlHasHdr.SelectedIndex = 0;
            ddlFileType.SelectedIndex = 0;
            ddlDeliFormat.SelectedIndex = 0;
            txtCustDeliFormat.Text = string.Empty;
            txtUsrPwd.Text = string.Empty;

            IObjRetrieval objProvider = ProviderBP.CreateObjRetrieval(authUser.UserID);
            ddlUsrRole.SelectedValue = objProvider.GetDefaultUserRole(Convert.ToInt64(tvDomain.SelectedValue.Trim()));

            ddlFAFormat.SelectedIndex = 0;
            ddlPrefAddrType.SelectedIndex = 0;
            ddlNOR.SelectedIndex = 0;
            ddlNOS.SelectedIndex = 0;
            ddlExtAuth.SelectedIndex = 0;

            ddlRouteField.SelectedIndex = 0;
            txtRouteLen.Text = string.Empty;
            txtPreAppendRoute.Text = string.Empty;
            txtRoutePriority.Text = string.Empty;
        }

        /// <summary>
        /// The clicked node's value is the domain ID whose default role is selected in ddlUsrRole.
        /// </summary>
        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            try
            {
                IObjRetrieval objProvider = ProviderBP.CreateObjRetrieval(authUser.UserID);
                ddlUsrRole.SelectedValue = objProvider.GetDefaultUserRole(long.Parse(e.Node.Value));
            }
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// The button's Value holds a numeric operation ID that is compared with SysResource
        /// values; any ID other than import or reset does nothing.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int opID = Convert.ToInt32(e.Item.Value.Trim());
            switch (opID)
            {
                case (int)SysResource.OP_MENU_IMPT:
                    Import();
                    break;
                case (int)SysResource.OP_MENU_RST:
                    Reset();
                    break;
            }

        }

        /// <summary>
        /// Dispatches on the argument's prefix, in any letter case: "CR" followed by a GUID drops
        /// the Session entry that Import created, and "TV" reloads the default role for the tree's
        /// selected node.
        /// </summary>
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument.Trim().ToUpperInvariant().StartsWith("CR"))
            {
                // Removes the two-letter prefix and the surrounding spaces to get the Session key.
                string guid = e.Argument.Trim().Remove(0, "CR".Length).Trim();
                if (Session[guid] != null)
                {
                    Session[guid] = null;
                    Session.Remove(guid);
                }
            }
            else if (e.Argument.Trim().ToUpperInvariant().StartsWith("TV"))
            {
                try
                {
                    IObjRetrieval objProvider = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    ddlUsrRole.SelectedValue = objProvider.GetDefaultUserRole(long.Parse(tvDomain.SelectedNode.Value));                    
                }
                catch (FXC3.FXCException fex)
                {
                    HandleException(fex, notification);
                }
                catch (System.Exception ex)
                {
                    notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
            }
        }
    }
}
