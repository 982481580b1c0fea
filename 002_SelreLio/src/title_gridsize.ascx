<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="title_gridsize.ascx.cs" Inherits="title_gridsize" %>
<table style="width:100%">
    <tr>
        <td><asp:Label ID="lblTitle" runat="server" Font-Bold="true" /></td>
        <td id="gridsize" runat="server" style="text-align:right">
            <asp:Label ID="lblGridPageSize" runat="server" Text="Rows a page:" meta:resourcekey="lblGridPageSizeResource1" />
            <telerik:RadComboBox ID="ddlGridPageSize" runat="server" Width="70px" AutoPostBack="true" OnSelectedIndexChanged="ddlGridPageSize_SelectedIndexChanged" />
        </td>
    </tr>
</table>
