/*
 * Streams a printable rendering of one or more messages back to the browser as a TIFF or PDF file.
 * The format comes from the "type" query value or, if that is absent, from the user's saved config
 * value. Optional "delg"/"pro" values make the user manager act for a delegator. The "data" list
 * of IDs picks the print path: a single item can skip pages and be printed as a message or a
 * transaction, while several items are printed as a list. The returned bytes replace all page
 * output, and the response is always flushed and ended, even on error.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;

using FXC3.BL;
using FXC3.BP;
using FXC3.BP.IF;
using FXC3.BP.IF.Retr;
using FXC3.BP.IF.Dir;
using FXC3.Entity;
using FXC3;
using FXC3.Log;

using log4net;
using System.ServiceModel;




namespace SelreLio.User.Messages
{
    public partial class uPrintDelivery : SelreLio.SessionManagementBase
    {
        #region Members

        private long delegatorID = 0;
        private int delgProID = 0;

        #endregion

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            // TIFF is the fallback: any value other than "PDF" gives TIFF, after trimming and
            // ignoring case, so " pdf " gives PDF and "tif" gives TIFF.
            DownloadFileType _downType = DownloadFileType.TIFF;
            if (Request.QueryString["type"] == null)
            {
                IObjRetrieval retr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                string sType = retr.GetConfigValue(authUser.UserID, "USER.PREFER.PRINT.SAVE.FORMAT");
                _downType = (sType.Trim().ToUpperInvariant().Equals("PDF") ? DownloadFileType.PDF : DownloadFileType.TIFF);
            }
            else
            {
                _downType = (Request.QueryString["type"].Trim().ToUpperInvariant().Equals("PDF") ? DownloadFileType.PDF : DownloadFileType.TIFF);
            }

            if (Request.QueryString["delg"] != null)
            {
                // "pro" must come with "delg", and both must parse as integers, or Convert throws
                // before the try block is reached.
                delegatorID = Convert.ToInt64(Request.QueryString["delg"].Trim());
                delgProID = Convert.ToInt32(Request.QueryString["pro"].Trim());
            }
            // The content type is fixed from the same format passed to the print calls, so the
            // header matches the bytes.
            string outputContentType = (_downType == DownloadFileType.TIFF) ? "image/tiff" : "application/pdf";    
            try
            {
                IUserManager um = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                if (Request.QueryString["delg"] != null)
                {
                    // Delegation is set only when "delg" is present, so without it the manager
                    // prints as the signed-in user.
                    um.DelegatorID = delegatorID;
                    um.DelgProfileID = delgProID;
                }

                // "data" is required; it is a ';'-separated list whose entries carry the ID before
                // any '|'.
                String data = Request.QueryString["data"].Trim();
                List<Int64> lstMsg = GetMsgListFrmData(data);

                byte[] result = null;
                // Exactly one ID uses the page-level options; zero or several IDs go to the list
                // print.
                if (lstMsg.Count == 1)
                {
                    String deselect = string.Empty;
                    Boolean isMsg = true;
                    if (Request.QueryString["des"] != null)
                        deselect = Request.QueryString["des"].Trim();
                    if (Request.QueryString["isMsg"] != null)
                        isMsg = (Request.QueryString["isMsg"].Trim().Equals("1") ? true : false);

                    List<int> lstDeSel = GetDeselectPageList(deselect);

                    if (isMsg)
                        result = um.PrintMsgLocal(lstMsg[0], _downType, lstDeSel, true);
                    else
                        result = um.PrintXsactLocal(lstMsg[0], _downType, lstDeSel, true);
                }
                else
                {
                    result = um.PrintMsgListLocal(lstMsg, _downType, true);
                }

                // When the result is null nothing is written, but the finally block still ends the
                // response, so the browser gets an empty body.
                if (result != null)
                {
                    // Clearing drops any buffered page markup so the body holds only the file
                    // bytes.
                    Response.ClearHeaders();
                    Response.ClearContent();
                    Response.Clear();
                    Response.Expires = -1;
                    Response.AddHeader("Content-Length", result.Length.ToString());
                    Response.AddHeader("cache-control", "no-cache");
                    Response.AddHeader("pragma", "no-cache");
                    Response.ContentType = outputContentType;
                    Response.BinaryWrite(result);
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
                // These run after success and after a rethrow alike; Response.End stops further
                // page processing.
                Response.Flush();
                Response.Close();
                Response.End();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Splits on ';', skips blank parts and parses the rest as page numbers, so "2; 5;;" gives
        /// [2, 5] and an empty string gives an empty list; a non-numeric part throws
        /// FormatException.
        /// </summary>
        private List<int> GetDeselectPageList(string deselectPages)
        {
            List<int> lst = new List<int>();
            String[] aSel = deselectPages.Split(';');
            foreach (String s in aSel)
            {
                if (String.IsNullOrWhiteSpace(s.Trim()))
                    continue;

                lst.Add(Convert.ToInt32(s.Trim()));
            }

            return lst;
        }

        private List<Int64> GetMsgListFrmData(String data)
        {
            List<Int64> lstMsgQueueIDItem = new List<Int64>();
            // Given "101|a;102|b" this yields [101, 102]; an entry with no '|' is parsed whole,
            // and a non-numeric ID throws.
            String[] aData = data.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (String s in aData)
            {
                if (String.IsNullOrWhiteSpace(s.Trim()))
                    continue;
                String[] aMsgQueueIDItem = s.Split('|');
                lstMsgQueueIDItem.Add(Convert.ToInt64(aMsgQueueIDItem[0].Trim()));
            }

            return lstMsgQueueIDItem;
        }

        #endregion
    }
}
