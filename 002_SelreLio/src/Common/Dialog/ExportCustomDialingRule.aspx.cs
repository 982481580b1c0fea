/*
 * Sends custom dialing rules as a downloadable text file during page load. The "aid" query string
 * selects the rules of one agent, and "did" selects those of a domain. When both are present,
 * "aid" wins. The service returns the file as raw bytes, which are written straight to the
 * response with headers that make the browser save it.
 */
using System;
using System.Web.UI;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using FXC3.BP.IF.Dir;
using FXC3.BP;

namespace SelreLio.Common.Dialog
{
    /// <summary>
    /// Summary description for ExportCustomDialingRule.
    /// </summary>
    public partial class ExportCustomDialingRule : AdminManagementBase
    {

        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                IAdminManager remote = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);

                byte[] output = null;

                string outputFileName = string.Empty;

                #region export agent custom
                if (Request.QueryString["aid"] != null)
                {
                    // The agent ID must parse as a 32-bit integer, or Convert throws and the page
                    // fails.
                    int agentID = Convert.ToInt32(Request.QueryString["aid"].Trim());
                    output = remote.ExportAgentCustomDialingRule(agentID);
                    outputFileName = "export_custom_dialing_rules.txt";
                }
                #endregion

                #region export domain custom
                else if (Request.QueryString["did"] != null)
                {
                    long domainID = Convert.ToInt32(Request.QueryString["did"].Trim());
                    output = remote.ExportDmnCustomDialingRule(domainID);
                    outputFileName = "export_domain_custom_dialing_rules.txt";
                }
                #endregion

                // A null result, or a request with neither parameter, ends in the exception below
                // instead of a download.
                if (output != null)
                {
                    // http://stackoverflow.com/questions/9438447/using-asp-net-to-provide-file-download-of-a-file-that-is-not-in-visual-studio-h
                    Response.Clear();
                    // Clearing the buffered page output first keeps the markup out of the
                    // downloaded file.
                    Response.ClearContent();

                    Response.ContentType = "application/text";
                    // The attachment disposition makes the browser save the file under the chosen
                    // name instead of displaying it.
                    Response.AddHeader("Content-disposition", string.Format("attachment;filename={0}", outputFileName));
                    // Content-Length is the exact byte count written next.
                    Response.AddHeader("Content-Length", output.Length.ToString());
                    Response.BinaryWrite(output);
                    Response.Flush();
                    Response.Close();
                    // Ends the request so that no page markup is rendered after the file bytes.
                    Response.End();
                }
                else
                {
                    throw new Exception("No custom dialing rules found!");
                }
               
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
