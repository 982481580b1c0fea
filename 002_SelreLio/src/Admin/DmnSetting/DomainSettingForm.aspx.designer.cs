namespace SelreLio.Admin.DmnSetting
{
    public partial class DomainSettingForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmDmnSettFrm;
        protected global::System.Web.UI.WebControls.PlaceHolder phDmnSettFrm;
    }
}
