/*
 * Edits one domain's user-permission settings, where each setting is a dropdown value paired with
 * a checkbox and stored as a DomainConfig keyed by a config ID string. On first load the page
 * fills the domain tree and option lists, binds them, selects the signed-in admin's domain and
 * reads that domain's settings into the controls through PopulateField. Clicking another domain
 * node reloads the controls for that node. The toolbar's two buttons gather every control into a
 * list through GetDmnConfig and GetDmnCfg, then either save it for the selected domain or apply it
 * to all domains. GetDmnConfig and PopulateField use the same set of config IDs, so a new setting
 * has to be added to both.
 */
using SelreLio.Common;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using FXC3.BP.IF.Dir;
using FXC3.BP;
using Telerik.Web.UI;
using FXC3.BL.Data;
using FXC3.Entity.Cfg;
using FXC3.BP.IF.Retr;
using FXC3.BP.Retr;

namespace SelreLio.Admin.DmnSetting
{
	
	public partial class Admin_DmnSetting_UserPermissionForm : AdminManagementBase
    {
		#region Event

		/// <summary>
		/// Setup runs only on the first request. On postbacks the trees, lists, selections and
		/// checkboxes keep their contents through view state, so a toolbar click reads whatever the
		/// user changed.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			try
			{
				if (!Page.IsPostBack)
				{
                    // The retrieval is built from the admin's own domain ID, and the XML it
                    // returns fills the domain tree.
                    IXmlRetrieval retrieval = new XmlRetrieval((long)authUser.DomainID);

                   	//Domain
					RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
					// The tree sits inside the dropdown's first item template, so it is reached
					// through FindControl here, in GetDmnCfg and in GetDmnConfig.
					tvDomain.LoadXml(retrieval.GetDomainList());
                    

					//User option
					ddlPersonalFolderLevel.LoadContentFile("~\\Common\\Xml\\FolderLevel.xml");
					// The three size dropdowns load the same Localize.SizeXml content, so their
					// item values share one format for the MAXBYTES and QUOTA keys.
					ddlFwdEmlAttMaxSize.LoadXml(Localize.SizeXml());
					ddlSendEmlAttachSize.LoadXml(Localize.SizeXml());					
					ddlDocQuota.LoadXml(Localize.SizeXml());

                    //Bug Fix 277 use GetUserDataSources method
                    RetrieveTypes types = RetrieveTypes.FaxType;
                    // The data sources are fetched for the current user ID with the fax retrieve
                    // type, and both role lists below are built from them.
                    IDictionary sources = FXC3.BL.Data.DataRetrieval.GetUserDataSources((long)authUser.UserID, types);
                    

                    //User setting
                    ddlDefaultUserPriv.DataSource = Localize.UserRoleList(sources);
                    // The two role dropdowns get separate lists built from the same sources, so
                    // they offer the same role items.
                    ddlMinReqEditPriv.DataSource = Localize.UserRoleList(sources);

					// Binding here puts the role items into both dropdowns before PopulateField
					// sets their selected values from the stored config.
					Page.DataBind();

					//Set selected node
					if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
						tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;

					//Get object value
					PopulateField(tvDomain.SelectedNode.Value);

				}
			}
			catch (FXC3.FXCException ex)
			{
				// Platform exceptions go to the shared handler with the page's notification
				// control.
				HandleException(ex, notification);
			}
			catch (Exception ex)
			{
				// Other exceptions are rethrown here. The remaining handlers in this page show
				// them as a notification instead.
				throw ex;
			}
		}

