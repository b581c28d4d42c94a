<%@ Page Language="C#" Inherits="HelpEditor" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Bantuan</title></head>
<body style="font-family: Arial, sans-serif">
    <form id="form1" runat="server">
        <h3><asp:Label ID="ulbl_title" runat="server" /></h3>
        <asp:Label ID="ulbl_help" runat="server" />
    </form>
</body>
</html>
