<%@ Page Language="C#" Inherits="pPageRedirector" %>
