<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ResetPassword.ascx.cs" Inherits="SelreLio.Common.UserControl.ResetPassword" %>
<asp:Panel ID="pnlReset" runat="server" DefaultButton="btnReset">
    <table>
        <tr>
            <td><asp:Label ID="lblNewPwd" runat="server" Text="New password:" AssociatedControlID="txtNewPwd" /></td>
            <td><asp:TextBox ID="txtNewPwd" runat="server" TextMode="Password" />
                <asp:RequiredFieldValidator ID="rfvNewPwd" runat="server" ControlToValidate="txtNewPwd" ErrorMessage="Enter the new password." Text="*" ForeColor="Red" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblConfirmPwd" runat="server" Text="Confirm the new password:" AssociatedControlID="txtConfirmPwd" /></td>
            <td><asp:TextBox ID="txtConfirmPwd" runat="server" TextMode="Password" />
                <asp:CompareValidator ID="cvConfirmPwd" runat="server" ControlToValidate="txtConfirmPwd" ControlToCompare="txtNewPwd" ErrorMessage="The two passwords differ." Text="*" ForeColor="Red" /></td>
        </tr>
    </table>
    <asp:ValidationSummary ID="vsReset" runat="server" ForeColor="Red" />
    <asp:Button ID="btnReset" runat="server" Text="Reset password" OnClick="btnReset_Click" />
</asp:Panel>
<asp:Label ID="lblResult" runat="server" />
