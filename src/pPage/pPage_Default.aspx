<%@ Page Language="C#" Inherits="pPage_Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Report Server</title></head>
<body>
    <form id="form1" runat="server">
        <iframe id="ifrm" runat="server" style="width: 100%; height: 90vh; border: 0"></iframe>
    </form>
</body>
</html>
