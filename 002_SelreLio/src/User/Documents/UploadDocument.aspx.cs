/*
 * Dialog page that creates a document or edits the details of an existing one; the presence of the
 * id query value selects edit mode. Page_Load fills the type, visibility and folder lists. For new
 * documents it checks upload permission; in edit mode it loads the stored record and hides the
 * file row. Save builds a Document from the form and takes its body from the uploaded file, or,
 * for type "2" with no file, from editor content kept in Session["cpEditorContent"]. Page_Load
 * clears that session value, PopulateField fills it, and Save decodes it with
 * DataManipulate.Base64Decode.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Doc;
using FXC3.BL.Data;
using FXC3.BL.UT.Val;
using FXC3.BP.Retr;
using System.IO;
using SelreLio.Common.UserControl;
using Telerik.Web.UI;

namespace SelreLio.User.Documents
{
    public partial class UploadDocument : SessionManagementBase
    {
        /// <summary>
        /// Starts as true and is lowered only in Page_Load for new documents, where false disables
        /// the Save button. As a plain field it is reset to true on every request.
        /// </summary>
        private bool _allowDocUpload = true;

        #region PAGE-LOADING

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    // Clears editor content left in the session by an earlier document so that a
                    // new document does not pick it up.
                    Session["cpEditorContent"] = null;

                    // Populate dropdownlist data
                    IDictionary docTypeLst = DataRetrieval.GetGeneralDataSources(authUser.UserID, RetrieveTypes.DocType, null);
                    ddlType.DataSource = Localize.DocTypeList(docTypeLst);

                    List<RetrieveTypes> rtl = new List<RetrieveTypes>();
                    rtl.Add(RetrieveTypes.Visibility);
                    rtl.Add(RetrieveTypes.DocFolder);
                    // The results come back in request order, so index 0 holds the visibility
                    // entries and index 1 the folders.
                    List<IDictionary> docO = DataRetrieval.GetUserDataSources(authUser.UserID, rtl);
                    ddlVisibility.DataSource = Localize.VisibilityList(docO[0]);
                    ddlFolder.DataSource = docO[1];

                    // All three lists are bound before any SelectedValue is set below, so the
                    // preset values have items to match.
                    Page.DataBind();

                    if (Request.QueryString["id"] != null)
                    {
                        lblCrDoc.Text = GetLocalResourceObject("strEditDoc") == null ? "Edit Document - Document Information" : GetLocalResourceObject("strEditDoc").ToString();
                        ddlType.Enabled = false;
                    }
                    else
                    {
                        // Upload permission is checked only when creating a document; edit mode
                        // skips this check.
                        IObjRetrieval objR = new ObjRetrieval(authUser.UserID);
                        _allowDocUpload = objR.AllowToUploadDoc();

                        if (!_allowDocUpload)
                        {
                            string alertNoPermission = "No permission to upload document";
                            if (GetLocalResourceObject("AlertNoPermission") != null)
                            {
                                alertNoPermission = GetLocalResourceObject("AlertNoPermission").ToString().Trim();
                            }
                            notification.SetNotification(alertNoPermission, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);

                            tlbbtnSave.Enabled = false;
                        }

                        lblCrDoc.Text = GetLocalResourceObject("strCreateDoc") == null ? "Create Document - Document Information" : GetLocalResourceObject("strCreateDoc").ToString();
                        ddlType.Enabled = true;
                        if (Request.QueryString["fid"] != null)
                        {
                            ddlFolder.SelectedValue = Request.QueryString["fid"].Trim();
                        }
                    }

                    // A type in the query string preselects the type list in both modes. In edit
                    // mode, PopulateField later overwrites it with the stored type.
                    if (Request.QueryString["type"] != null)
                    {
                        ddlType.SelectedValue = Request.QueryString["type"].ToString();
                    }

                    System.Web.HttpBrowserCapabilities myBrowserCapabilities = Request.Browser;
                    // Chrome gets its own width class for the name and description boxes.
                    if (myBrowserCapabilities.Browser == "Chrome")
                    {
                        txtName.CssClass = "txtWidthUpDocC";
                        txtDesc.CssClass = "txtWidthUpDocC";
                    }
                    else
                    {
                        txtName.CssClass = "txtWidthUpDoc";
                        txtDesc.CssClass = "txtWidthUpDoc";
                    }

                    // Edit mode fills the form from the stored document and hides the file-upload
                    // row.
                    if (Request.QueryString["id"] != null)
                    {
                        PopulateField();
                        upload.Style.Add("display", "none");
                    }
                }
            }
            catch (FXC3.FXCException fxce)
            {
                HandleException(fxce, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
        #region SAVE, EDIT, RESET

        /// <summary>
        /// Collects the form values into a Document. When editing, the id from the query string is
        /// also set, then the same SaveDocument call is made.
        /// </summary>
        private void Save()
        {
            try
            {
                Document doc = new Document()
                    {
                        DocName = txtName.Text.Trim(),
                        FolderID = Convert.ToInt32(ddlFolder.SelectedValue.Trim()),
                        Desc = txtDesc.Text.Trim(),
                        VisibilityID = Convert.ToInt32(ddlVisibility.SelectedValue.Trim()),
                    };

                if (Request.QueryString["id"] != null)
                {
                    doc.DocumentID = Convert.ToInt64(Request.QueryString["id"]);
                    doc.DocTypeID = Convert.ToInt32(ddlType.SelectedValue.Trim());
                }
                else
                {
                    doc.DocTypeID = Convert.ToInt32(ddlType.SelectedValue.Trim());
                }

                // An uploaded file takes priority, and its extension and bytes are used. Without a
                // file, type "2" takes its content from the session editor value as .html, and a
                // null session value stops the save with a notification. Other types without a
                // file are passed on with no content.
                if (upUplFl.HasFile)
                {
                    doc.DocFileExt = Path.GetExtension(upUplFl.FileName);
                    doc.FileBytes = upUplFl.FileBytes;
                }
                else
                {
                    if (ddlType.SelectedValue.Trim() == "2")
                    {
                        rfvUplFl.Enabled = false;
                        if (Session["cpEditorContent"] != null)
                        {
                            doc.DocFileExt = ".html";
                            doc.Content = DataManipulate.Base64Decode((String)Session["cpEditorContent"]);
                        }
                        else
                        {
                            notification.SetNotification(GetLocalResourceObject("ResultNoFile") == null ? "No file is uploaded!" : GetLocalResourceObject("ResultNoFile").ToString(), FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                            return;
                        }
                    }
                }

                IUserManager objU = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                objU.SaveDocument(doc);
                // On success, the client closeWin function receives the result text inside single
                // quotes.
                string resultStr = GetLocalResourceObject("ResultNew") == null ? "New document is created." : GetLocalResourceObject("ResultNew").ToString();
                ajxManager.ResponseScripts.Add(string.Format("closeWin('{0}')", resultStr));
            }
            catch (FXC3.FXCException fxce)
            {
                // Business error code 3007001 shows the exception's own description directly. All
                // other business errors go to the shared handler.
                if (fxce.ErrorCode == 3007001)
                    notification.SetNotification(fxce.Description, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                else
                    HandleException(fxce, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Loads the document named by the id query value into the form and stores its Content in
        /// the session, where Save reads it again for type "2" documents.
        /// </summary>
        private void PopulateField()
        {
            try
            {
                IObjRetrieval objR = ProviderBP.CreateObjRetrieval(authUser.UserID);
                Document doc = objR.GetDocument(Convert.ToInt64(Request.QueryString["id"]));
                txtName.Text = doc.DocName.Trim();
                ddlType.SelectedValue = doc.DocTypeID.ToString().Trim();
                ddlFolder.SelectedValue = doc.FolderID.ToString().Trim();
                ddlVisibility.SelectedValue = doc.VisibilityID.ToString().Trim();
                txtDesc.Text = doc.Desc.ToString().Trim();
                Session["cpEditorContent"] = doc.Content;
            }
            catch (FXC3.FXCException fxce)
            {
                HandleException(fxce, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Restores the create-mode defaults: type and visibility "1", the first folder, and empty
        /// name and description.
        /// </summary>
        private void Reset()
        {
            txtName.Text = "";
            ddlType.SelectedValue = "1";
            ddlFolder.SelectedIndex = 0;
            ddlVisibility.SelectedValue = "1";
            txtDesc.Text = "";
        }

        #endregion
        #region BUTTON-CLICK

        /// <summary>
        /// Value 1 saves. Value 3 reloads the stored values when editing, or clears the form when
        /// creating.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            switch (Convert.ToInt32(e.Item.Value.Trim()))
            {
                case 1:
                    Save();
                    break;
                case 3:
                    if (Request.QueryString["id"] != null)
                        PopulateField();
                    else
                        Reset();
                    break;
            }
        }
        #endregion
    }
}
