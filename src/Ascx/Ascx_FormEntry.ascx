<%@ Control Language="C#" Inherits="Ascx_FormEntry" %>
<asp:GridView ID="ugrv_form" runat="server" AutoGenerateColumns="false" ShowHeader="false" GridLines="None" CssClass="form"
    OnRowCreated="ugrv_form_RowCreated" OnRowDataBound="ugrv_form_RowDataBound">
    <Columns>
        <asp:TemplateField>
            <ItemTemplate><asp:Label ID="ulbl_caption" runat="server" Text='<%# Eval("Caption") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <ItemTemplate>
                <asp:TextBox ID="utxt_value" runat="server" /><asp:DropDownList ID="uddl_value" runat="server" Visible="false" />
                <asp:Button ID="ubtn_lookup" runat="server" Text="..." Visible="false" UseSubmitBehavior="false" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
