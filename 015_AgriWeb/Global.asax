<%@ Application Inherits="AgriWeb.MvcApplication" Language="C#" %>
