<%@ Page Language="C#" Inherits="PageLogin" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Masuk - Valid49</title></head>
<body style="font-family: Arial, sans-serif">
    <form id="form1" runat="server">
        <h2>Valid49</h2>
        <table>
            <tr><td>User ID</td><td><asp:TextBox ID="utxt_Userid" runat="server" /></td></tr>
            <tr><td>Password</td><td><asp:TextBox ID="utxt_Pwd" runat="server" TextMode="Password" /></td></tr>
            <tr><td></td><td><asp:Button ID="ubtn_Login" runat="server" Text="Masuk" OnClick="ubtn_Login_Click" /></td></tr>
        </table>
        <asp:Label ID="ulbl_Error" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
