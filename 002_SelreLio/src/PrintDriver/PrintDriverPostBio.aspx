<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PrintDriverPostBio.aspx.cs" Inherits="SelreLio.PrintDriver.PrintDriverPostBio" %>
