<%@ Page Language="C#" Inherits="PageLogout" %>