		/// <summary>
		/// When val is 1, the collected settings are saved for the domain selected in the tree. Any
		/// other value sends them to ApplyToAll. tlbMenu_ButtonClick passes only 1 or 2.
		/// </summary>
		private void Save(int val)
		{
			try
			{
				string resultMsg;

				IObjRetrieval objRetrieval = ProviderBP.CreateObjRetrieval(authUser.UserID);
				// The admin manager is created with the acting user's ID and IP address.
				IAdminManager adminManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
				List<DomainConfig> dmnCfgList = GetDmnConfig();
				// GetDmnConfig returns an empty list only after it has already shown an error, so
				// Save returns quietly and no second message or save call follows.
				if (dmnCfgList.Count == 0)
					return;

				if (val == 1)
				{
					adminManager.SaveSetting(DomainConfigType.UserPermission, dmnCfgList);
					// If the local resource is missing, the English fallback text is used.
					// Otherwise the resource text is trimmed.
					resultMsg = (GetLocalResourceObject("ResultSaved") == null) ? "Setting is updated." : GetLocalResourceObject("ResultSaved").ToString().Trim();
				}
				else
				{
					adminManager.ApplyToAll(DomainConfigType.UserPermission, dmnCfgList);
					resultMsg = (GetLocalResourceObject("ResultSavedAll") == null) ? "Setting is applied to all domains." : GetLocalResourceObject("ResultSavedAll").ToString().Trim();
				}

				// Success is shown with the ok icon at the top right. The same -5, 5 offsets are
				// used by every notification in this page.
				notification.SetNotification(resultMsg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
			}
			catch (FXC3.FXCException ex)
			{
				HandleException(ex, notification);
			}
			catch (Exception ex)
			{
				// Non-platform failures show the raw exception message with the delete icon.
				notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
			}
		}

		#endregion

		#region Support Method

		/// <summary>
		/// The domain ID is read from the tree's current selection on every call, so all entries
		/// built in one GetDmnConfig pass carry the same domain. A non-numeric selected value makes
		/// Convert.ToInt64 throw, and the caller's handler turns that into a notification and an
		/// empty list.
		/// </summary>
		private DomainConfig GetDmnCfg(string cfgID, string cfgValue, bool isSet)
		{
			RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
			long dmnID = Convert.ToInt64(tvDomain.SelectedValue);

			DomainConfig config = new DomainConfig()
			{
				DomainID = dmnID,
				ConfigID = cfgID,
				ConfigValue = cfgValue,
				IsSet = isSet
            };

			return config;
		}

		/// <summary>
		/// Builds one DomainConfig per setting: 17 user, 10 receive-forward, 12 send, 1 forward and
		/// 2 document entries, 42 in all. Each entry pairs a dropdown's SelectedValue with its
		/// checkbox state. The list order follows the add calls below.
		/// </summary>
		private List<DomainConfig> GetDmnConfig()
		{
			try
			{
				RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");

				// The list is filled completely before it is returned. Any exception partway
				// through discards the partial list, and the caller gets an empty one instead.
				List<DomainConfig> cfgList = new List<DomainConfig>();

				//User
				cfgList.Add(GetDmnCfg("USER.AUTO.LOGON", ddlAutoLogon.SelectedValue, chkAutoLogon.Checked));
				// The IDs are written in upper case, which is the form GetCfgValue and GetCfgIsSet
				// need when PopulateField reads them back.
				cfgList.Add(GetDmnCfg("USER.MSG.ASSIGN", ddlAssignMsg.SelectedValue, chkAssignMsg.Checked));
				cfgList.Add(GetDmnCfg("USER.MSG.DELETE.PERMANENT.ALLOW", ddlDeltMsgPermanent.SelectedValue, chkDeltMsgPermanent.Checked));
				cfgList.Add(GetDmnCfg("USER.OPTION.SET", ddlDefaultUserPriv.SelectedValue, chkDefaultUserPriv.Checked));
				cfgList.Add(GetDmnCfg("USER.EXCHANGE.INTEGRATION.ENABLE", ddlEnableExchangeAddrBkIntegration.SelectedValue, chkEnableExchangeAddrBkIntegration.Checked));
				cfgList.Add(GetDmnCfg("USER.BROADCAST.ALLOW", ddlAllowSndBroadcastMsg.SelectedValue, chkAllowSndBroadcastMsg.Checked));
				cfgList.Add(GetDmnCfg("USER.DELEGATION.ALLOW", ddlAllowMsgDelegation.SelectedValue, chkAllowMsgDelegation.Checked));
				cfgList.Add(GetDmnCfg("USER.MSG.AUTO.RESUME.ON", ddlAllowMsgAutoResume.SelectedValue, chkAllowMsgAutoResume.Checked));
				cfgList.Add(GetDmnCfg("USER.MSG.HISTORY.VIEW.ALLOW", ddlAllowViewMsgHistory.SelectedValue, chkAllowViewMsgHistory.Checked));
				cfgList.Add(GetDmnCfg("USER.ADDRBOOK.EDIT", ddlAllowABEdit.SelectedValue, chkAllowABEdit.Checked));
				cfgList.Add(GetDmnCfg("USER.ADDRBOOK.EDIT.PRIV", ddlMinReqEditPriv.SelectedValue, chkMinReqEditPriv.Checked));
				cfgList.Add(GetDmnCfg("USER.P.FOLDER.LEVEL.ALLOW", ddlPersonalFolderLevel.SelectedValue, chkPersonalFolderLevel.Checked));
				cfgList.Add(GetDmnCfg("USER.MSG.RECEIVE.SUCCESS", ddlAllowNotiWhenMRS.SelectedValue, chkAllowNotiWhenMRS.Checked));
				cfgList.Add(GetDmnCfg("USER.MSG.RECEIVE.FAIL", ddlAllowNotiWhenMRF.SelectedValue, chkAllowNotiWhenMRF.Checked));
				cfgList.Add(GetDmnCfg("USER.MSG.SEND.SUCCESS", ddlAllowNotiWhenMSS.SelectedValue, chkAllowNotiWhenMSS.Checked));
				cfgList.Add(GetDmnCfg("USER.MSG.SEND.FAIL", ddlAllowNotiWhenMSF.SelectedValue, chkAllowNotiWhenMSF.Checked));
				cfgList.Add(GetDmnCfg("USER.MSG.SEND.BATCH", ddlMSB.SelectedValue, chkMSB.Checked));

				//Recv.CTRL.USER
				cfgList.Add(GetDmnCfg("RECV.CTRL.USER.FORWARD.ON", ddlFwdOn.SelectedValue, chkFwdOn.Checked));
				// In this group and the send group, the same numeric suffix goes with the same
				// kind of control: _2 with the Fax controls, _9 with RawFax, _1 with Eml, _3 with
				// Http, _4 with Ftp, _5 with File and _6 with Print.
				cfgList.Add(GetDmnCfg("RECV.CTRL.USER.FORWARD_2", ddlFwdFax.SelectedValue, chkFwdFax.Checked));
				cfgList.Add(GetDmnCfg("RECV.CTRL.USER.FORWARD_9", ddlFwdRawFax.SelectedValue, chkFwdRawFax.Checked));
				cfgList.Add(GetDmnCfg("RECV.CTRL.USER.FORWARD_1", ddlFwdEml.SelectedValue, chkFwdEml.Checked));
				cfgList.Add(GetDmnCfg("RECV.CTRL.USER.FORWARD.ATTACH_1", ddlFwdEmlAtt.SelectedValue, chkFwdEmlAtt.Checked));
				// The stored value is the item value from the size list that Page_Load loaded from
				// Localize.SizeXml.
				cfgList.Add(GetDmnCfg("RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1", ddlFwdEmlAttMaxSize.SelectedValue, chkFwdEmlAttMaxSize.Checked));
				cfgList.Add(GetDmnCfg("RECV.CTRL.USER.FORWARD_6", ddlFwdPrint.SelectedValue, chkFwdPrint.Checked));
				cfgList.Add(GetDmnCfg("RECV.CTRL.USER.FORWARD_3", ddlFwdHttp.SelectedValue, chkFwdHttp.Checked));
				cfgList.Add(GetDmnCfg("RECV.CTRL.USER.FORWARD_4", ddlFwdFtp.SelectedValue, chkFwdFtp.Checked));
				cfgList.Add(GetDmnCfg("RECV.CTRL.USER.FORWARD_5", ddlFwdFile.SelectedValue, chkFwdFile.Checked));

				//Send.CTRL.USER
				cfgList.Add(GetDmnCfg("SEND.CTRL.USER.ON", ddlSendOn.SelectedValue, chkSendOn.Checked));
				cfgList.Add(GetDmnCfg("SEND.CTRL.USER_2", ddlSendFax.SelectedValue, chkSendFax.Checked));
				cfgList.Add(GetDmnCfg("SEND.CTRL.USER_2.INTL", ddlSendFaxIntl.SelectedValue, chkSendFaxIntl.Checked));
				cfgList.Add(GetDmnCfg("SEND.CTRL.USER_2.COLOR", ddlSendFaxColor.SelectedValue, chkSendFaxColor.Checked));
				cfgList.Add(GetDmnCfg("SEND.CTRL.USER_9", ddlSendRawFax.SelectedValue, chkSendRawFax.Checked));
				cfgList.Add(GetDmnCfg("SEND.CTRL.USER_1", ddlSendEml.SelectedValue, chkSendEml.Checked));
				cfgList.Add(GetDmnCfg("SEND.CTRL.USER.ATTACH_1", ddlSendEmlAttach.SelectedValue, chkSendEmlAttach.Checked));
				cfgList.Add(GetDmnCfg("SEND.CTRL.USER.ATTACH.MAXBYTES_1", ddlSendEmlAttachSize.SelectedValue, chkSendEmlAttachSize.Checked));
				cfgList.Add(GetDmnCfg("SEND.CTRL.USER_3", ddlSendHttp.SelectedValue, chkSendHttp.Checked));
				cfgList.Add(GetDmnCfg("SEND.CTRL.USER_4", ddlSendFtp.SelectedValue, chkSendFtp.Checked));
				cfgList.Add(GetDmnCfg("SEND.CTRL.USER_5", ddlSendFile.SelectedValue, chkSendFile.Checked));
				cfgList.Add(GetDmnCfg("SEND.CTRL.USER_6", ddlSendPrint.SelectedValue, chkSendPrint.Checked));

				//Forward.CTRL.USER
				cfgList.Add(GetDmnCfg("FORWARD.CTRL.USER.ON", ddlFwdUsrOn.SelectedValue, chkFwdUsrOn.Checked));

				//Doc.CTRL.USER
				cfgList.Add(GetDmnCfg("DOC.CTRL.USER.UPLOAD.ALLOW", ddlAllowDoc.SelectedValue, chkAllowDoc.Checked));
				// The quota value also comes from the size list, in the same form as the two
				// MAXBYTES entries.
				cfgList.Add(GetDmnCfg("DOC.CTRL.USER.UPLOAD.QUOTA", ddlDocQuota.SelectedValue, chkDocQuota.Checked));

				return cfgList;
			}
			catch (FXC3.FXCException ex)
			{
				HandleException(ex, notification);
				// An empty list tells Save that an error has already been reported and nothing
				// should be saved.
				return new List<DomainConfig>();
			}
			catch (Exception ex)
			{
				notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
				// Same empty-list result as above, after showing the raw message.
				return new List<DomainConfig>();
			}
		}

		/// <summary>
		/// Called from Page_Load with the selected node's value and from tvDomain_NodeClick with
		/// the clicked node's value. The domain ID arrives as the node's string value and is
		/// converted to a long before the lookup. Each dropdown and checkbox is set from the config
		/// of the same ID that GetDmnConfig writes for it.
		/// </summary>
		private void PopulateField(string dmnID)
		{
			try
			{
				// The retrieval is created for the acting user, and it returns the UserPermission
				// configs of the requested domain.
				IObjRetrieval objRetrieval = ProviderBP.CreateObjRetrieval(authUser.UserID);
				// Every key read below is looked up in this list. A missing ID clears that field's
				// selection and unchecks its checkbox, and the remaining assignments still run.
				List<DomainConfig> dmnCfgList = objRetrieval.GetDomainConfigList(DomainConfigType.UserPermission, Convert.ToInt64(dmnID));

				//User
				ddlAutoLogon.SelectedValue = GetCfgValue(dmnCfgList, "USER.AUTO.LOGON");
				chkAutoLogon.Checked = GetCfgIsSet(dmnCfgList, "USER.AUTO.LOGON");

				ddlAssignMsg.SelectedValue = GetCfgValue(dmnCfgList, "USER.MSG.ASSIGN");
				chkAssignMsg.Checked = GetCfgIsSet(dmnCfgList, "USER.MSG.ASSIGN");

				ddlDeltMsgPermanent.SelectedValue = GetCfgValue(dmnCfgList, "USER.MSG.DELETE.PERMANENT.ALLOW");
				chkDeltMsgPermanent.Checked = GetCfgIsSet(dmnCfgList, "USER.MSG.DELETE.PERMANENT.ALLOW");

				// The items of this dropdown are the role list bound in Page_Load, so the stored
				// value is matched against those role items.
				ddlDefaultUserPriv.SelectedValue = GetCfgValue(dmnCfgList, "USER.OPTION.SET");
				chkDefaultUserPriv.Checked = GetCfgIsSet(dmnCfgList, "USER.OPTION.SET");

				ddlEnableExchangeAddrBkIntegration.SelectedValue = GetCfgValue(dmnCfgList, "USER.EXCHANGE.INTEGRATION.ENABLE");
				chkEnableExchangeAddrBkIntegration.Checked = GetCfgIsSet(dmnCfgList, "USER.EXCHANGE.INTEGRATION.ENABLE");

				ddlAllowSndBroadcastMsg.SelectedValue = GetCfgValue(dmnCfgList, "USER.BROADCAST.ALLOW");
				chkAllowSndBroadcastMsg.Checked = GetCfgIsSet(dmnCfgList, "USER.BROADCAST.ALLOW");

				ddlAllowMsgDelegation.SelectedValue = GetCfgValue(dmnCfgList, "USER.DELEGATION.ALLOW");
				chkAllowMsgDelegation.Checked = GetCfgIsSet(dmnCfgList, "USER.DELEGATION.ALLOW");

				ddlAllowMsgAutoResume.SelectedValue = GetCfgValue(dmnCfgList, "USER.MSG.AUTO.RESUME.ON");
				chkAllowMsgAutoResume.Checked = GetCfgIsSet(dmnCfgList, "USER.MSG.AUTO.RESUME.ON");

				ddlAllowViewMsgHistory.SelectedValue = GetCfgValue(dmnCfgList, "USER.MSG.HISTORY.VIEW.ALLOW");
				chkAllowViewMsgHistory.Checked = GetCfgIsSet(dmnCfgList, "USER.MSG.HISTORY.VIEW.ALLOW");

				ddlAllowABEdit.SelectedValue = GetCfgValue(dmnCfgList, "USER.ADDRBOOK.EDIT");
				chkAllowABEdit.Checked = GetCfgIsSet(dmnCfgList, "USER.ADDRBOOK.EDIT");

				// This dropdown also uses the bound role list, built from the same sources as the
				// default-privilege list.
				ddlMinReqEditPriv.SelectedValue = GetCfgValue(dmnCfgList, "USER.ADDRBOOK.EDIT.PRIV");
				chkMinReqEditPriv.Checked = GetCfgIsSet(dmnCfgList, "USER.ADDRBOOK.EDIT.PRIV");

				// The items here come from FolderLevel.xml, which Page_Load loads into this
				// dropdown.
				ddlPersonalFolderLevel.SelectedValue = GetCfgValue(dmnCfgList, "USER.P.FOLDER.LEVEL.ALLOW");
				chkPersonalFolderLevel.Checked = GetCfgIsSet(dmnCfgList, "USER.P.FOLDER.LEVEL.ALLOW");

				ddlAllowNotiWhenMRS.SelectedValue = GetCfgValue(dmnCfgList, "USER.MSG.RECEIVE.SUCCESS");
				chkAllowNotiWhenMRS.Checked = GetCfgIsSet(dmnCfgList, "USER.MSG.RECEIVE.SUCCESS");

				ddlAllowNotiWhenMRF.SelectedValue = GetCfgValue(dmnCfgList, "USER.MSG.RECEIVE.FAIL");
				chkAllowNotiWhenMRF.Checked = GetCfgIsSet(dmnCfgList, "USER.MSG.RECEIVE.FAIL");

				ddlAllowNotiWhenMSS.SelectedValue = GetCfgValue(dmnCfgList, "USER.MSG.SEND.SUCCESS");
				chkAllowNotiWhenMSS.Checked = GetCfgIsSet(dmnCfgList, "USER.MSG.SEND.SUCCESS");

				ddlAllowNotiWhenMSF.SelectedValue = GetCfgValue(dmnCfgList, "USER.MSG.SEND.FAIL");
				chkAllowNotiWhenMSF.Checked = GetCfgIsSet(dmnCfgList, "USER.MSG.SEND.FAIL");

				ddlMSB.SelectedValue = GetCfgValue(dmnCfgList, "USER.MSG.SEND.BATCH");
				chkMSB.Checked = GetCfgIsSet(dmnCfgList, "USER.MSG.SEND.BATCH");

				//Recv.CTRL.USER
				ddlFwdOn.SelectedValue = GetCfgValue(dmnCfgList, "RECV.CTRL.USER.FORWARD.ON");
				chkFwdOn.Checked = GetCfgIsSet(dmnCfgList, "RECV.CTRL.USER.FORWARD.ON");

				ddlFwdFax.SelectedValue = GetCfgValue(dmnCfgList, "RECV.CTRL.USER.FORWARD_2");
				chkFwdFax.Checked = GetCfgIsSet(dmnCfgList, "RECV.CTRL.USER.FORWARD_2");

				ddlFwdRawFax.SelectedValue = GetCfgValue(dmnCfgList, "RECV.CTRL.USER.FORWARD_9");
				chkFwdRawFax.Checked = GetCfgIsSet(dmnCfgList, "RECV.CTRL.USER.FORWARD_9");

				ddlFwdEml.SelectedValue = GetCfgValue(dmnCfgList, "RECV.CTRL.USER.FORWARD_1");
				chkFwdEml.Checked = GetCfgIsSet(dmnCfgList, "RECV.CTRL.USER.FORWARD_1");

				ddlFwdEmlAtt.SelectedValue = GetCfgValue(dmnCfgList, "RECV.CTRL.USER.FORWARD.ATTACH_1");
				chkFwdEmlAtt.Checked = GetCfgIsSet(dmnCfgList, "RECV.CTRL.USER.FORWARD.ATTACH_1");

				// This size value is matched against the Localize.SizeXml items that Page_Load
				// loaded.
				ddlFwdEmlAttMaxSize.SelectedValue = GetCfgValue(dmnCfgList, "RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1");
				chkFwdEmlAttMaxSize.Checked = GetCfgIsSet(dmnCfgList, "RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1");

				ddlFwdPrint.SelectedValue = GetCfgValue(dmnCfgList, "RECV.CTRL.USER.FORWARD_6");
				chkFwdPrint.Checked = GetCfgIsSet(dmnCfgList, "RECV.CTRL.USER.FORWARD_6");

				ddlFwdHttp.SelectedValue = GetCfgValue(dmnCfgList, "RECV.CTRL.USER.FORWARD_3");
				chkFwdHttp.Checked = GetCfgIsSet(dmnCfgList, "RECV.CTRL.USER.FORWARD_3");

				ddlFwdFtp.SelectedValue = GetCfgValue(dmnCfgList, "RECV.CTRL.USER.FORWARD_4");
				chkFwdFtp.Checked = GetCfgIsSet(dmnCfgList, "RECV.CTRL.USER.FORWARD_4");

				ddlFwdFile.SelectedValue = GetCfgValue(dmnCfgList, "RECV.CTRL.USER.FORWARD_5");
				chkFwdFile.Checked = GetCfgIsSet(dmnCfgList, "RECV.CTRL.USER.FORWARD_5");

				//Send.CTRL.USER
				ddlSendOn.SelectedValue = GetCfgValue(dmnCfgList, "SEND.CTRL.USER.ON");
				chkSendOn.Checked = GetCfgIsSet(dmnCfgList, "SEND.CTRL.USER.ON");

				ddlSendFax.SelectedValue = GetCfgValue(dmnCfgList, "SEND.CTRL.USER_2");
				chkSendFax.Checked = GetCfgIsSet(dmnCfgList, "SEND.CTRL.USER_2");

				ddlSendFaxIntl.SelectedValue = GetCfgValue(dmnCfgList, "SEND.CTRL.USER_2.INTL");
				chkSendFaxIntl.Checked = GetCfgIsSet(dmnCfgList, "SEND.CTRL.USER_2.INTL");

				ddlSendFaxColor.SelectedValue = GetCfgValue(dmnCfgList, "SEND.CTRL.USER_2.COLOR");
				chkSendFaxColor.Checked = GetCfgIsSet(dmnCfgList, "SEND.CTRL.USER_2.COLOR");

				ddlSendRawFax.SelectedValue = GetCfgValue(dmnCfgList, "SEND.CTRL.USER_9");
				chkSendRawFax.Checked = GetCfgIsSet(dmnCfgList, "SEND.CTRL.USER_9");

				ddlSendEml.SelectedValue = GetCfgValue(dmnCfgList, "SEND.CTRL.USER_1");
				chkSendEml.Checked = GetCfgIsSet(dmnCfgList, "SEND.CTRL.USER_1");

				ddlSendEmlAttach.SelectedValue = GetCfgValue(dmnCfgList, "SEND.CTRL.USER.ATTACH_1");
				chkSendEmlAttach.Checked = GetCfgIsSet(dmnCfgList, "SEND.CTRL.USER.ATTACH_1");

				// This one is matched against the same size items as the forward attachment limit.
				ddlSendEmlAttachSize.SelectedValue = GetCfgValue(dmnCfgList, "SEND.CTRL.USER.ATTACH.MAXBYTES_1");
				chkSendEmlAttachSize.Checked = GetCfgIsSet(dmnCfgList, "SEND.CTRL.USER.ATTACH.MAXBYTES_1");

				ddlSendHttp.SelectedValue = GetCfgValue(dmnCfgList, "SEND.CTRL.USER_3");
				chkSendHttp.Checked = GetCfgIsSet(dmnCfgList, "SEND.CTRL.USER_3");

				ddlSendFtp.SelectedValue = GetCfgValue(dmnCfgList, "SEND.CTRL.USER_4");
				chkSendFtp.Checked = GetCfgIsSet(dmnCfgList, "SEND.CTRL.USER_4");

				ddlSendFile.SelectedValue = GetCfgValue(dmnCfgList, "SEND.CTRL.USER_5");
				chkSendFile.Checked = GetCfgIsSet(dmnCfgList, "SEND.CTRL.USER_5");

				ddlSendPrint.SelectedValue = GetCfgValue(dmnCfgList, "SEND.CTRL.USER_6");
				chkSendPrint.Checked = GetCfgIsSet(dmnCfgList, "SEND.CTRL.USER_6");

				//Forward.CTRL.USER
				ddlFwdUsrOn.SelectedValue = GetCfgValue(dmnCfgList, "FORWARD.CTRL.USER.ON");
				chkFwdUsrOn.Checked = GetCfgIsSet(dmnCfgList, "FORWARD.CTRL.USER.ON");

				//Doc.CTRL.USER
				ddlAllowDoc.SelectedValue = GetCfgValue(dmnCfgList, "DOC.CTRL.USER.UPLOAD.ALLOW");
				chkAllowDoc.Checked = GetCfgIsSet(dmnCfgList, "DOC.CTRL.USER.UPLOAD.ALLOW");

				// The quota is matched against the third size list loaded in Page_Load.
				ddlDocQuota.SelectedValue = GetCfgValue(dmnCfgList, "DOC.CTRL.USER.UPLOAD.QUOTA");
				chkDocQuota.Checked = GetCfgIsSet(dmnCfgList, "DOC.CTRL.USER.UPLOAD.QUOTA");
			}
			catch (FXC3.FXCException ex)
			{
				// A failure stops the remaining assignments, so controls after the failing line
				// keep their earlier values.
				HandleException(ex, notification);
			}
			catch (Exception ex)
			{
				// Other failures, including a domain ID string that does not convert to a long,
				// are shown as a notification.
				notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
			}
		}

		private string GetCfgValue(List<DomainConfig> cfgList, string cfgID)
		{
			// Stored IDs are upper-cased with the invariant culture and then compared ordinally,
			// so cfgID must be passed in upper case or it never matches. When no entry matches,
			// Find returns the default DomainConfig and null is returned to clear the selection.
			DomainConfig cfg = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals(cfgID));
			// A null result clears the dropdown's selection for settings the domain does not
			// store.
			return (cfg == null) ? null : cfg.ConfigValue;
		}

