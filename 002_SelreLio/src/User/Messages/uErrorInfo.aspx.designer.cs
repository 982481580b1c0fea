namespace SelreLio.User.Messages
{
    public partial class uErrorInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lblTitle;
        protected global::System.Web.UI.WebControls.Label lblErrName;
        protected global::System.Web.UI.WebControls.Label lblErrNameVal;
        protected global::System.Web.UI.WebControls.Label lblErrDesc;
        protected global::System.Web.UI.WebControls.Label lblErrDescVal;
        protected global::System.Web.UI.WebControls.Label lblType;
        protected global::System.Web.UI.WebControls.Label lblTypeVal;
        protected global::System.Web.UI.WebControls.Label lblErrContext;
        protected global::System.Web.UI.WebControls.Label lblErrContextVal;
    }
}
