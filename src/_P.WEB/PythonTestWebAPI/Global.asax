<%@ Application Codebehind="Global.asax.cs" Inherits="PythonTestWebAPI.WebApiApplication" Language="C#" %>
