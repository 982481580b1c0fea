<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="imgGetCP.aspx.cs" Inherits="imgGetCP" %>
