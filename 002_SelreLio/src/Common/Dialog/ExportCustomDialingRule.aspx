<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExportCustomDialingRule.aspx.cs" Inherits="SelreLio.Common.Dialog.ExportCustomDialingRule" %>
<!DOCTYPE html>
<html>
<head>
    <title>Export custom dialing rules</title>
</head>
<body>
</body>
</html>
