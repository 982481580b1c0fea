
namespace SelreLio.Admin.DmnSetting
{
    public partial class TrackDictionary
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmTrackDict;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSaveNClose;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRemove;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgTrckDet;
        protected global::System.Web.UI.WebControls.Label lblTrackDetail;
        protected global::System.Web.UI.WebControls.Label lblName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvName;
        protected global::Telerik.Web.UI.RadTextBox txtName;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow rowDomain;
        protected global::System.Web.UI.WebControls.Label lblDomain;
        protected global::Telerik.Web.UI.RadComboBox ddlDomain;
        protected global::System.Web.UI.WebControls.Label lblVisibility;
        protected global::Telerik.Web.UI.RadComboBox ddlVisibility;
        protected global::System.Web.UI.WebControls.Label lblActv;
        protected global::Telerik.Web.UI.RadComboBox ddlActv;
        protected global::System.Web.UI.WebControls.Image imgDictEntry;
        protected global::System.Web.UI.WebControls.Label lblDictEntries;
        protected global::System.Web.UI.WebControls.Button btnAddEntry;
        protected global::SelreLio.Common.UserControl.FXGrid grdEntry;
        protected global::Telerik.Web.UI.RadWindow winEntry;
        protected global::System.Web.UI.WebControls.HiddenField hfDictID;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
