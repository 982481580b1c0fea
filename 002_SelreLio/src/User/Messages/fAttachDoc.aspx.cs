/*
 * Stores the files chosen in this dialog in the session and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Telerik.Web.UI;

namespace SelreLio.User.Messages
{
	public partial class fAttachDoc : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}

		protected void btnUpload_Click(object sender, EventArgs e)
		{
			List<AttachDoc> filesAttach = new List<AttachDoc>();
			foreach (UploadedFile file in upAttachDoc.UploadedFiles)
			{
				// Each file's stream is read into one byte array of its full length.
				byte[] fileBytes = new byte[file.InputStream.Length];
				file.InputStream.Read(fileBytes, 0, fileBytes.Length);

				AttachDoc u = new AttachDoc()
				{
					DocName = file.FileName
				,
					DocBytes = fileBytes
				};

				filesAttach.Add(u);
			}

			// The list replaces any earlier session entry, even when no file was uploaded.
			Session["UploadAttach"] = filesAttach;
			ajxMgr.ResponseScripts.Add("CloseWindow()");
		}
	}
}
