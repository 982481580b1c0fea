/*
 * Edits one domain document in a pop-up form: insert mode when the query string has no id, edit
 * mode when it does. The did value names the domain whose folder structure fills ddlFolder, and
 * fid gives the default folder for inserts. Page_Load binds the lists and, in edit mode,
 * PopulateField fills the form. Save collects the fields, attaches an uploaded file or editor
 * content held in Session, and passes the document to the admin manager. A successful save closes
 * the window through a client script that carries the message.
 */
namespace SelreLio.Admin.DmnMgnt
{
    using FXC3;
    using FXC3.BL.Data;
    using FXC3.BL.UT.Val;
    using FXC3.BP;
    using FXC3.BP.IF.Dir;
    using FXC3.BP.IF.Retr;
    using FXC3.Entity.Doc;
    using System;
    using System.Collections;
    using System.IO;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Telerik.Web.UI;

    public class aDmnDocForm : AdminManagementBase
    {
        #region "Fields"
        protected HtmlForm frmDmnDocFrm;
        protected RadScriptBlock sb;
        protected RadScriptManager ScriptManager;
        protected RadStyleSheetManager StyleSheetManager;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnSave;
        protected RadToolBarButton tlbbtnCPE;
        protected RadToolBarButton tlbbtnRefresh;
        protected ValidationSummary vs;
        protected FXCNotification notification;
        protected Panel pnlData;
        protected Image imgDoc;
        protected Label lblDmnDocFrm;
        protected Label lblName;
        protected RequiredFieldValidator rfvName;
        protected RadTextBox txtName;
        protected Label lblType;
        protected RadComboBox ddlType;
        protected Label lblFolder;
        protected RadComboBox ddlFolder;
        protected Label lblDesc;
        protected RadTextBox txtDesc;
        protected HtmlTableRow upload;
        protected Label lblUplFl;
        protected RequiredFieldValidator rfvUplFl;
        protected FileUpload upUplFl;
        protected RadAjaxManager ajxManager;
        #endregion "Fields"

