<%@ Application Inherits="SELVOLIN.MSS.WebApi.Global" Language="C#" %>
