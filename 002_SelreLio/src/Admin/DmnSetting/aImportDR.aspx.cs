/*
 * Sends the custom dialing rules that the admin manager exports for the domain in the "did" query
 * value to the browser as a plain-text file download. It then queues a client call to close the
 * window. Business-layer exceptions are shown on the notification control, and any other exception
 * is rethrown.
 */
using System;
using SelreLio.Common;
using Telerik.Web.UI;
using FXC3.BP.IF.Dir;
using FXC3.BP;
using FXC3.Entity;
using FXC3.BP.IF.Retr;

namespace SelreLio.Admin.DmnSetting
{
    public partial class aImportDR : AdminManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                //Get exported dialing rules from BL
                IAdminManager mgr = ProviderBP.CreateAdminManager(base.authUser.UserID, base.authUser.IpAddress);
                byte[] dialRule = mgr.ExportDmnCustomDialingRule(Convert.ToInt64(Request.QueryString["did"]));

                //Send export file as HTTP response
                Response.AddHeader("content-disposition", "attachment; filename=import_raw_fax_custom_dialing_rules.txt");
                // Content-Length is the byte count of the exported array, which is written
                // unchanged as the response body.
                Response.AddHeader("Content-Length", dialRule.Length.ToString());
                Response.ContentType = "text/plain";
                Response.BinaryWrite(dialRule);

                ajxManager.ResponseScripts.Add("closeWin()");
            }
            catch (FXC3.FXCException fe)
            {
                base.HandleException(fe, this.notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
