using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using FXC3.BL.Data;
using FXC3.BP;
using FXC3.Entity.Abe;

namespace SelreLio
{
    /// <summary>The user's start page: links to the user's pages, an address-book link for each of the
    /// user's own books, the contacts others share and the public and global books of the user's
    /// domain, a documents link for each document folder of the user's domain and one for the
    /// documents others share.</summary>
    public class UserDefault : SessionManagementBase
    {
        protected Label lblUser;
        protected PlaceHolder phDocs;
        protected PlaceHolder phBooks;

        protected void Page_Load(object sender, EventArgs e)
        {
            lblUser.Text = Server.HtmlEncode(authUser.DisplayName);
            foreach (DictionaryEntry book in DataRetrieval.GetUserDataSources(authUser.UserID, RetrieveTypes.AddrBook))
                AddLink(phBooks, "AddrBook/uaddrbook.aspx", book.Key.ToString(), "name", book.Value.ToString(), (int)BookCat.Local, "Address book");
            AddLink(phBooks, "AddrBook/uaddrbook.aspx", "0", "name", "Shared contacts", (int)BookCat.Shared, "Address book");
            foreach (DataRow book in ProviderBP.CreateGridRetrieval(authUser.UserID).GetDomainAddrBookDt(authUser.DomainID).Rows)
            {
                int visibility = Convert.ToInt32(book["xVisibilityID"]), conn = Convert.ToInt32(book["xAddrBookConnTypeID"]);
                if (visibility != 2 && visibility != 3) continue;
                BookCat cat = !Convert.ToBoolean(book["xIsAddrBookExt"]) ? BookCat.SharedOrg : conn > 2 ? BookCat.Exchange
                    : visibility == 3 ? BookCat.SharedGlobal : BookCat.SharedGroup;
                AddLink(phBooks, "AddrBook/uaddrbook.aspx", book["xAddrBookID"].ToString(), "name", book["xAddrBookName"].ToString(), (int)cat, "Address book");
            }
            foreach (DictionaryEntry folder in DataRetrieval.GetUserDataSources(authUser.UserID, RetrieveTypes.DocFolderListForUser))
                AddLink(phDocs, "Documents/udoc.aspx", folder.Key.ToString(), "folder", folder.Value.ToString(), 1, "Documents");
            AddLink(phDocs, "Documents/udoc.aspx", "0", "folder", "Shared documents", 2, "Documents");
        }

        private static void AddLink(PlaceHolder list, string page, string id, string nameKey, string name, int cat, string what)
        {
            list.Controls.Add(new Literal
            {
                Text = string.Format("<li><a href=\"{0}?id={1}&amp;{2}={3}&amp;cat={4}\">{5}: {6}</a></li>",
                    page, id, nameKey, HttpUtility.UrlEncode(name), cat, what, HttpUtility.HtmlEncode(name))
            });
        }
    }
}
