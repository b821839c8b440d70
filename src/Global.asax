<%@ Application Inherits="Library.MvcApplication" Language="C#" %>
