<%@ Page Language="C#" Inherits="pPageExim" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Kirim Data Master</title></head>
<body style="font-family: Arial, sans-serif; font-size: 13px">
    <form id="form1" runat="server">
        <atlas:UpdatePanel ID="upnl_filter" runat="server">
            <h3><asp:Label ID="ulbl_title_filter" runat="server" /></h3>
            <asp:Panel ID="upnl_form_filter" runat="server"><uc:FormEntry ID="ugrv_filter" runat="server" /></asp:Panel>
            <asp:Button ID="ubtn_exec" runat="server" Text="Kirim" OnClick="ubtn_exec_Click" />
            <asp:Button ID="ubtn_reset" runat="server" Text="Reset" OnClick="ubtn_reset_Click" />
            <asp:Label ID="ulbl_Error" runat="server" />
            <asp:Panel ID="upnl_link" runat="server" Visible="false">
                <asp:Label ID="Label5" runat="server" Text="Data master sudah dikirim:" />
                <asp:LinkButton ID="ulink_download" runat="server" Text="Unduh" OnClick="ulink_download_Click" />
            </asp:Panel>
        </atlas:UpdatePanel>
        <atlasToolkit:UpdatePanelAnimationExtender ID="upae" runat="server" TargetControlID="upnl_filter" />
    </form>
</body>
</html>
