namespace SelreLio.Admin.GlobalSetting
{
    public partial class IBRouteRuleForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmIBRRFrm;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected global::System.Web.UI.WebControls.ValidationSummary vs2;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgMSvr;
        protected global::System.Web.UI.WebControls.Label lblIBRRule;
        protected global::System.Web.UI.WebControls.Label lblFwdType;
        protected global::Telerik.Web.UI.RadComboBox ddlFwdType;
        protected global::System.Web.UI.WebControls.Label lblFwdAddr;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvFwdAddr;
        protected global::Telerik.Web.UI.RadTextBox txtFwdAddr;
        protected global::System.Web.UI.WebControls.Label lblConditions;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvConditions;
        protected global::Telerik.Web.UI.RadComboBox ddlCondition1;
        protected global::Telerik.Web.UI.RadTextBox txtCondition1;
        protected global::Telerik.Web.UI.RadComboBox ddlCondOp;
        protected global::Telerik.Web.UI.RadComboBox ddlCondition2;
        protected global::Telerik.Web.UI.RadTextBox txtCondition2;
        protected global::Telerik.Web.UI.RadButton btnCondition;
        protected global::System.Web.UI.WebControls.Label lblRouteStr;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvRouteStr;
        protected global::Telerik.Web.UI.RadTextBox txtRouteStr;
        protected global::System.Web.UI.WebControls.Label lblActvRoute;
        protected global::Telerik.Web.UI.RadComboBox ddlActvRoute;
        protected global::System.Web.UI.WebControls.Label lblPriority;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvPriority;
        protected global::Telerik.Web.UI.RadNumericTextBox txtPriority;
        protected global::System.Web.UI.WebControls.Label lblPriorityInfo;
        protected global::System.Web.UI.WebControls.Label lblLoopbckChk;
        protected global::Telerik.Web.UI.RadComboBox ddlLoopbckChk;
        protected global::System.Web.UI.WebControls.Label lblRouteTime;
        protected global::Telerik.Web.UI.RadComboBox ddlRouteTime;
        protected global::System.Web.UI.WebControls.Label lblDays;
        protected global::System.Web.UI.WebControls.CheckBox chkSun;
        protected global::System.Web.UI.WebControls.CheckBox chkMon;
        protected global::System.Web.UI.WebControls.CheckBox chkTues;
        protected global::System.Web.UI.WebControls.CheckBox chkWed;
        protected global::System.Web.UI.WebControls.CheckBox chkThurs;
        protected global::System.Web.UI.WebControls.CheckBox chkFri;
        protected global::System.Web.UI.WebControls.CheckBox chkSat;
        protected global::System.Web.UI.WebControls.Label lblStartTime;
        protected global::Telerik.Web.UI.RadTimePicker tpStartTime;
        protected global::System.Web.UI.WebControls.Label lblEndTime;
        protected global::Telerik.Web.UI.RadTimePicker tpEndTime;
        protected global::System.Web.UI.WebControls.HiddenField hfFwdAddrID;
        protected global::System.Web.UI.WebControls.HiddenField hfRouteStr;
        protected global::Telerik.Web.UI.RadWindow winIBRouteRF;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
