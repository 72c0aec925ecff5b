<%@ Application Inherits="ServerApp.Global, ServerApp" Language="C#" %>
