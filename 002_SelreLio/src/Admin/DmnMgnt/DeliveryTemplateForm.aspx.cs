/*
 * Renders and saves one delivery template in an admin web page: a record with a name, a domain, a
 * description and a visibility, plus a flat list of RawComponent entries keyed by usage-reference
 * strings that hold fax, email, HTTP, FTP, file and print settings. On the first request Page_Load
 * fills the lookup controls: the domain tree, the priority, visibility and location lists, and the
 * cover pages. It then either prepares a blank form for the domain given in the "did" query value
 * or loads the template named by "id" through PopulateField. Toolbar buttons 0 to 2 call Save,
 * which rebuilds the component list from the controls with GetCompList and sends it to the admin
 * manager. Save writes the returned id into the hidden field hfTemplateID, and that field is the
 * only state that carries the template's identity across postbacks. Button 3 calls PopulateField
 * to reload the form from that id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using FXC3;
using FXC3.BP.Retr;
using FXC3.BP.IF.Retr;
using FXC3.BL.Data;
using FXC3.Entity.Cfg;
using FXC3.BL.IF.Cfg;
using FXC3.BL.UT;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BL;
using FXC3.BL.IF;
using CompRef = FXC3.BL.IF.Cfg.ComptUsageRef;

namespace SelreLio.Admin.DmnMgnt
{
    public partial class DeliveryTemplateForm : AdminManagementBase
    {

        #region Page Event
        /// <summary>
        /// Page Event
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Exceptions of type FXCException go to HandleException, which reports them through
            // the page's notification control. Any other exception is rethrown to ASP.NET.
            // Exceptions raised inside PopulateField never reach this point, because that method
            // catches its own.
            try
            {
                // All lookups and field values are loaded only on the first request. Postbacks,
                // including toolbar clicks, skip this block and work with whatever the controls
                // already hold.
                if (!Page.IsPostBack)
                {
                    //Domain Name
                    IXmlRetrieval domRetr = new XmlRetrieval(authUser.DomainID);
                    // The domain tree sits inside the template of the first item of the ddlDomain
                    // combo, so it can only be reached with FindControl by its ID. PopulateField
                    // and Save repeat the same lookup.
                    RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                    // The tree nodes come from the XML domain list built for the signed-in user's
                    // domain. Node values are later matched against domain ids as strings, for
                    // example "42" against template.DomainID.ToString().
                    tvDomain.LoadXml(domRetr.GetDomainList());

                    //Priority DataSource
                    RetrieveTypes retrTypes = RetrieveTypes.DELIVERY_PRIORITY_CONST_LIST;
                    // Priority choices are read from the general data sources for this user.
                    // Localize.PriorityList converts them into the bindable list that supplies the
                    // values stored under FAX_PRIORITY.
                    IDictionary dsPriority = DataRetrieval.GetGeneralDataSources(authUser.UserID, retrTypes);

                    ddlFaxPriority.DataSource = Localize.PriorityList(dsPriority);
                    ddlFaxPriority.DataBind();

                    //Visibility DataSource
                    RetrieveTypes retrTypesVis = RetrieveTypes.USER_VISIBILITY_LIST;
                    // Visibility choices come from the user data sources. Their values must parse
                    // as Int32, because Save converts the selected one with Convert.ToInt32.
                    IDictionary dsVisibility = DataRetrieval.GetUserDataSources(authUser.UserID, retrTypesVis);
                    ddlVisibility.DataSource = Localize.VisibilityList(dsVisibility);
                    ddlVisibility.DataBind();

                    //Location
                    string xml = Localize.BorderTextLocationXml();
                    // The same location XML feeds all 24 border-location combos, four for each of
                    // the six channels. These lists have to be loaded before PopulateField runs,
                    // so that the stored location values can be matched to items.
                    ddlFaxLocation.LoadXml(xml);
                    ddlFaxLocation2.LoadXml(xml);
                    ddlFaxLocation3.LoadXml(xml);
                    ddlFaxLocation4.LoadXml(xml);
                    ddlEmlLocation.LoadXml(xml);
                    ddlEmlLocation2.LoadXml(xml);
                    ddlEmlLocation3.LoadXml(xml);
                    ddlEmlLocation4.LoadXml(xml);
                    ddlHttpLocation.LoadXml(xml);
                    ddlHttpLocation2.LoadXml(xml);
                    ddlHttpLocation3.LoadXml(xml);
                    ddlHttpLocation4.LoadXml(xml);
                    ddlFtpLocation.LoadXml(xml);
                    ddlFtpLocation2.LoadXml(xml);
                    ddlFtpLocation3.LoadXml(xml);
                    ddlFtpLocation4.LoadXml(xml);
                    ddlFileLocation.LoadXml(xml);
                    ddlFileLocation2.LoadXml(xml);
                    ddlFileLocation3.LoadXml(xml);
                    ddlFileLocation4.LoadXml(xml);
                    ddlPrintLocation.LoadXml(xml);
                    ddlPrintLocation2.LoadXml(xml);
                    ddlPrintLocation3.LoadXml(xml);
                    ddlPrintLocation4.LoadXml(xml);

                    // With no "id" in the query string, the page opens for a new template. The
                    // target domain then comes from the "did" query value. If "did" is missing or
                    // not numeric, long.Parse throws, and the general catch rethrows the
                    // exception.
                    if (Request.QueryString["id"] == null)
                    {
                        //Fax

                        //Cover page
                        RetrieveTypes retrRTs = RetrieveTypes.COVERPAGE_LIST_BY_DOMAIN;
                        // The cover-page list is limited to the domain given in "did". It is bound
                        // here only for new templates, because PopulateField binds it again for
                        // the stored template's own domain.
                        IDictionary cover = DataRetrieval.GetDomainDataSources(authUser.UserID, retrRTs, long.Parse(Request.QueryString["did"]));
                        ddlFaxCP.DataSource = cover;
                        ddlFaxCP.DataBind();

                        // If the "SelectNone" entry is missing from the Common global resources,
                        // the literal "None" is used as the label.
                        string dfNone = (GetGlobalResourceObject("Common", "SelectNone") == null) ? "None" : GetGlobalResourceObject("Common", "SelectNone").ToString().Trim();
                        // The "none" item is inserted at index 0 with an empty value. A template
                        // with no cover page therefore stores an empty string under FAX_COVERPAGE,
                        // and index 0 becomes the blank default.
                        ddlFaxCP.Items.Insert(0, new RadComboBoxItem(dfNone, ""));

                        // The tree node whose value equals "did" is preselected. If no node
                        // matches, the tree has no selection, and Save's Convert.ToInt64 of the
                        // empty SelectedValue throws, which then shows up as an error
                        // notification.
                        if (tvDomain.FindNodeByValue(Request.QueryString["did"]) != null)
                            tvDomain.FindNodeByValue(Request.QueryString["did"]).Selected = true;
                    }
                    else
                    {
                        // The trimmed id is kept in hfTemplateID so that PopulateField and later
                        // postbacks can read it. If "id" holds only whitespace, the field ends up
                        // empty and PopulateField takes its blank branch.
                        hfTemplateID.Value = Request.QueryString["id"].Trim();
                        PopulateField();
                    }

                }

            }
            catch (FXCException fe)
            {
                HandleException(fe, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Fills every control either from the template whose id is in hfTemplateID or with the
        /// defaults for a new template. Page_Load reaches this method only when an id was given,
        /// while toolbar button 3 reaches it at any time. After a save, hfTemplateID holds the
        /// returned id, so a reload shows the stored data instead of blanking the form.
        /// </summary>
        private void PopulateField()
        {
            try
            {
                RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");

                #region Load Template Data
                // An empty or whitespace-only hidden value selects the blank-defaults branch. Any
                // other value must parse as a long, or long.Parse throws and the error is shown as
                // a notification.
                if (!string.IsNullOrWhiteSpace(hfTemplateID.Value.Trim()))
                {
                    // The template, together with its ComponentList, is fetched through an
                    // object-retrieval provider created for the signed-in user.
                    IObjRetrieval objretr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    Template template = objretr.GetTemplate(long.Parse(hfTemplateID.Value.Trim()));

                    txtName.Text = template.Name;

                    tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                    // The tree node matching the template's domain is selected when the domain
                    // tree contains it. If it doesn't, the tree keeps whatever selection it
                    // already had.
                    if (tvDomain.FindNodeByValue(template.DomainID.ToString()) != null)
                        tvDomain.FindNodeByValue(template.DomainID.ToString()).Selected = true;

                    txtDesc.Text = template.Desc;

                    // Visibility is selected by the template's numeric id, rendered as a string.
                    // The lookup list bound in Page_Load must therefore contain that value.
                    ddlVisibility.SelectedValue = template.VisibilityID.ToString();

                    //Fax

                    txtFaxBorderTxt.Text = GetComptData(template, CompRef.FAX_BORDER_TEXT.ToString());
                    // Every field below is read with GetComptData under the same key that
                    // GetCompList writes. If a template lacks one of these keys, an exception
                    // stops the method at that line, the fields after it keep their old values,
                    // and the error appears as a notification.
                    txtFaxBorderTxt2.Text = GetComptData(template, CompRef.FAX_BORDER_TEXT2.ToString());
                    txtFaxBorderTxt3.Text = GetComptData(template, CompRef.FAX_BORDER_TEXT3.ToString());
                    txtFaxBorderTxt4.Text = GetComptData(template, CompRef.FAX_BORDER_TEXT4.ToString());
                    ddlFaxLocation.SelectedValue = GetComptData(template, CompRef.FAX_BORDER_LOCATION.ToString());
                    ddlFaxLocation2.SelectedValue = GetComptData(template, CompRef.FAX_BORDER_LOCATION2.ToString());
                    ddlFaxLocation3.SelectedValue = GetComptData(template, CompRef.FAX_BORDER_LOCATION3.ToString());
                    ddlFaxLocation4.SelectedValue = GetComptData(template, CompRef.FAX_BORDER_LOCATION4.ToString());
                    txtFaxSubject.Text = GetComptData(template, CompRef.FAX_SUBJECT.ToString());
                    txtFaxNotes.Text = GetComptData(template, CompRef.FAX_NOTES.ToString());
                    //Cover page
                    RetrieveTypes retrRTs = RetrieveTypes.COVERPAGE_LIST_BY_DOMAIN;
                    // Cover pages are rebound for the template's own domain rather than for the
                    // "did" query value. This keeps the stored FAX_COVERPAGE value among the
                    // list's items.
                    IDictionary cover = DataRetrieval.GetDomainDataSources(authUser.UserID, retrRTs, template.DomainID);
                    ddlFaxCP.DataSource = cover;
                    ddlFaxCP.DataBind();

                    string dfNone = (GetGlobalResourceObject("Common", "SelectNone") == null) ? "None" : GetGlobalResourceObject("Common", "SelectNone").ToString().Trim();
                    ddlFaxCP.Items.Insert(0, new RadComboBoxItem(dfNone, ""));

                    // The stored cover page is selected only after the "none" item has been
                    // inserted, so an empty stored value lands on that item.
                    ddlFaxCP.SelectedValue = GetComptData(template, CompRef.FAX_COVERPAGE.ToString());
                    ddlFaxInclAtt.SelectedValue = GetComptData(template, CompRef.FAX_INCLUDE_ATTACHMENT.ToString());
                    ddlFaxPriority.SelectedValue = GetComptData(template, CompRef.FAX_PRIORITY.ToString());
                    ddlFaxSendUsrPro.SelectedValue = GetComptData(template, CompRef.FAX_SENDUSERPROFILE.ToString());
                    txtFaxAddr.Text = GetComptData(template, CompRef.FAX_DELIVERY_ADDR.ToString());
                    ddlFaxSendRaw.SelectedValue = GetComptData(template, CompRef.FAX_RAW_SEND.ToString());

                    //Email
                    txtEmlBorderTxt.Text = GetComptData(template, CompRef.EML_BORDER_TEXT.ToString());
                    txtEmlBorderTxt2.Text = GetComptData(template, CompRef.EML_BORDER_TEXT2.ToString());
                    txtEmlBorderTxt3.Text = GetComptData(template, CompRef.EML_BORDER_TEXT3.ToString());
                    txtEmlBorderTxt4.Text = GetComptData(template, CompRef.EML_BORDER_TEXT4.ToString());
                    ddlEmlLocation.SelectedValue = GetComptData(template, CompRef.EML_BORDER_LOCATION.ToString());
                    ddlEmlLocation2.SelectedValue = GetComptData(template, CompRef.EML_BORDER_LOCATION2.ToString());
                    ddlEmlLocation3.SelectedValue = GetComptData(template, CompRef.EML_BORDER_LOCATION3.ToString());
                    ddlEmlLocation4.SelectedValue = GetComptData(template, CompRef.EML_BORDER_LOCATION4.ToString());
                    txtEmlFrom.Text = GetComptData(template, CompRef.EML_FROM.ToString());
                    txtEmlSubject.Text = GetComptData(template, CompRef.EML_SUBJECT.ToString());
                    txtEmlImgFN.Text = GetComptData(template, CompRef.EML_IMAGEFILENAME.ToString());
                    // The email body goes into an editor control's Content rather than a text box.
                    // GetCompList reads it back from Content.
                    edEmlBody.Content = GetComptData(template, CompRef.EML_BODY_TEXT.ToString());
                    ddlEmlBodyFormat.SelectedValue = GetComptData(template, CompRef.EML_BODY_FORMAT.ToString());

                    //Http
                    txtHttpBorderTxt.Text = GetComptData(template, CompRef.HTTP_BORDER_TEXT.ToString());
                    txtHttpBorderTxt2.Text = GetComptData(template, CompRef.HTTP_BORDER_TEXT2.ToString());
                    txtHttpBorderTxt3.Text = GetComptData(template, CompRef.HTTP_BORDER_TEXT3.ToString());
                    txtHttpBorderTxt4.Text = GetComptData(template, CompRef.HTTP_BORDER_TEXT4.ToString());
                    ddlHttpLocation.SelectedValue = GetComptData(template, CompRef.HTTP_BORDER_LOCATION.ToString());
                    ddlHttpLocation2.SelectedValue = GetComptData(template, CompRef.HTTP_BORDER_LOCATION2.ToString());
                    ddlHttpLocation3.SelectedValue = GetComptData(template, CompRef.HTTP_BORDER_LOCATION3.ToString());
                    ddlHttpLocation4.SelectedValue = GetComptData(template, CompRef.HTTP_BORDER_LOCATION4.ToString());
                    ddlHttpMethod.SelectedValue = GetComptData(template, CompRef.HTTP_METHOD.ToString());
                    txtHttpImgFN.Text = GetComptData(template, CompRef.HTTP_IMAGEFILENAME.ToString());
                    txtHttpReportQS.Text = GetComptData(template, CompRef.HTTP_REPORT_QS.ToString());
                    txtHttpReportBody.Text = GetComptData(template, CompRef.HTTP_REPORT_BODY.ToString());

                    //Ftp
                    txtFtpBorderTxt.Text = GetComptData(template, CompRef.FTP_BORDER_TEXT.ToString());
                    txtFtpBorderTxt2.Text = GetComptData(template, CompRef.FTP_BORDER_TEXT2.ToString());
                    txtFtpBorderTxt3.Text = GetComptData(template, CompRef.FTP_BORDER_TEXT3.ToString());
                    txtFtpBorderTxt4.Text = GetComptData(template, CompRef.FTP_BORDER_TEXT4.ToString());
                    ddlFtpLocation.SelectedValue = GetComptData(template, CompRef.FTP_BORDER_LOCATION.ToString());
                    ddlFtpLocation2.SelectedValue = GetComptData(template, CompRef.FTP_BORDER_LOCATION2.ToString());
                    ddlFtpLocation3.SelectedValue = GetComptData(template, CompRef.FTP_BORDER_LOCATION3.ToString());
                    ddlFtpLocation4.SelectedValue = GetComptData(template, CompRef.FTP_BORDER_LOCATION4.ToString());
                    txtFtpImgFN.Text = GetComptData(template, CompRef.FTP_IMAGEFILENAME.ToString());
                    txtFtpReportFN.Text = GetComptData(template, CompRef.FTP_REPORT_FILE.ToString());
                    txtFtpReportBody.Text = GetComptData(template, CompRef.FTP_REPORT_BODY.ToString());

                    //File
                    txtFileBorderTxt.Text = GetComptData(template, CompRef.FILE_BORDER_TEXT.ToString());
                    txtFileBorderTxt2.Text = GetComptData(template, CompRef.FILE_BORDER_TEXT2.ToString());
                    txtFileBorderTxt3.Text = GetComptData(template, CompRef.FILE_BORDER_TEXT3.ToString());
                    txtFileBorderTxt4.Text = GetComptData(template, CompRef.FILE_BORDER_TEXT4.ToString());
                    ddlFileLocation.SelectedValue = GetComptData(template, CompRef.FILE_BORDER_LOCATION.ToString());
                    ddlFileLocation2.SelectedValue = GetComptData(template, CompRef.FILE_BORDER_LOCATION2.ToString());
                    ddlFileLocation3.SelectedValue = GetComptData(template, CompRef.FILE_BORDER_LOCATION3.ToString());
                    ddlFileLocation4.SelectedValue = GetComptData(template, CompRef.FILE_BORDER_LOCATION4.ToString());
                    txtFileImgFN.Text = GetComptData(template, CompRef.FILE_IMAGEFILENAME.ToString());
                    txtFileReportFN.Text = GetComptData(template, CompRef.FILE_REPORT_FILE.ToString());
                    txtFileReportBody.Text = GetComptData(template, CompRef.FILE_REPORT_BODY.ToString());

                    //Print
                    txtPrintBorderTxt.Text = GetComptData(template, CompRef.PRINT_BORDER_TEXT.ToString());
                    txtPrintBorderTxt2.Text = GetComptData(template, CompRef.PRINT_BORDER_TEXT2.ToString());
                    txtPrintBorderTxt3.Text = GetComptData(template, CompRef.PRINT_BORDER_TEXT3.ToString());
                    txtPrintBorderTxt4.Text = GetComptData(template, CompRef.PRINT_BORDER_TEXT4.ToString());
                    ddlPrintLocation.SelectedValue = GetComptData(template, CompRef.PRINT_BORDER_LOCATION.ToString());
                    ddlPrintLocation2.SelectedValue = GetComptData(template, CompRef.PRINT_BORDER_LOCATION2.ToString());
                    ddlPrintLocation3.SelectedValue = GetComptData(template, CompRef.PRINT_BORDER_LOCATION3.ToString());
                    ddlPrintLocation4.SelectedValue = GetComptData(template, CompRef.PRINT_BORDER_LOCATION4.ToString());
                    ddlPrintWith.SelectedValue = GetComptData(template, CompRef.PRINT_WITH.ToString());
                    txtPrintBPBody.Text = GetComptData(template, CompRef.PRINT_BP_BODY.ToString());
                }
                #endregion
                #region Empty Template Data
                else
                {
                    // This branch runs when hfTemplateID is empty, for example on toolbar button 3
                    // before the first save. It resets every control to the defaults a new
                    // template starts with.
                    txtName.Text = "";

                    tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                    // The domain is selected again from the "did" query value, the same way
                    // Page_Load does it for new templates.
                    if (tvDomain.FindNodeByValue(Request.QueryString["did"]) != null)
                        tvDomain.FindNodeByValue(Request.QueryString["did"]).Selected = true;

                    txtDesc.Text = "";

                    // Visibility defaults to the list item whose value is "1", not to the first
                    // item in the list.
                    ddlVisibility.SelectedValue = "1";

                    //Fax

                    txtFaxBorderTxt.Text = "";
                    txtFaxBorderTxt2.Text = "";
                    txtFaxBorderTxt3.Text = "";
                    txtFaxBorderTxt4.Text = "";
                    ddlFaxLocation.SelectedIndex = 0;
                    ddlFaxLocation2.SelectedIndex = 0;
                    ddlFaxLocation3.SelectedIndex = 0;
                    ddlFaxLocation4.SelectedIndex = 0;
                    txtFaxSubject.Text = "";
                    txtFaxNotes.Text = "";
                    // Index 0 is the "none" item inserted in Page_Load, so a reset template has no
                    // cover page.
                    ddlFaxCP.SelectedIndex = 0;
                    ddlFaxInclAtt.SelectedIndex = 0;
                    ddlFaxPriority.SelectedIndex = 0;
                    ddlFaxSendUsrPro.SelectedIndex = 0;
                    txtFaxAddr.Text = "";
                    // The raw-send choice defaults to the second item (index 1). Every other list
                    // in this branch resets to index 0.
                    ddlFaxSendRaw.SelectedIndex = 1;

                    //Email
                    txtEmlBorderTxt.Text = "";
                    txtEmlBorderTxt2.Text = "";
                    txtEmlBorderTxt3.Text = "";
                    txtEmlBorderTxt4.Text = "";
                    ddlEmlLocation.SelectedIndex = 0;
                    ddlEmlLocation2.SelectedIndex = 0;
                    ddlEmlLocation3.SelectedIndex = 0;
                    ddlEmlLocation4.SelectedIndex = 0;
                    txtEmlFrom.Text = "";
                    txtEmlSubject.Text = "";
                    txtEmlImgFN.Text = "";
                    edEmlBody.Content = "";
                    ddlEmlBodyFormat.SelectedIndex = 0;

                    //Http
                    txtHttpBorderTxt.Text = "";
                    txtHttpBorderTxt2.Text = "";
                    txtHttpBorderTxt3.Text = "";
                    txtHttpBorderTxt4.Text = "";
                    ddlHttpLocation.SelectedIndex = 0;
                    ddlHttpLocation2.SelectedIndex = 0;
                    ddlHttpLocation3.SelectedIndex = 0;
                    ddlHttpLocation4.SelectedIndex = 0;
                    ddlHttpMethod.SelectedIndex = 0;
                    txtHttpImgFN.Text = "";
                    txtHttpReportQS.Text = "";
                    txtHttpReportBody.Text = "";

                    //Ftp
                    txtFtpBorderTxt.Text = "";
                    txtFtpBorderTxt2.Text = "";
                    txtFtpBorderTxt3.Text = "";
                    txtFtpBorderTxt4.Text = "";
                    ddlFtpLocation.SelectedIndex = 0;
                    ddlFtpLocation2.SelectedIndex = 0;
                    ddlFtpLocation3.SelectedIndex = 0;
                    ddlFtpLocation4.SelectedIndex = 0;
                    txtFtpImgFN.Text = "";
                    txtFtpReportFN.Text = "";
                    txtFtpReportBody.Text = "";

                    //File
                    txtFileBorderTxt.Text = "";
                    txtFileBorderTxt2.Text = "";
                    txtFileBorderTxt3.Text = "";
                    txtFileBorderTxt4.Text = "";
                    ddlFileLocation.SelectedIndex = 0;
                    ddlFileLocation2.SelectedIndex = 0;
                    ddlFileLocation3.SelectedIndex = 0;
                    ddlFileLocation4.SelectedIndex = 0;
                    txtFileImgFN.Text = "";
                    txtFileReportFN.Text = "";
                    txtFileReportBody.Text = "";

                    //Print
                    txtPrintBorderTxt.Text = "";
                    txtPrintBorderTxt2.Text = "";
                    txtPrintBorderTxt3.Text = "";
                    txtPrintBorderTxt4.Text = "";
                    ddlPrintLocation.SelectedIndex = 0;
                    ddlPrintLocation2.SelectedIndex = 0;
                    ddlPrintLocation3.SelectedIndex = 0;
                    ddlPrintLocation4.SelectedIndex = 0;
                    ddlPrintWith.SelectedIndex = 0;
                    txtPrintBPBody.Text = "";
                }
                #endregion

            }
            catch (FXCException fe)
            {
                // FXCException goes to the shared handler. Any other failure, such as a parse
                // error or a missing component key, is shown as a notification instead of being
                // rethrown.
                HandleException(fe, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        /// <summary>
        /// Returns the Data of the first component whose UsageRef equals configID, using a linear,
        /// case-sensitive string comparison. If two components share a key, the earlier one wins.
        /// If no component has the key, List.Find returns the element type's default value, so
        /// reading .Data only works when every expected key is present.
        /// </summary>
        private string GetComptData(Template template, string configID)
        {
            return template.ComponentList.Find(delegate(RawComponent c) { return c.UsageRef.Equals(configID); }).Data;
        }
        private RawComponent GetComp(Template template, string compt)
        {
            return template.ComponentList.Find(delegate(RawComponent c) { return c.UsageRef.Equals(compt); });
        }
        #endregion

        #region Save
        /// <summary>
        /// Builds a new component list from the current control values, with one entry for each
        /// field. That makes 73 entries: 16 fax, 13 email, 12 HTTP, 11 FTP, 11 file and 10 print.
        /// The keys match exactly the ones PopulateField reads, so a saved template loads back into
        /// the same controls. Every value is trimmed, which means leading or trailing spaces typed
        /// into border text, notes or bodies are not kept.
        /// </summary>
        private List<RawComponent> GetCompList()
        {
            List<RawComponent> newCompList = new List<RawComponent>();

            #region Fax
            // The four border texts are stored in order, each as its own keyed entry. The numbered
            // keys 2 to 4 have to stay paired with the numbered text boxes and location combos.
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_BORDER_TEXT.ToString(), Data = txtFaxBorderTxt.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_BORDER_TEXT2.ToString(), Data = txtFaxBorderTxt2.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_BORDER_TEXT3.ToString(), Data = txtFaxBorderTxt3.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_BORDER_TEXT4.ToString(), Data = txtFaxBorderTxt4.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_BORDER_LOCATION.ToString(), Data = ddlFaxLocation.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_BORDER_LOCATION2.ToString(), Data = ddlFaxLocation2.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_BORDER_LOCATION3.ToString(), Data = ddlFaxLocation3.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_BORDER_LOCATION4.ToString(), Data = ddlFaxLocation4.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_SUBJECT.ToString(), Data = txtFaxSubject.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_NOTES.ToString(), Data = txtFaxNotes.Text.Trim() });
            // The cover-page value is an empty string when the inserted "none" item is selected.
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_COVERPAGE.ToString(), Data = ddlFaxCP.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_INCLUDE_ATTACHMENT.ToString(), Data = ddlFaxInclAtt.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_PRIORITY.ToString(), Data = ddlFaxPriority.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_SENDUSERPROFILE.ToString(), Data = ddlFaxSendUsrPro.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_DELIVERY_ADDR.ToString(), Data = txtFaxAddr.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FAX_RAW_SEND.ToString(), Data = ddlFaxSendRaw.SelectedValue.Trim() });
            #endregion

            #region Email
            // The email block stores the same four border text and location pairs as fax, followed
            // by sender, subject, image file name, body and body format.
            newCompList.Add(new RawComponent() { UsageRef = CompRef.EML_BORDER_TEXT.ToString(), Data = txtEmlBorderTxt.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.EML_BORDER_TEXT2.ToString(), Data = txtEmlBorderTxt2.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.EML_BORDER_TEXT3.ToString(), Data = txtEmlBorderTxt3.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.EML_BORDER_TEXT4.ToString(), Data = txtEmlBorderTxt4.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.EML_BORDER_LOCATION.ToString(), Data = ddlEmlLocation.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.EML_BORDER_LOCATION2.ToString(), Data = ddlEmlLocation2.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.EML_BORDER_LOCATION3.ToString(), Data = ddlEmlLocation3.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.EML_BORDER_LOCATION4.ToString(), Data = ddlEmlLocation4.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.EML_FROM.ToString(), Data = txtEmlFrom.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.EML_SUBJECT.ToString(), Data = txtEmlSubject.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.EML_IMAGEFILENAME.ToString(), Data = txtEmlImgFN.Text.Trim() });
            // The email body comes from the editor's Content, trimmed like every other value.
            newCompList.Add(new RawComponent() { UsageRef = CompRef.EML_BODY_TEXT.ToString(), Data = edEmlBody.Content.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.EML_BODY_FORMAT.ToString(), Data = ddlEmlBodyFormat.SelectedValue.Trim() });
            #endregion

            #region Http
            // The HTTP block follows the border pairs with the method, the image file name, and
            // the report query string and body.
            newCompList.Add(new RawComponent() { UsageRef = CompRef.HTTP_BORDER_TEXT.ToString(), Data = txtHttpBorderTxt.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.HTTP_BORDER_TEXT2.ToString(), Data = txtHttpBorderTxt2.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.HTTP_BORDER_TEXT3.ToString(), Data = txtHttpBorderTxt3.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.HTTP_BORDER_TEXT4.ToString(), Data = txtHttpBorderTxt4.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.HTTP_BORDER_LOCATION.ToString(), Data = ddlHttpLocation.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.HTTP_BORDER_LOCATION2.ToString(), Data = ddlHttpLocation2.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.HTTP_BORDER_LOCATION3.ToString(), Data = ddlHttpLocation3.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.HTTP_BORDER_LOCATION4.ToString(), Data = ddlHttpLocation4.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.HTTP_METHOD.ToString(), Data = ddlHttpMethod.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.HTTP_IMAGEFILENAME.ToString(), Data = txtHttpImgFN.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.HTTP_REPORT_QS.ToString(), Data = txtHttpReportQS.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.HTTP_REPORT_BODY.ToString(), Data = txtHttpReportBody.Text.Trim() });
            #endregion

            #region Ftp
            // The FTP block and the file block share the same shape: border pairs, image file
            // name, report file name and report body.
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FTP_BORDER_TEXT.ToString(), Data = txtFtpBorderTxt.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FTP_BORDER_TEXT2.ToString(), Data = txtFtpBorderTxt2.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FTP_BORDER_TEXT3.ToString(), Data = txtFtpBorderTxt3.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FTP_BORDER_TEXT4.ToString(), Data = txtFtpBorderTxt4.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FTP_BORDER_LOCATION.ToString(), Data = ddlFtpLocation.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FTP_BORDER_LOCATION2.ToString(), Data = ddlFtpLocation2.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FTP_BORDER_LOCATION3.ToString(), Data = ddlFtpLocation3.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FTP_BORDER_LOCATION4.ToString(), Data = ddlFtpLocation4.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FTP_IMAGEFILENAME.ToString(), Data = txtFtpImgFN.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FTP_REPORT_FILE.ToString(), Data = txtFtpReportFN.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FTP_REPORT_BODY.ToString(), Data = txtFtpReportBody.Text.Trim() });
            #endregion

            #region File
            // The file-channel values go under the FILE_* keys in the same order as the FTP
            // entries above.
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FILE_BORDER_TEXT.ToString(), Data = txtFileBorderTxt.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FILE_BORDER_TEXT2.ToString(), Data = txtFileBorderTxt2.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FILE_BORDER_TEXT3.ToString(), Data = txtFileBorderTxt3.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FILE_BORDER_TEXT4.ToString(), Data = txtFileBorderTxt4.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FILE_BORDER_LOCATION.ToString(), Data = ddlFileLocation.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FILE_BORDER_LOCATION2.ToString(), Data = ddlFileLocation2.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FILE_BORDER_LOCATION3.ToString(), Data = ddlFileLocation3.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FILE_BORDER_LOCATION4.ToString(), Data = ddlFileLocation4.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FILE_IMAGEFILENAME.ToString(), Data = txtFileImgFN.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FILE_REPORT_FILE.ToString(), Data = txtFileReportFN.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.FILE_REPORT_BODY.ToString(), Data = txtFileReportBody.Text.Trim() });
            #endregion

            #region Print
            // The print block ends with the print-with choice and the body text stored under
            // PRINT_BP_BODY.
            newCompList.Add(new RawComponent() { UsageRef = CompRef.PRINT_BORDER_TEXT.ToString(), Data = txtPrintBorderTxt.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.PRINT_BORDER_TEXT2.ToString(), Data = txtPrintBorderTxt2.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.PRINT_BORDER_TEXT3.ToString(), Data = txtPrintBorderTxt3.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.PRINT_BORDER_TEXT4.ToString(), Data = txtPrintBorderTxt4.Text.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.PRINT_BORDER_LOCATION.ToString(), Data = ddlPrintLocation.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.PRINT_BORDER_LOCATION2.ToString(), Data = ddlPrintLocation2.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.PRINT_BORDER_LOCATION3.ToString(), Data = ddlPrintLocation3.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.PRINT_BORDER_LOCATION4.ToString(), Data = ddlPrintLocation4.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.PRINT_WITH.ToString(), Data = ddlPrintWith.SelectedValue.Trim() });
            newCompList.Add(new RawComponent() { UsageRef = CompRef.PRINT_BP_BODY.ToString(), Data = txtPrintBPBody.Text.Trim() });
            #endregion

            // The list is returned new on every call, and Save assigns it whole to the template.
            // Components are never merged with a previously loaded list.
            return newCompList;
        }
        /// <summary>
        /// Saves the form as a template, using val, the toolbar button number, to decide how the id
        /// is handled. When val is 0, TemplateID is not assigned here, so it keeps whatever value
        /// the Template constructor gives it. When val is 1 or 2, the current id from hfTemplateID
        /// is used, or 0 if no id has been stored yet. Either way, the id returned by SaveTemplate
        /// replaces the hidden value.
        /// </summary>
        private void Save(int val)
        {
            try
            {
                RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                Template template = new Template()
                {
                    Name = txtName.Text.Trim()
                    ,
                    DomainID = Convert.ToInt64(tvDomain.SelectedValue.Trim())
                    ,
                    Desc = txtDesc.Text.Trim()
                    ,
                    VisibilityID = Convert.ToInt32(ddlVisibility.SelectedValue)
                };

                // Only positive button values carry an existing id. For example, after a first
                // save returns 57, val 1 sends TemplateID 57, while val 0 does not set the id at
                // all.
                if (val > 0){
                    if (!string.IsNullOrWhiteSpace(hfTemplateID.Value.Trim()))
                        template.TemplateID = Convert.ToInt64(hfTemplateID.Value.Trim());
                    else
                        template.TemplateID = 0;
                }

                // The header fields are set before this assignment, so the component list is the
                // last part of the template to be filled.
                template.ComponentList = GetCompList();

                IAdminManager db = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                // SaveTemplate returns the template's id as a long. Storing it in hfTemplateID
                // makes later saves with val above 0, and reloads through button 3, act on this
                // template.
                long result = db.SaveTemplate(template);
                hfTemplateID.Value = result.ToString();
                // If the "ResultSaved" local resource is missing, the English message "Delivery
                // template is saved." is used instead.
                string oKSave = (GetLocalResourceObject("ResultSaved") == null) ? "Delivery template is saved." : GetLocalResourceObject("ResultSaved").ToString().Trim();
                notification.SetNotification(oKSave, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);

                // Queues a client-side call carrying the button value and the message. For val 1
                // with the default text, the script is bindGrid('1', 'Delivery template is
                // saved.','ok'). The call is only queued after a successful save, because any
                // exception jumps past it.
                ajxManager.ResponseScripts.Add(string.Format("bindGrid('{0}', '{1}','ok')", val, oKSave));
            }
            catch (FXCException fe)
            {
                HandleException(fe, notification);
            }
            catch (Exception ex)
            {
                // Errors other than FXCException are shown as a top-right notification with the
                // delete icon, and no bindGrid script is queued.
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        #region RadToolbar Event
        /// <summary>
        /// Each toolbar item's Value must be an integer string. A non-numeric value makes
        /// Convert.ToInt32 throw, and nothing in this handler catches it.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int val = Convert.ToInt32(e.Item.Value);

            // Only values 0 to 3 do anything. Any other number matches no case and falls through
            // without effect.
            switch (val)
            {
                // Cases 0, 1 and 2 pass their own number on to Save. Save uses it to choose the id
                // handling and echoes it to bindGrid.
                case 0:
                    Save(0);
                    break;
                case 1:
                    Save(1);
                    break;
                case 2:
                    Save(2);
                    break;
                // Case 3 discards unsaved edits by reloading the form from hfTemplateID, or by
                // resetting it when no id has been stored yet.
                case 3:
                    PopulateField();
                    break;
            }
        }
        #endregion
    }
}
