/*
 * Gathers version strings for the database, this web assembly, the document factory assembly and
 * the business-layer components, then shows seven of them in text boxes. Page_Load runs on every
 * request, including postbacks, and calls the retrieval methods one after another. Each result is
 * prefixed with a label and a colon and stored both in its own field and in verList. The text
 * boxes get the part after the colon. CopyToClipboard then joins every verList entry into the
 * hidden field. Any exception is written straight into the response, so once one call fails, later
 * versions, the text boxes and the hidden field are all left unset.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Telerik.Web.UI;

using FXC3.BP.IF.Retr;
using FXC3.BP;
using FXC3.DocumentFactory;

namespace SelreLio.Admin.Support
{
    public partial class ProductInfo : SelreLio.AdminManagementBase
    {
        #region <*** User Define Variables ***>

        /// <summary>
        /// Each of these fields receives a "LABEL:version" string in Page_Load, and the same string
        /// is added to verList.
        /// </summary>
        private string _verWebClient = string.Empty;
        private string _verFXCBL = string.Empty;
        private string _verFXCBP = string.Empty;
        private string _verFXCDLLib = string.Empty;
        private string _verFXCDL = string.Empty;
        private string _verFXCDocFac = string.Empty;
        private string _verFXCEAExt = string.Empty;
        private string _verFXCEALDAP = string.Empty;
        private string _verFXCEntity = string.Empty;
        private string _verFXCException = string.Empty;
        private string _verFXCImg = string.Empty;
        private string _verFXCLic = string.Empty;
        private string _verFXCLog = string.Empty;
        private string _verFXCNetwork = string.Empty;
        private string _verFXCUtility = string.Empty;
        private string _verFXCSecure = string.Empty;
        private string _verDB = string.Empty;
        private string _verWeb = string.Empty;   
        private string _clipboard = string.Empty;

        /// <summary>
        /// List order follows the order of the Add calls, which sets the line order of the
        /// clipboard text; a fresh page instance per request starts it empty.
        /// </summary>
        private List<string> verList = new List<string>();
        #endregion

        /// <summary>
        /// Page_Load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // No IsPostBack check, so all seventeen version lookups repeat on every postback.
            try
            {
                IObjRetrieval o_obj = ProviderBP.CreateObjRetrieval(authUser.UserID);

                // DB Version
                verList.Add(_verDB = "DB:" + o_obj.GetDbVersion());

                // Web Version
                verList.Add(_verWeb = "WEB:" + LoadWebVersion());

                // BL
                verList.Add(_verFXCBL = "BL:" + o_obj.GetFXCBLVersionInfo());

                // BP
                verList.Add(_verFXCBP = "BP:" + o_obj.GetFXCBPVersionInfo());

                // DL.Lib
                verList.Add(_verFXCDLLib = "DLLib:" + o_obj.GetFXCDLLibVersionInfo());

                // DL
                verList.Add(_verFXCDL = "DL:" + o_obj.GetFXCDLVersionInfo());

                // DocFactory
                verList.Add(_verFXCDocFac = "DOCFact:" + LoadFXCDocFactoryVersion());

                // EA.Ext
                verList.Add(_verFXCEAExt = "EAExt:" + o_obj.GetFXCEAExtSrcVersionInfo());

                // EA.LDAP
                verList.Add(_verFXCEALDAP = "EALDAP:" + o_obj.GetFXCEALDAPVersionInfo());

                // Entity
                verList.Add(_verFXCEntity = "Entity:" + o_obj.GetFXCEntityVersionInfo());

                // Exception
                verList.Add(_verFXCException = "Exception:" + o_obj.GetFXCExceptionVersionInfo());

                // Img
                verList.Add(_verFXCImg = "IMG:" + o_obj.GetFXCImgVersionInfo());

                // Lic
                verList.Add(_verFXCLic = "LIC:" + o_obj.GetFXCLicVersionInfo());

                // Log
                verList.Add(_verFXCLog = "Log:" + o_obj.GetFXCLogVersionInfo());

                // Network
                verList.Add(_verFXCNetwork = "Network:" + o_obj.GetFXCNetworkVersionInfo());

                // Secure
                verList.Add(_verFXCSecure = "Secure:" + o_obj.GetFXCSecureVersionInfo());

                // Utility
                verList.Add(_verFXCUtility = "Utility:" + o_obj.GetFXCUtilityVersionInfo());

                // bind data
                txtFxcWebClient.Text = _verWeb.Split(new string[] { ":" }, StringSplitOptions.None)[1];    // Web version
                // Splitting at ":" and taking element 1 drops the label: "DB:5.2" gives ["DB",
                // "5.2"], so "5.2" is shown. If a version is empty, element 1 is "". If a version
                // itself holds a colon, only the text before it appears.
                txtDBVersion.Text = _verDB.Split(new string[] { ":" }, StringSplitOptions.None)[1];         // Data version
                txtFXCBLVersion.Text = _verFXCBL.Split(new string[] { ":" }, StringSplitOptions.None)[1];   // BL version
                // The data-access box shows the DL value; DLLib, EAExt, EALDAP, Entity, Exception,
                // LIC, Log, Network, Secure and Utility appear only in the clipboard text.
                txtDBAVersion.Text = _verFXCDL.Split(new string[] { ":" }, StringSplitOptions.None)[1];     // DA version
                txtFXCBPVersion.Text = _verFXCBP.Split(new string[] { ":" }, StringSplitOptions.None)[1];   // BP version
                txtDocFacVersion.Text = _verFXCDocFac.Split(new string[] { ":" }, StringSplitOptions.None)[1]; // Doc Factory
                txtImgVersion.Text = _verFXCImg.Split(new string[] { ":" }, StringSplitOptions.None)[1];    // Image version

                // copy to clipboard
                CopyToClipboard();

            }
            catch(Exception exp)
            {
                // The full exception text, stack trace included, is emitted into the page output.
                Response.Write(exp.ToString());
            }
        }

        /// <summary>
        /// Load the Web version.
        /// </summary>
        private string LoadWebVersion()
        {
            System.Reflection.Assembly asmAsm = System.Reflection.Assembly.GetExecutingAssembly();
            return asmAsm.GetName().Version.ToString();
        }

        /// <summary>
        /// Load the FXCDocFactory version.
        /// </summary>
        private string LoadFXCDocFactoryVersion()
        {
            // The Render type is used only to locate the document factory assembly and read its
            // version.
            System.Reflection.Assembly asmAsm = System.Reflection.Assembly.GetAssembly(typeof(Render));
            return asmAsm.GetName().Version.ToString();
        }

        /// <summary>
        /// build string and copy to clipboard.
        /// </summary>
        private void CopyToClipboard()
        {
            var sb = new StringBuilder();
            foreach (var ver in verList)
            {
                sb.AppendLine(ver);
            }

            hfClipboard.Value = sb.ToString();
        }
    }
}
