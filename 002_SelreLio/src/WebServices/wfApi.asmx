<%@ WebService Language="C#" CodeBehind="wfApi.asmx.cs" Class="SelreLio.WebServices.wfApi" %>
