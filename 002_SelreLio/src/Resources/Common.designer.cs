namespace Resources
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    [GeneratedCode("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    internal class Common
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Common()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Resources.Common", Assembly.Load("App_GlobalResources"));
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        private static string Get(string key)
        {
            return ResourceManager.GetString(key, resourceCulture);
        }

        internal static string ActionLog { get { return Get("ActionLog"); } }
        internal static string AddrTypeCSID { get { return Get("AddrTypeCSID"); } }
        internal static string AddrTypeEmail { get { return Get("AddrTypeEmail"); } }
        internal static string AddrTypeFax { get { return Get("AddrTypeFax"); } }
        internal static string AddrTypeFaxRaw { get { return Get("AddrTypeFaxRaw"); } }
        internal static string AddrTypeFile { get { return Get("AddrTypeFile"); } }
        internal static string AddrTypeFtp { get { return Get("AddrTypeFtp"); } }
        internal static string AddrTypeHttp { get { return Get("AddrTypeHttp"); } }
        internal static string AddrTypeMobile { get { return Get("AddrTypeMobile"); } }
        internal static string AddrTypePhone { get { return Get("AddrTypePhone"); } }
        internal static string AddrTypePrinter { get { return Get("AddrTypePrinter"); } }
        internal static string AddressBook { get { return Get("AddressBook"); } }
        internal static string Agent { get { return Get("Agent"); } }
        internal static string BarCodeSizeXml { get { return Get("BarCodeSizeXml"); } }
        internal static string BorderTextLocationXml { get { return Get("BorderTextLocationXml"); } }
        internal static string ConnTypeExch2003 { get { return Get("ConnTypeExch2003"); } }
        internal static string ConnTypeExch2007 { get { return Get("ConnTypeExch2007"); } }
        internal static string ConnTypeExch2007SP1 { get { return Get("ConnTypeExch2007SP1"); } }
        internal static string ConnTypeExch2010 { get { return Get("ConnTypeExch2010"); } }
        internal static string ConnTypeExch2010SP1 { get { return Get("ConnTypeExch2010SP1"); } }
        internal static string ConnTypeInternal { get { return Get("ConnTypeInternal"); } }
        internal static string ConnTypeOdbc { get { return Get("ConnTypeOdbc"); } }
        internal static string ConnTypeOleDb { get { return Get("ConnTypeOleDb"); } }
        internal static string Contact { get { return Get("Contact"); } }
        internal static string ContactGroup { get { return Get("ContactGroup"); } }
        internal static string CultureXml { get { return Get("CultureXml"); } }
        internal static string Daily { get { return Get("Daily"); } }
        internal static string DateFormatXml { get { return Get("DateFormatXml"); } }
        internal static string Delegation { get { return Get("Delegation"); } }
        internal static string DialPrefixRuleXml { get { return Get("DialPrefixRuleXml"); } }
        internal static string DialSuffixRuleXml { get { return Get("DialSuffixRuleXml"); } }
        internal static string DirProvAD { get { return Get("DirProvAD"); } }
        internal static string DirProvLinux { get { return Get("DirProvLinux"); } }
        internal static string DirProvLotus { get { return Get("DirProvLotus"); } }
        internal static string DirSyncAuthXml { get { return Get("DirSyncAuthXml"); } }
        internal static string DocCP { get { return Get("DocCP"); } }
        internal static string DocFolder { get { return Get("DocFolder"); } }
        internal static string DocImg { get { return Get("DocImg"); } }
        internal static string DocStd { get { return Get("DocStd"); } }
        internal static string Document { get { return Get("Document"); } }
        internal static string Domain { get { return Get("Domain"); } }
        internal static string ErrorLog { get { return Get("ErrorLog"); } }
        internal static string FaxAgent { get { return Get("FaxAgent"); } }
        internal static string FaxServer { get { return Get("FaxServer"); } }
        internal static string FileFormatXml { get { return Get("FileFormatXml"); } }
        internal static string Group { get { return Get("Group"); } }
        internal static string Inactive { get { return Get("Inactive"); } }
        internal static string IntervalAuto { get { return Get("IntervalAuto"); } }
        internal static string IntervalMinute { get { return Get("IntervalMinute"); } }
        internal static string IntervalMinutes { get { return Get("IntervalMinutes"); } }
        internal static string IntervalNoAuto { get { return Get("IntervalNoAuto"); } }
        internal static string IntervalSeconds { get { return Get("IntervalSeconds"); } }
        internal static string LabelAdd { get { return Get("LabelAdd"); } }
        internal static string LabelEdit { get { return Get("LabelEdit"); } }
        internal static string Message { get { return Get("Message"); } }
        internal static string Monthly { get { return Get("Monthly"); } }
        internal static string No { get { return Get("No"); } }
        internal static string Page { get { return Get("Page"); } }
        internal static string PageTypeXml { get { return Get("PageTypeXml"); } }
        internal static string PaperKindXml { get { return Get("PaperKindXml"); } }
        internal static string PerFolder { get { return Get("PerFolder"); } }
        internal static string PriorityHigh { get { return Get("PriorityHigh"); } }
        internal static string PriorityLow { get { return Get("PriorityLow"); } }
        internal static string PriorityLowest { get { return Get("PriorityLowest"); } }
        internal static string PriorityNormal { get { return Get("PriorityNormal"); } }
        internal static string RefreshIntervalXml { get { return Get("RefreshIntervalXml"); } }
        internal static string RenderResoXml { get { return Get("RenderResoXml"); } }
        internal static string RoleDmnAdmin { get { return Get("RoleDmnAdmin"); } }
        internal static string RoleStdUsr { get { return Get("RoleStdUsr"); } }
        internal static string RoleSuperUsr { get { return Get("RoleSuperUsr"); } }
        internal static string RoleSysAdmin { get { return Get("RoleSysAdmin"); } }
        internal static string SelectNone { get { return Get("SelectNone"); } }
        internal static string SenderFilterXml { get { return Get("SenderFilterXml"); } }
        internal static string SizeXml { get { return Get("SizeXml"); } }
        internal static string System { get { return Get("System"); } }
        internal static string TimeFormatXml { get { return Get("TimeFormatXml"); } }
        internal static string TimeZoneXml { get { return Get("TimeZoneXml"); } }
        internal static string TokenBarcode { get { return Get("TokenBarcode"); } }
        internal static string TokenCSID { get { return Get("TokenCSID"); } }
        internal static string TokenCallerID { get { return Get("TokenCallerID"); } }
        internal static string TokenExchUMRecp { get { return Get("TokenExchUMRecp"); } }
        internal static string TokenGrpCfg { get { return Get("TokenGrpCfg"); } }
        internal static string TokenGrpOwner { get { return Get("TokenGrpOwner"); } }
        internal static string TokenGrpUtil { get { return Get("TokenGrpUtil"); } }
        internal static string TokenGrpXsact { get { return Get("TokenGrpXsact"); } }
        internal static string TokenGrpXsactIntr { get { return Get("TokenGrpXsactIntr"); } }
        internal static string TokenOCRContent { get { return Get("TokenOCRContent"); } }
        internal static string TokenPgCountEqual { get { return Get("TokenPgCountEqual"); } }
        internal static string TokenPgCountGreater { get { return Get("TokenPgCountGreater"); } }
        internal static string TokenPgCountLesser { get { return Get("TokenPgCountLesser"); } }
        internal static string TokenPort { get { return Get("TokenPort"); } }
        internal static string TokenRouteDigit { get { return Get("TokenRouteDigit"); } }
        internal static string TokenServerName { get { return Get("TokenServerName"); } }
        internal static string Track { get { return Get("Track"); } }
        internal static string Transact { get { return Get("Transact"); } }
        internal static string Transmit { get { return Get("Transmit"); } }
        internal static string User { get { return Get("User"); } }
        internal static string VisibilityDisabled { get { return Get("VisibilityDisabled"); } }
        internal static string VisibilityGlobal { get { return Get("VisibilityGlobal"); } }
        internal static string VisibilityPrivate { get { return Get("VisibilityPrivate"); } }
        internal static string VisibilityPublic { get { return Get("VisibilityPublic"); } }
        internal static string Weekly { get { return Get("Weekly"); } }
        internal static string Yes { get { return Get("Yes"); } }
        internal static string groupContact { get { return Get("groupContact"); } }
        internal static string singleContact { get { return Get("singleContact"); } }
    }
}
