<%@ Application Inherits="CommonWeb.MvcApplication" Language="C#" %>
