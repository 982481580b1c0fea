/*
 * On the Import button (value "1"), reads every uploaded file into a byte array and stores the
 * list in session under "BroadcastImport". It then closes the window through a client script
 * carrying the chosen format.
 */
using System;
using System.Web;
using Telerik.Web.UI;
using System.Collections.Generic;

namespace SelreLio.User.Messages
{
    public partial class uImportCSVBroadcast : SessionManagementBase
    {

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            if (e.Item.Value.Trim().ToLowerInvariant().Equals("1"))
            {
                List<byte[]> csvList = new List<byte[]>();
                foreach (UploadedFile f in upImport.UploadedFiles)
                {
                    // Sizes each buffer to the full stream length so that the whole file goes into
                    // one array.
                    byte[] content = new byte[f.InputStream.Length];
                    f.InputStream.Read(content, 0, content.Length);
                    csvList.Add(content);
                }
                Session["BroadcastImport"] = csvList;
                string DDLValue = ddlFormat.SelectedValue.Trim();
                // Choosing "CUSTOM" replaces the format with the typed text. The value is
                // JavaScript-encoded before it goes inside the quoted script argument.
                if (DDLValue.ToUpperInvariant().Equals("CUSTOM"))
                    DDLValue = txtCustom.Text.Trim();
                ajxMgr.ResponseScripts.Add(String.Format("CloseWindow('{0}')", HttpUtility.JavaScriptStringEncode(DDLValue)));
            }
        }
    }
}
