<%@ Page Language="C#" Inherits="pPageReport1x" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Laporan</title></head>
<body style="font-family: Arial, sans-serif; font-size: 13px">
    <form id="form1" runat="server">
        <atlas:UpdatePanel ID="upnl_filter" runat="server">
            <h3><asp:Label ID="ulbl_title_filter" runat="server" /></h3>
            <asp:Panel ID="upnl_form_filter" runat="server"><uc:FormEntry ID="ugrv_filter" runat="server" /></asp:Panel>
            <asp:Panel ID="PnlCetak" runat="server">
                <asp:ImageButton ID="ubtn_Print" runat="server" AlternateText="Cetak" OnClick="ubtn_Print_Click" />
                <asp:LinkButton ID="ulink_file" runat="server" Text="Buka file" OnClick="ulink_file_Click" />
            </asp:Panel>
            <asp:Label ID="ulbl_Error" runat="server" />
        </atlas:UpdatePanel>
        <atlasToolkit:UpdatePanelAnimationExtender ID="upae" runat="server" TargetControlID="upnl_filter" />
        <atlas:UpdateProgress ID="UpdateProgress1" runat="server" />
        <iframe id="ifrm" runat="server" style="width: 100%; height: 70vh; border: 0"></iframe>
    </form>
</body>
</html>
