<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="System.Web.UI.Page" Title="Menu - Valid49" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <p>Selamat datang. Pilih menu di atas.</p>
</asp:Content>
