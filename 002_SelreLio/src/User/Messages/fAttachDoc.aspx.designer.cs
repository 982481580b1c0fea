namespace SelreLio.User.Messages
{
	public partial class fAttachDoc
	{
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
		protected global::Telerik.Web.UI.RadScriptBlock sb;
		protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
		protected FXCNotification notification;
		protected global::Telerik.Web.UI.RadUpload upAttachDoc;
		protected global::System.Web.UI.WebControls.CustomValidator cvRequired;
		protected global::Telerik.Web.UI.RadButton btnUpload;
		protected global::Telerik.Web.UI.RadAjaxManager ajxMgr;
	}
}
