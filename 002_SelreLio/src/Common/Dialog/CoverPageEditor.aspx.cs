/*
 * Edits HTML cover page content in a popup and passes the result back through the session rather
 * than saving it. On first load, content in Session["cpEditorContent"] wins; otherwise the
 * document's stored cover page is fetched when an "id" is given. Publishing wraps the editor's
 * HTML into a full document, Base64-encodes it into the same session key and closes the window.
 * Reset reloads the content.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;

using Telerik.Web.UI;

using FXC3;
using FXC3.BP.IF.Retr;

using FXC3.BL.UT.Val;

namespace SelreLio.Common.Dialog
{
    public partial class CoverPageEditor : SessionManagementBase
    {
        #region Private Variable
        /// <summary>
        /// Set on every request from the "id" parameter and the session, since both the load and
        /// reset paths read them; 0 means no document.
        /// </summary>
        private long _docID = 0;
        private string _path = string.Empty;
        private string _content = string.Empty;
        #endregion

        #region Page Event
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.Params["id"] != null)
            {
                this._docID = Int64.Parse(Request.Params["id"].ToString());
            }

            if (Session["cpEditorContent"] != null)
            {
                // The publish branch stores this value Base64-encoded, so it is decoded here.
                this._content = DataManipulate.Base64Decode((string)Session["cpEditorContent"]);
            }

            if (!IsPostBack)
            {
                try
                {
                    this.BindData();

                }
                catch (FXCException fxcEx)
                {
                    this.HandleException(fxcEx, this.notification);
                }
                catch (Exception ex)
                {
                    this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
            }
        }
        #endregion

        #region Auxiliary
        private void BindData()
        {
            // Previously published session content takes priority over the database copy.
            if (!string.IsNullOrEmpty(this._content))
            {
                this.editor.Content = this._content.Trim();
            }
            else
            {
                if (this._docID != 0)
                {
                    IObjRetrieval objRetrieval = FXC3.BP.ProviderBP.CreateObjRetrieval(this.authUser.UserID);
                    this.editor.Content = objRetrieval.GetCoverPageContent(this._docID);
                }
                else { this.editor.Content = string.Empty; }
            }
        }
        /// <summary>
        /// Reset data from database.
        /// </summary>
        private void ResetData()
        {
            // Unlike BindData, reset prefers the database copy and falls back to session content
            // only when there is no document ID.
            if (this._docID != 0)
            {
                IObjRetrieval objRetrieval = FXC3.BP.ProviderBP.CreateObjRetrieval(this.authUser.UserID);
                this.editor.Content = objRetrieval.GetCoverPageContent(this._docID);
            }
            else
            {
                if (!string.IsNullOrEmpty(this._content)) { this.editor.Content = this._content.Trim(); }
                else { this.editor.Content = string.Empty; }
            }
        }
        /// <summary>
        /// Format HTML content into complete structure.
        /// If <HTML>,<body> or <head> is absent, then add one.
        /// </summary>
        private string formatHTML(string _html)
        {
            // All three checks read the lower-cased input rather than the wrapped result, so tags
            // match case-insensitively and each missing part is added once. For example,
            // "<p>x</p>" becomes "<html><head></head><body><p>x</p></body></html>".
            string html = _html.ToLowerInvariant();

            //body is absent
            if (!html.Contains("<body") || !html.Contains("</body>")) _html = string.Format("<body>{0}</body>", _html);

            //head is absent
            if (!html.Contains("<head>") || !html.Contains("</head>")) _html = string.Format("<head></head>{0}", _html);

            //html is absent
            if (!html.Contains("<html>") || !html.Contains("</html>")) _html = string.Format("<html>{0}</html>", _html);

            return _html;
        }
        #endregion

        #region Event
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int value = 0;

            // Non-numeric button values are ignored; 1 publishes and 3 resets.
            if (Int32.TryParse(e.Item.Value, out value))
            {
                switch (value)
                {
                    case 1: //publish
                        string content = editor.Content;

                        try
                        {
                            content = formatHTML(content);

                            content = DataManipulate.Base64Encode(content);

                            //send editor content back to parent window.
                            Session["cpEditorContent"] = content;
                            // The content stays in the session after the popup closes, so a later
                            // load of this editor shows it instead of the database copy.
                            AjaxManager.ResponseScripts.Add("window.close();");
                        }
                        catch (Exception ex)
                        {
                            notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                        }

                        break;
                    case 3://reset
                        this.ResetData();
                        break;
                }
            }
        }
        #endregion
    }
}
