/*
 * Collects the files uploaded through a RadUpload control when the toolbar button with value "1"
 * is clicked. It reads each file fully into memory as an AttachDoc, replaces
 * Session["UploadAttach"] with the list, and closes the window through a client script.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.ServiceModel;
using System.Collections.Generic;
using WelsaRix.Common;
using System.Web.Security;
namespace SelreLio.User.Messages
{
	public class uAttachDoc: Page
	{
        protected HtmlForm frmUsrAttchDoc;
        protected RadScriptBlock sb;
        protected RadScriptManager RadScriptManager1;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnAttch;
        protected ValidationSummary vs;
        protected FXCNotification notification;
        protected Panel pnlData;
        protected RadUpload upAttachDoc;
        protected CustomValidator cvRequired;
        protected RadAjaxManager ajxMgr;
		
		protected void Page_Load(object sender, EventArgs e)
		{
            
		}

        protected void tlbMenu_ButtonClick(Object sender, RadToolBarEventArgs e)
        {
            if(e.Item.Value.Trim().ToLowerInvariant().Equals("1"))
            {
                List<AttachDoc> list = new List<AttachDoc>();
                
                foreach (UploadedFile file in upAttachDoc.UploadedFiles)
                {
                    // obtain the file bytes from the fileinput stream
                    byte[] fileByteArray = new byte[file.InputStream.Length];
                    file.InputStream.Read(fileByteArray, 0, fileByteArray.Length);
 
                    AttachDoc o = new AttachDoc() { DocName = file.FileName, DocBytes = fileByteArray };
                    list.Add(o);
                }
                
                // Any earlier list in the session is replaced rather than extended. With no
                // uploads an empty list is stored.
                Session["UploadAttach"] = list;
                this.ajxMgr.ResponseScripts.Add("CloseWindow()");
            }
        }

	}

    /// <summary>
    /// Holds one uploaded file's name and content bytes. Both properties default to an empty name
    /// and null bytes.
    /// </summary>
    internal class AttachDoc
    {
        private string _DocName = string.Empty;
        private byte[] _DocBytes = null;

        public string DocName
        {
            get { return _DocName; }
            set { _DocName = value; }
        }
        public byte[] DocBytes
        {
            get { return _DocBytes; }
            set { _DocBytes = value; }
        }
    }
}
