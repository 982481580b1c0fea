/*
 * Receives a document as the raw request body, named by the xFileName header, and stores it
 * through UploadPDDoc. It answers with a relative PrintDriverUI.aspx address that carries the user
 * ID and the returned storage path.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

using FXC3.BP.IF.Dir;
using FXC3.Entity.Cfg;
using FXC3.Entity.Uti;
using FXC3.BP;

using FXC3.Log;
using FXC3.Entity.Fax;
using FXC3.Entity;

namespace SelreLio.PrintDriverWin
{
    public partial class PrintDriverPost : SessionManagementBase
    {
        private string _documentID = string.Empty;
        private long _userID = 0;
        private string _filename = string.Empty;
        private string _storage = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            _userID = authUser.UserID;

            // Only user IDs above 2 upload; any other user gets the address with an empty userid
            // and an empty path.
            if (_userID > 2)
            {
                _filename = Request.Headers["xFileName"].Trim();
                string strFilePath = "";

                if (Request.TotalBytes > 0)
                {
                    Byte[] bytes = Request.BinaryRead(Request.TotalBytes);

                    IUserManager objUserMgr = ProviderBP.CreateUserManager(_userID, Request.UserHostAddress);

                    _storage = objUserMgr.UploadPDDoc(bytes, _filename);
                }

                strFilePath = _storage;

                // Plus signs in the path become @ before URL encoding; with an empty body the path
                // stays empty.
                Response.Write(string.Format("PrintDriverUI.aspx?xuserid={0}&xpath={1}", _userID, HttpUtility.UrlEncode(strFilePath.Replace("+", "@"))));

            }
            else
            {
                Response.Write(string.Format("PrintDriverUI.aspx?userid={0}&xpath={1}", string.Empty, _storage));
            }
        }
    }
}
