<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PrintDriverPost.aspx.cs" Inherits="SelreLio.PrintDriver.PrintDriverPost" %>
