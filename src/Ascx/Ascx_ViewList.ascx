<%@ Control Language="C#" Inherits="Ascx_ViewList" %>
<asp:HiddenField ID="hiddenCatIDs" runat="server" />
<core:ListGrid ID="ugrv_list" runat="server" AutoGenerateColumns="false" AllowPaging="true" CssClass="list"
    OnRowCommand="ugrv_list_RowCommand" OnPageIndexChanging="ugrv_list_PageIndexChanging" OnRowEditing="ugrv_list_RowEditing"
    OnRowCancelingEdit="ugrv_list_RowCancelingEdit" OnRowUpdating="ugrv_list_RowUpdating">
    <Columns>
        <asp:TemplateField><ItemTemplate><asp:CheckBox ID="uchk_delete" runat="server" /></ItemTemplate></asp:TemplateField>
    </Columns>
    <SelectedRowStyle CssClass="selected" />
</core:ListGrid>
