/*
 * Streams a message or transaction image to the browser as a TIFF or PDF attachment. The format
 * comes from the type query value or, when that is absent, from the user's stored print/save
 * preference. Delegation settings come from delg and pro, and the semicolon-separated des list
 * becomes page numbers through GetDeselectPageList. The user manager saves the file and returns
 * its bytes, and the response is always flushed, closed and ended, so no page markup follows the
 * binary.
 */
using FXC3;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using System;
using System.Collections.Generic;

namespace SelreLio.User.Messages
{
    public partial class uDeliveryPages : SessionManagementBase
    {
        /// <summary>
        /// These stay zero unless delg parses to a positive number; at zero the user manager's
        /// delegation properties are not set.
        /// </summary>
        private long delegatorID = 0;
        private int delgProID = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            DownloadFileType fileType = DownloadFileType.TIFF;
            if (Request.QueryString["type"] == null)
            {
                IObjRetrieval objRetrieval = ProviderBP.CreateObjRetrieval(this.authUser.UserID);
                string preferType = objRetrieval.GetConfigValue(this.authUser.UserID, "USER.PREFER.PRINT.SAVE.FORMAT");

                if (preferType.Trim().ToUpperInvariant().Equals("PDF"))
                    fileType = DownloadFileType.PDF;
                else
                    fileType = DownloadFileType.TIFF;
            }
            else
            {
                if (Request.QueryString["type"].Trim().ToUpperInvariant().Equals("PDF"))
                    fileType = DownloadFileType.PDF;
                else
                    fileType = DownloadFileType.TIFF;
            }
            // pro is read only when delg is present; TryParse leaves a field at zero when its
            // value does not parse.
            if (Request.QueryString["delg"] != null)
            {
                long.TryParse(Request.QueryString["delg"].Trim(), out delegatorID);
                int.TryParse(Request.QueryString["pro"].Trim(), out delgProID);
            }
            
            string contentType = fileType == DownloadFileType.TIFF ? "image/tiff" : "application/pdf";
            try
            {
                IUserManager userManager = ProviderBP.CreateUserManager(this.authUser.UserID, this.authUser.IpAddress);
                if (delegatorID > 0)
                {
                    userManager.DelegatorID = delegatorID;
                    userManager.DelgProfileID = delgProID;
                }

                // Only the first pipe-separated field of data is used, as the message or
                // transaction ID; e.g. data=42|x gives msgID 42.
                string[] data = Request.QueryString["data"].Trim().Split('|');
                byte[] content = null;
                string deselectPages = string.Empty;
                bool isMsg = true;
                // isMsg defaults to true when absent; once present, only the exact value 1 keeps
                // it true, and anything else selects the transaction file.
                if (Request.QueryString["isMsg"] != null)
                    isMsg = Request.QueryString["isMsg"].Trim().Equals("1") ? true : false;
                if (Request.QueryString["des"] != null)
                    deselectPages = Request.QueryString["des"].Trim();

                List<int> deselectPageList = GetDeselectPageList(deselectPages);

                //Save informaitons to Msg_File and Remote_Msg_File
                long msgID = Convert.ToInt64(data[0].Trim());
                if (isMsg)
                    content = userManager.SaveMsgFile(msgID, fileType, deselectPageList, false);
                else
                    content = userManager.SaveXsactFile(msgID, fileType, deselectPageList, false);

                // A null result sends no body, but the finally block still ends the response.
                if (content != null)
                {
                    //create file name
                    string fileName = string.Format("FaxDelivery_{0}.{1}", msgID, fileType == DownloadFileType.PDF ? "pdf" : "tif");

                    // Clearing headers and content first discards anything the page buffered, so
                    // only the file bytes reach the client; Expires -1 marks the download as
                    // already expired.
                    Response.ClearHeaders();
                    Response.ClearContent();
                    Response.Clear();
                    Response.Expires = -1;
                    Response.AddHeader("Content-disposition", "attachment;filename=" + fileName);
                    Response.ContentType = contentType;
                    Response.AddHeader("Content-Length", content.Length.ToString());
                    Response.BinaryWrite(content);
                }
            }
            catch (FXCException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // This runs on success and after exceptions; Response.End stops further page
                // processing.
                Response.Flush();
                Response.Close();
                Response.End();
            }
        }

        /// <summary>
        /// Splits on semicolons, skips blank entries and converts each one to an int, so "2; ;5"
        /// gives [2, 5] and an empty string gives an empty list; a non-numeric entry makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private List<int> GetDeselectPageList(string deselectPages)
        {
            List<int> pageList = new List<int>();
            string[] items = deselectPages.Split(';');
            foreach (string singlePage in items)
            {
                if (string.IsNullOrWhiteSpace(singlePage.Trim()))
                    continue;

                pageList.Add(Convert.ToInt32(singlePage.Trim()));
            }

            return pageList;
        }
    }
}
