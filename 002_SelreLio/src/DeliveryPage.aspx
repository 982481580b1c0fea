<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DeliveryPage.aspx.cs" Inherits="DeliveryPage" %>
