/*
 * Receives a document posted by the print driver and replies with the address of the next page as
 * plain response text. The user is authenticated from the xuser parameter and the decrypted xPID
 * header first, because the resulting user ID selects the user manager that stores the request
 * body. The reply carries that user ID and the storage path returned by the upload.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using FXC3.BP.IF.Dir;
using FXC3.BP;
using log4net;
using System.Net.Configuration;
using System.Net.Mail;
using System.Drawing.Imaging;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using FXC3.Entity.Cfg;
using FXC3.BL.UT.Val;
using FXC3.Entity.Log;
using FXC3.Entity.Uti;
using FXC3.BP.IF.Retr;


namespace SelreLio.PrintDriver
{
    public partial class PrintDriverPost : System.Web.UI.Page
    {
        private string _documentID = string.Empty;
        private long _userID = 0;
        private string _username = string.Empty;
        private string _password = string.Empty;
        private string _filename = string.Empty;
        private string _storage = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            _username = Request.Params["xuser"].ToString();
            _password = Request.Headers["xPID"].ToString();
            ISDKManager objMgr = ProviderBP.CreateSDKMgr(Request.UserHostAddress, Global.connStr);
            _userID = objMgr.AuthenticateUser(_username, FXC3.Secure.InfoSecure.FXCDecrypt(_password, _username));

            // 0, 1 and 2 are treated as failed authentication; any other value is taken as the
            // user's ID.
            if (_userID != 0 && _userID != 1 && _userID != 2)
            {
                _filename = Request.Headers["xFileName"].Trim();

                // An empty body skips the upload and leaves _storage empty, so xpath is empty.
                if (Request.TotalBytes > 0)
                {
                    //1.Get binary input stream 
                    byte[] bytes = Request.BinaryRead(Request.TotalBytes);
                    //2.Upload the document to storage
                    IUserManager uMgr = ProviderBP.CreateUserManager(_userID, Request.UserHostAddress);
                    _storage = uMgr.UploadPDDoc(bytes, _filename);
                }

                // "+" becomes "@" before URL encoding, so a path a+b is sent as a%40b.
                Response.Write(string.Format("PrintDriverUI.aspx?xuserid={0}&xpath={1}", _userID, HttpUtility.UrlEncode(_storage.Replace("+", "@"))));
            }
            else
            {
                // _storage is always empty in this branch, so both values are blank.
                Response.Write(string.Format("PrintDriverUI.aspx?userid={0}&xpath={1}", string.Empty, _storage));
            }
        }
    }
}
