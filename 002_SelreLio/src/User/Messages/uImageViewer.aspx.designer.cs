namespace SelreLio.User.Messages
{
    public partial class uImageViewer
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::Telerik.Web.UI.RadStyleSheetManager RadStyleSheetManager1;
        protected global::Telerik.Web.UI.RadScriptBlock scriptBlock;
        protected global::System.Web.UI.WebControls.CheckBox chkThumbAll;
        protected global::System.Web.UI.WebControls.Label lblPages;
        protected global::Telerik.Web.UI.RadComboBox cboSelectFrame;
        protected global::System.Web.UI.WebControls.Label lblZoom;
        protected global::System.Web.UI.WebControls.ImageButton btnZoomOut;
        protected global::System.Web.UI.WebControls.ImageButton btnZoomIn;
        protected global::System.Web.UI.WebControls.Label lblRotate;
        protected global::System.Web.UI.WebControls.ImageButton btnRotateCounter;
        protected global::System.Web.UI.WebControls.ImageButton btnRotateClockwise;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden currentRotate;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hiddenPath;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hiddenZoom;
        protected global::Telerik.Web.UI.RadImageEditor imgEd;
        protected global::System.Web.UI.WebControls.DataList ThumbnailRepeater;
        protected global::System.Web.UI.WebControls.HiddenField hfDeselectedPages;
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel;
    }
}
