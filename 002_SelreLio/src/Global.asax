<%@ Application Language="C#" Inherits="SelreLio.Global" %>