		private bool GetCfgIsSet(List<DomainConfig> cfgList, string cfgID)
		{
			// Same lookup rule as GetCfgValue: cfgID must be upper case, and a missing ID yields
			// the default DomainConfig, in which case false is returned instead of a stored flag.
			DomainConfig cfg = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals(cfgID));
			// A missing setting shows its checkbox unchecked.
			return (cfg == null) ? false : cfg.IsSet;
		}

		#endregion

		#region Event

		/// <summary>
		/// Reloads the controls for the clicked domain. Save later reads the domain from the tree's
		/// SelectedValue, not from this event's node.
		/// </summary>
		protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
		{
			try
			{
				// The node's string value is passed through unchanged, and PopulateField converts
				// it to the domain ID.
				PopulateField(e.Node.Value);
			}
			catch (FXC3.FXCException ex)
			{
				HandleException(ex, notification);
			}
			catch (Exception ex)
			{
				notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
			}
		}

		/// <summary>
		/// The toolbar item's Value is parsed as an integer with no exception handler here. Values
		/// other than 1 and 2 do nothing.
		/// </summary>
		protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
		{

			switch (Convert.ToInt32(e.Item.Value))
			{
				case 1:
					// Value 1 saves the settings for the selected domain only.
					Save(1);
					break;
				case 2:
					// Value 2 applies the same collected settings to all domains.
					Save(2);
					break;
			}
		}

		#endregion
	}
}
