<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="imgget.aspx.cs" Inherits="SelreLio.imgget" %>
