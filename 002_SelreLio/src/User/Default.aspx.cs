using System;
using System.Collections;
using System.Web;
using System.Web.UI.WebControls;
using FXC3.BL.Data;

namespace SelreLio
{
    /// <summary>The user's start page: links to the user's pages, a documents link for each document
    /// folder of the user's domain and one for the documents others share.</summary>
    public class UserDefault : SessionManagementBase
    {
        protected Label lblUser;
        protected PlaceHolder phDocs;

        protected void Page_Load(object sender, EventArgs e)
        {
            lblUser.Text = Server.HtmlEncode(authUser.DisplayName);
            foreach (DictionaryEntry folder in DataRetrieval.GetUserDataSources(authUser.UserID, RetrieveTypes.DocFolderListForUser))
                AddDocLink(folder.Key.ToString(), folder.Value.ToString(), "1");
            AddDocLink("0", "Shared documents", "2");
        }

        private void AddDocLink(string id, string name, string cat)
        {
            phDocs.Controls.Add(new Literal
            {
                Text = string.Format("<li><a href=\"Documents/udoc.aspx?id={0}&amp;folder={1}&amp;cat={2}\">Documents: {3}</a></li>",
                    id, HttpUtility.UrlEncode(name), cat, HttpUtility.HtmlEncode(name))
            });
        }
    }
}
