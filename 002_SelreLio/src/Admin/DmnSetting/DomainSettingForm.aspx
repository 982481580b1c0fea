<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DomainSettingForm.aspx.cs" Inherits="SelreLio.Admin.DmnSetting.DomainSettingForm" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Domain settings</title>
</head>
<body>
    <form id="frmDmnSettFrm" runat="server">
        <asp:PlaceHolder ID="phDmnSettFrm" runat="server">
            <h2><asp:Literal ID="litFaxSetting" runat="server" Text="Domain fax settings" meta:resourcekey="litFaxSettingResource1" /></h2>
            <iframe id="frmFaxSetting" src="../../Admin_DmnSetting_FaxSetting_Form.aspx" width="100%" height="900"></iframe>
        </asp:PlaceHolder>
    </form>
</body>
</html>
