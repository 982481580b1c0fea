namespace SelreLio.Common.Dialog
{
    public partial class TokenManager
    {
        protected global::Telerik.Web.UI.RadComboBox ddlTokenGrps;
        protected global::Telerik.Web.UI.RadComboBox ddlTokens;
    }
}
