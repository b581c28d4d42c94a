<%@ Page Language="C#" Inherits="pPageReportCrv" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Laporan</title></head>
<body style="font-family: Arial, sans-serif; font-size: 13px">
    <form id="form1" runat="server">
        <h3><asp:Label ID="ulbl_title_filter" runat="server" /></h3>
        <asp:Panel ID="upnl_form_filter" runat="server"><uc:FormEntry ID="ugrv_filter" runat="server" /></asp:Panel>
        <asp:ImageButton ID="ubtn_Print" runat="server" AlternateText="Cetak" OnClick="ubtn_Print_Click" />
        <asp:LinkButton ID="ulink_file" runat="server" Text="Buka file" OnClick="ulink_file_Click" />
        <asp:Label ID="ulbl_Error" runat="server" />
        <iframe id="ifrm" runat="server" style="width: 100%; height: 70vh; border: 0"></iframe>
    </form>
</body>
</html>