        #region "Event Handlers"
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The type list is bound in both modes because PopulateField later selects a value
                // in it.
                if (!Page.IsPostBack)
                {
                    IDictionary list = DataRetrieval.GetGeneralDataSources(
                        authUser.UserID,
                        FXC3.BL.Data.RetrieveTypes.DocType,
                        null);

                    //Masck the Data Binding
                    this.ddlType.DataSource = SelreLio.Localize.DocTypeList(list);
                    ddlType.DataBind();

                    //If Querystring ID is not null.
                    if (Request.QueryString["id"] != null)
                    {
                        // In edit mode the document type is locked and the upload row is hidden
                        // with CSS.
                        ddlType.Enabled = false;
                        upload.Style.Add("display", "none");
                        this.PopulateField();
                    }
                    else
                    {
                        //Get the Domain Structure list & Data Bind to the domain folder.
                        IDictionary DmnStrc = DataRetrieval.GetDomainDataSources(
                            authUser.UserID,
                            RetrieveTypes.DomainStructure,
                            Convert.ToInt64(Request.QueryString["did"]));

                        //Data Bing to the drop down list.
                        this.ddlFolder.DataSource = DmnStrc;
                        // Insert mode expects fid in the query string; it is the preselected
                        // folder here and again in Reset.
                        this.ddlFolder.SelectedValue = Request.QueryString["fid"].ToString();
                        ddlFolder.DataBind();
                    }
                }
            }
            catch (FXCException ec)
            {
                this.HandleException(ec, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion "Event Handlers"

        #region "Helper Functions"
        /// <summary>
        /// Loads the document named by id and binds the folder list for did before setting the
        /// selections, so the document's FolderID can match a bound item.
        /// </summary>
        private void PopulateField()
        {
            IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
            Document item = objRetr.GetDocument(Convert.ToInt64(Request.QueryString["id"]));

            IDictionary DmnStrc = DataRetrieval.GetDomainDataSources(
                            authUser.UserID,
                            RetrieveTypes.DomainStructure,
                            Convert.ToInt64(Request.QueryString["did"]));
            this.ddlFolder.DataSource = DmnStrc;
            ddlFolder.DataBind();

            this.txtName.Text = item.DocName.Trim();
            this.ddlType.SelectedValue = item.DocTypeID.ToString().Trim();
            this.ddlFolder.SelectedValue = item.FolderID.ToString().Trim();
            this.txtDesc.Text = item.Desc.ToString().Trim();

            // For type 2 the stored content goes into Session under cpEditorContent, where Save
            // base64-decodes it. A reload therefore overwrites whatever content had been placed
            // there since.
            if (item.DocTypeID == 2)
                Session["cpEditorContent"] = item.Content;
        }

        /// <summary>
        /// Edit mode sets DocumentID from id, and insert mode sets DomainID from did instead; both
        /// take the type from ddlType. When no file is uploaded and the type is 2, the
        /// required-file validator is switched off and any Session content is decoded and saved as
        /// .html. With no file and any other type, the document goes to SaveDocument without file
        /// data.
        /// </summary>
        private void Save()
        {
            try
            {
                Document doc = new Document();
                doc.DocName = txtName.Text.Trim();
                doc.FolderID = Convert.ToInt32(ddlFolder.SelectedValue.Trim());
                doc.Desc = txtDesc.Text.Trim();

                //If Querystring ID is set, user choosen update option.
                if (Request.QueryString["id"] != null)
                {
                    //Set Document ID
                    doc.DocumentID = Convert.ToInt64(Request.QueryString["id"]);
                    //Set Doc Type & Content.
                    doc.DocTypeID = Convert.ToInt32(ddlType.SelectedValue.Trim());
                }
                else
                {
                    //Doc Type ID
                    doc.DocTypeID = Convert.ToInt32(ddlType.SelectedValue.Trim());
                    doc.DomainID = Convert.ToInt64(Request.QueryString["did"]);
                }

                //Has File To upload ?
                if (upUplFl.HasFile)
                {
                    // Path.GetExtension keeps the dot, so report.pdf gives .pdf.
                    doc.DocFileExt = Path.GetExtension(upUplFl.FileName);
                    doc.FileBytes = upUplFl.FileBytes;
                }
                else
                {
                    //User Choose CP Doc, no file uploaded, but has content.
                    if (ddlType.SelectedValue.Trim() == "2")
                    {
                        //Disable file upload control validation.
                        this.rfvUplFl.Enabled = false;

                        //Check if the session content is not null, cp content.
                        if (Session["cpEditorContent"] != null)
                        {
                            //Set the doc file extension.
                            doc.DocFileExt = ".html";

                            //Decode the content base64 decoder.
                            doc.Content = DataManipulate.Base64Decode((string)Session["cpEditorContent"]);
                        }
                        else
                        {
                            //User choose insert mode.
                            if (Request.QueryString["id"] == null)
                            {
                                // Only an insert with no file and no content stops here; an edit
                                // of type 2 with no Session content still saves the other fields.
                                this.notification.SetNotification(this.GetLocalResourceObject("ResultNoFile") == null ? "No file is uploaded!" : this.GetLocalResourceObject("ResultNoFile").ToString(), FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                                return;
                            }
                        }
                    }
                }

                //Call BP layer to perform saving.
                IAdminManager aManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                // A 3007001 error from this call is shown as a plain notification with its own
                // description; other FXC errors go through the shared handler.
                aManager.SaveDocument(doc);

                //Broadcast close event to the parent window.
                string notify = this.GetLocalResourceObject("ResultNew") == null ? "Domain document is saved." : this.GetLocalResourceObject("ResultNew").ToString();
                // Success is reported by calling the client-side closeWin with the message and
                // 'ok', not by a server notification.
                this.ajxManager.ResponseScripts.Add(string.Format("closeWin('{0}','ok')", notify));
            }
            catch (FXCException ec)
            {
                //Check if the error is ERR_OBJ_EXISTS
                if (ec.ErrorCode == 3007001)
                    this.notification.SetNotification(ec.Description, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                else
                    this.HandleException(ec, notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Returns the insert form to its starting state: empty name and description, the first
        /// type, and the fid folder.
        /// </summary>
        private void Reset()
        {
            this.txtName.Text = string.Empty;
            this.ddlType.SelectedIndex = 0;
            this.ddlFolder.SelectedValue = Request.QueryString["fid"].Trim();
            this.txtDesc.Text = string.Empty;
        }
        #endregion "Helper Functions"

        /// <summary>
        /// Value 1 saves. Value 3 reloads the document from the server in edit mode or clears the
        /// form in insert mode, and either way unsaved edits are lost. Other values do nothing
        /// here.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            switch (Convert.ToInt32(e.Item.Value.Trim()))
            {
                #region "Save"
                case 1:
                    {
                        this.Save();
                        break;
                    }
                #endregion "Save"

                #region "Refresh"
                case 3:
                    {
                        //Open in edit mode.
                        if (Request.QueryString["id"] != null)
                        {
                            // Unlike Page_Load, which rethrows non-FXC errors, this refresh
                            // reports every error on the page.
                            try
                            {
                                this.PopulateField();
                            }
                            catch (FXCException ec)
                            {
                                this.HandleException(ec, notification);
                            }
                            catch (Exception ex)
                            {
                                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                            }
                        }
                        else
                            //Reset UI.
                            this.Reset();

                        break;
                    }
                #endregion "Refresh"
            }
        }
    }
}
