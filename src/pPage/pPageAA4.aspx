<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="pPageAA4" %>
<asp:Content ID="HeadContent" ContentPlaceHolderID="Head" runat="server">
    <script type="text/javascript">
        // Browsers of today have no showModalDialog (Print calls it): open the page in a new window instead.
        if (!window.showModalDialog)
            window.showModalDialog = function (url, name) { return window.open(url, name, 'width=800,height=600,scrollbars=1,resizable=1'); };
        function closeLookUp() { window.close(); }
        function confirmHapus() { return confirm('Hapus data ini?'); }
        // A tree's check box checks or clears the boxes of the nodes below it (the host renders them in the element
        // whose id is the box's name without "cs_").
        function OnCheckBoxCheckChanged(evt) {
            var box = evt.target || evt.srcElement;
            var children = box.type == 'checkbox' && document.getElementById(box.name.replace('_cs_', '_'));
            if (children) { var boxes = children.getElementsByTagName('input'); for (var i = 0; i < boxes.length; i++) boxes[i].checked = box.checked; }
        }
        // The box beside a list's Hapus button checks the delete boxes of its rows (arrays CheckBoxIDs1..3).
        function checkAll(box, ids) {
            for (var i = 0; ids && i < ids.length; i++) { var c = document.getElementById(ids[i]); if (c) c.checked = box.checked; }
        }
    </script>
</asp:Content>
<asp:Content ID="MainContent" ContentPlaceHolderID="Main" runat="server">
    <asp:Panel ID="pnl_lookup" runat="server">
        <asp:Button ID="ubtn_Reset" runat="server" Text="Reset" OnClick="ubtn_Reset_Click" CausesValidation="false" />
        <asp:Button ID="ubtn_Close" runat="server" Text="Tutup" CausesValidation="false" />
    </asp:Panel>

    <atlas:UpdatePanel ID="upnl_filter" runat="server">
        <h3><asp:Label ID="ulbl_title_filter" runat="server" />
            <asp:Image ID="uimg_help" runat="server" AlternateText="[Bantuan]" />
            <asp:Image ID="uimg_user" runat="server" AlternateText="[Superuser]" /></h3>
        <asp:Panel ID="upnl_form_filter" runat="server"><uc:FormEntry ID="ugrv_filter" runat="server" /></asp:Panel>
        <asp:Panel ID="upnl_filter_footer" runat="server">
            <asp:ImageButton ID="ubtn_Add0" runat="server" AlternateText="Tambah" OnClick="ubtn_Add_Click" CausesValidation="false" />
            <asp:ImageButton ID="ubtn_Edit0" runat="server" AlternateText="Ubah" OnClick="ubtn_Add_Click" CausesValidation="false" />
            <asp:ImageButton ID="ubtn_Save0" runat="server" AlternateText="Simpan" OnClick="ubtn_Save_Click" CausesValidation="false" />
            <asp:ImageButton ID="ubtn_Back0" runat="server" AlternateText="Kembali" OnClick="ubtn_Add_Click" CausesValidation="false" />
            <asp:ImageButton ID="ubtn_Del0" runat="server" AlternateText="Hapus" OnClick="ubtn_Delete_Click" CausesValidation="false" />
        </asp:Panel>
    </atlas:UpdatePanel>

    <asp:Panel ID="upnl_find" runat="server">
        Cari <asp:DropDownList ID="uddl_field" runat="server" /> <asp:TextBox ID="utxt_value" runat="server" />
        <asp:ImageButton ID="ubtn_Find" runat="server" AlternateText="Cari" OnClick="ubtn_Find_Click" CausesValidation="false" />
    </asp:Panel>
    <h3><asp:Label ID="ulbl_title_list" runat="server" /></h3>
    <asp:Panel ID="pnl_list_detil" runat="server">
        <asp:Panel ID="Tab1" runat="server" CssClass="tab"><asp:LinkButton ID="ubtn_Neraca" runat="server" OnClick="LinkStatus" CausesValidation="false" /></asp:Panel>
        <asp:Panel ID="Tab2" runat="server" CssClass="tab"><asp:LinkButton ID="ubtn_Pendapatan" runat="server" OnClick="LinkStatus" CausesValidation="false" /></asp:Panel>
        <asp:Panel ID="Tab3" runat="server" CssClass="tab"><asp:LinkButton ID="ubtn_Belanja" runat="server" OnClick="LinkStatus" CausesValidation="false" /></asp:Panel>
        <asp:Panel ID="Tab4" runat="server" CssClass="tab"><asp:LinkButton ID="ubtn_Pembiayaan" runat="server" OnClick="LinkStatus" CausesValidation="false" /></asp:Panel>
        <atlas:UpdatePanel ID="upnl_list_detil" runat="server"><uc:ViewList2 ID="ugrv_list" runat="server" /></atlas:UpdatePanel>
        <input type="checkbox" onclick="checkAll(this, window.CheckBoxIDs1)" />
        <asp:ImageButton ID="ubtn_Delete" runat="server" AlternateText="Hapus" OnClick="ubtn_Delete_Click" OnClientClick="return confirmHapus()" CausesValidation="false" />
        <asp:ImageButton ID="ubtn_Add" runat="server" AlternateText="Tambah" OnClick="ubtn_Add_Click" />
        <asp:ImageButton ID="ubtn_Export" runat="server" AlternateText="Ekspor" OnClick="ubtn_Export_Click" CausesValidation="false" />
        <asp:ImageButton ID="ubtn_Print" runat="server" AlternateText="Cetak" OnClick="ubtn_Print_Click" CausesValidation="false" />
        <asp:HiddenField ID="utxt_Param" runat="server" />
        <asp:Label ID="ulbl_Error" runat="server" />
        <asp:ListBox ID="ulist_error" runat="server" />
    </asp:Panel>

    <asp:Panel ID="upnl_treefilter2" runat="server" Visible="false">
        Unit: <asp:Label ID="ulbl_treefilter2" runat="server" />
        <asp:TreeView ID="utree_filter2" runat="server" OnSelectedNodeChanged="utree_filter_SelectedNodeChanged" />
    </asp:Panel>
    <asp:Panel ID="upnl_find2" runat="server" Visible="false">
        Cari <asp:DropDownList ID="uddl_field2" runat="server" /> <asp:TextBox ID="utxt_value2" runat="server" />
        <asp:ImageButton ID="ubtn_Find2" runat="server" AlternateText="Cari" OnClick="ubtn_Find_Click" CausesValidation="false" />
    </asp:Panel>
    <asp:Panel ID="pnl_list_detil2" runat="server" Visible="false">
        <h3><asp:Label ID="ulbl_title_list2" runat="server" /></h3>
        <asp:Panel ID="TabDetil1" runat="server" CssClass="tab"><asp:LinkButton ID="ubtn_Neraca2" runat="server" OnClick="LinkStatusDetil" CausesValidation="false" /></asp:Panel>
        <asp:Panel ID="TabDetil2" runat="server" CssClass="tab"><asp:LinkButton ID="ubtn_Pendapatan2" runat="server" OnClick="LinkStatusDetil" CausesValidation="false" /></asp:Panel>
        <asp:Panel ID="TabDetil3" runat="server" CssClass="tab"><asp:LinkButton ID="ubtn_Belanja2" runat="server" OnClick="LinkStatusDetil" CausesValidation="false" /></asp:Panel>
        <asp:Panel ID="TabDetil4" runat="server" CssClass="tab"><asp:LinkButton ID="ubtn_Pembiayaan2" runat="server" OnClick="LinkStatusDetil" CausesValidation="false" /></asp:Panel>
        <atlas:UpdatePanel ID="upnl_list_detil2" runat="server"><uc:ViewList2 ID="ugrv_list2" runat="server" /></atlas:UpdatePanel>
        <input type="checkbox" onclick="checkAll(this, window.CheckBoxIDs2)" />
        <asp:ImageButton ID="ubtn_Delete2" runat="server" AlternateText="Hapus" OnClick="ubtn_Delete_Click" OnClientClick="return confirmHapus()" CausesValidation="false" />
        <asp:ImageButton ID="ubtn_Add2" runat="server" AlternateText="Tambah" OnClick="ubtn_Add_Click" />
        <asp:ImageButton ID="ubtn_Print2" runat="server" AlternateText="Cetak" OnClick="ubtn_Print_Click" CausesValidation="false" />
        <asp:HiddenField ID="utxt_Param2" runat="server" />
        <asp:Label ID="ulbl_Error2" runat="server" />
    </asp:Panel>

    <asp:Panel ID="upnl_treefilter3" runat="server" Visible="false">
        <asp:Label ID="ulbl_treefilter3" runat="server" /><asp:TreeView ID="utree_filter3" runat="server" />
    </asp:Panel>
    <asp:Panel ID="upnl_find3" runat="server" Visible="false">
        Cari <asp:DropDownList ID="uddl_field3" runat="server" /> <asp:TextBox ID="utxt_value3" runat="server" />
        <asp:ImageButton ID="ubtn_Find3" runat="server" AlternateText="Cari" OnClick="ubtn_Find_Click" CausesValidation="false" />
    </asp:Panel>
    <asp:Panel ID="pnl_list_detil3" runat="server" Visible="false">
        <h3><asp:Label ID="ulbl_title_list3" runat="server" /></h3>
        <asp:Panel ID="TabDetilDetil1" runat="server" CssClass="tab"><asp:LinkButton ID="ubtn_Neraca3" runat="server" OnClick="LinkStatusDetilDetil" CausesValidation="false" /></asp:Panel>
        <asp:Panel ID="TabDetilDetil2" runat="server" CssClass="tab"><asp:LinkButton ID="ubtn_Pendapatan3" runat="server" OnClick="LinkStatusDetilDetil" CausesValidation="false" /></asp:Panel>
        <asp:Panel ID="TabDetilDetil3" runat="server" CssClass="tab"><asp:LinkButton ID="ubtn_Belanja3" runat="server" OnClick="LinkStatusDetilDetil" CausesValidation="false" /></asp:Panel>
        <asp:Panel ID="TabDetilDetil4" runat="server" CssClass="tab"><asp:LinkButton ID="ubtn_Pembiayaan3" runat="server" OnClick="LinkStatusDetilDetil" CausesValidation="false" /></asp:Panel>
        <atlas:UpdatePanel ID="upnl_list_detil3" runat="server"><uc:ViewList ID="ugrv_list3" runat="server" /></atlas:UpdatePanel>
        <input type="checkbox" onclick="checkAll(this, window.CheckBoxIDs3)" />
        <asp:ImageButton ID="ubtn_Delete3" runat="server" AlternateText="Hapus" OnClick="ubtn_Delete_Click" OnClientClick="return confirmHapus()" CausesValidation="false" />
        <asp:ImageButton ID="ubtn_Add3" runat="server" AlternateText="Tambah" OnClick="ubtn_Add_Click" />
        <asp:ImageButton ID="ubtn_Print3" runat="server" AlternateText="Cetak" OnClick="ubtn_Print_Click" CausesValidation="false" />
        <asp:HiddenField ID="utxt_Param3" runat="server" />
        <asp:Label ID="ulbl_Error3" runat="server" />
    </asp:Panel>

    <%-- The popups: each stays hidden until its ModalPopupProperties shows it. --%>
    <asp:Button ID="hiddenButton" runat="server" Style="display: none" />
    <asp:Button ID="hiddenButtonHelp" runat="server" Style="display: none" />
    <asp:Button ID="hiddenButtonPrint" runat="server" Style="display: none" />
    <asp:Button ID="hiddenButtonUser" runat="server" Style="display: none" />
    <asp:Button ID="Button1" runat="server" Style="display: none" />
    <asp:Button ID="Button3" runat="server" Style="display: none" />
    <atlasToolkit:ModalPopupExtender ID="MPE" runat="server">
        <atlasToolkit:ModalPopupProperties ID="MPP1" runat="server" TargetControlID="hiddenButton" PopupControlID="upnl_form_detil" />
        <atlasToolkit:ModalPopupProperties ID="MPPHelp" runat="server" TargetControlID="uimg_help" PopupControlID="upnl_help" CancelControlID="ubtn_keluar" />
        <atlasToolkit:ModalPopupProperties ID="MPPPrint" runat="server" TargetControlID="hiddenButtonPrint" PopupControlID="upnl_Print" CancelControlID="ubtn_keluar1" />
        <atlasToolkit:ModalPopupProperties ID="MPPUser" runat="server" TargetControlID="uimg_user" PopupControlID="upnl_user" CancelControlID="Img1" />
    </atlasToolkit:ModalPopupExtender>
    <atlasToolkit:ModalPopupExtender ID="MPE2" runat="server">
        <atlasToolkit:ModalPopupProperties ID="MPP2" runat="server" TargetControlID="Button1" PopupControlID="upnl_form_detil2" />
    </atlasToolkit:ModalPopupExtender>
    <atlasToolkit:ModalPopupExtender ID="MPE3" runat="server">
        <atlasToolkit:ModalPopupProperties ID="MPP3" runat="server" TargetControlID="Button3" PopupControlID="upnl_form_detil3" />
    </atlasToolkit:ModalPopupExtender>

    <asp:Panel ID="upnl_form_detil" runat="server" CssClass="popup">
        <atlas:UpdatePanel ID="UpdatePanel1" runat="server">
            <h3><asp:Label ID="ulbl_title_form" runat="server" /></h3>
            <asp:Panel ID="upnl_Entry" runat="server"><uc:FormEntry ID="ugrv_form" runat="server" /></asp:Panel>
            <asp:Panel ID="PnlFindLookup" runat="server">
                Cari <asp:DropDownList ID="uddl_field_lookup" runat="server" /> <asp:TextBox ID="utxt_value_lookup" runat="server" />
                <asp:ImageButton ID="ubtn_find_lookup" runat="server" AlternateText="Cari" OnClick="ubtn_find_lookup_Click" CausesValidation="false" />
            </asp:Panel>
            <asp:Panel ID="upnl_Lookup" runat="server">
                <asp:Label ID="Label1" runat="server" Text="Pilih data:" />
                <core:ListGrid ID="ugrv_lookup" runat="server" AutoGenerateColumns="false" AllowPaging="true" CssClass="list"
                    OnPageIndexChanging="ugrv_form_PageIndexChanging" OnRowCreated="ugrv_form_RowCreated">
                    <Columns><asp:TemplateField>
                        <HeaderTemplate><asp:CheckBox ID="uchk_HPilih" runat="server" AutoPostBack="true" OnCheckedChanged="uchk_HPilih_CheckedChanged" /></HeaderTemplate>
                        <ItemTemplate><asp:CheckBox ID="uchk_Pilih" runat="server" AutoPostBack="true" OnCheckedChanged="uchk_Pilih_CheckedChanged" /></ItemTemplate>
                    </asp:TemplateField></Columns>
                </core:ListGrid>
            </asp:Panel>
            <asp:Panel ID="upnl_Tree" runat="server">
                <core:CheckTree ID="utree_lookup" runat="server" OnTreeNodeCheckChanged="TreeNodeCheckChanged" OnSelectedNodeChanged="SelectedNodeChanged" />
            </asp:Panel>
            <asp:ImageButton ID="ubtn_Save" runat="server" AlternateText="Simpan" OnClick="ubtn_Save_Click" />
            <asp:ImageButton ID="ubtn_Cancel" runat="server" AlternateText="Batal" OnClick="ubtn_Cancel_Click" CausesValidation="false" />
            <asp:Label ID="ulbl_ErrorForm" runat="server" ForeColor="Red" />
        </atlas:UpdatePanel>
    </asp:Panel>

    <asp:Panel ID="upnl_form_detil2" runat="server" CssClass="popup">
        <atlas:UpdatePanel ID="UpdatePanel2" runat="server">
            <h3><asp:Label ID="ulbl_title_form2" runat="server" /></h3>
            <asp:Panel ID="upnl_Entry2" runat="server"><uc:FormEntry ID="ugrv_form2" runat="server" /></asp:Panel>
            <asp:Panel ID="PnlFindLookup2" runat="server">
                Cari <asp:DropDownList ID="uddl_field_lookup2" runat="server" /> <asp:TextBox ID="utxt_value_lookup2" runat="server" />
                <asp:ImageButton ID="ubtn_find_lookup2" runat="server" AlternateText="Cari" OnClick="ubtn_find_lookup_Click" CausesValidation="false" />
            </asp:Panel>
            <asp:Panel ID="upnl_Lookup2" runat="server">
                <asp:Label ID="Label2" runat="server" Text="Pilih data:" />
                <core:ListGrid ID="ugrv_lookup2" runat="server" AutoGenerateColumns="false" AllowPaging="true" CssClass="list"
                    OnPageIndexChanging="ugrv_form_PageIndexChanging" OnRowCreated="ugrv_form_RowCreated">
                    <Columns><asp:TemplateField>
                        <HeaderTemplate><asp:CheckBox ID="uchk_HPilih" runat="server" AutoPostBack="true" OnCheckedChanged="uchk_HPilih_CheckedChanged" /></HeaderTemplate>
                        <ItemTemplate><asp:CheckBox ID="uchk_Pilih" runat="server" AutoPostBack="true" OnCheckedChanged="uchk_Pilih_CheckedChanged" /></ItemTemplate>
                    </asp:TemplateField></Columns>
                </core:ListGrid>
            </asp:Panel>
            <asp:Panel ID="upnl_Tree2" runat="server">
                <core:CheckTree ID="utree_lookup2" runat="server" OnTreeNodeCheckChanged="TreeNodeCheckChanged" OnSelectedNodeChanged="SelectedNodeChanged" />
            </asp:Panel>
            <asp:ImageButton ID="ubtn_Save2" runat="server" AlternateText="Simpan" OnClick="ubtn_Save_Click" />
            <asp:ImageButton ID="ubtn_Cancel2" runat="server" AlternateText="Batal" OnClick="ubtn_Cancel_Click" CausesValidation="false" />
            <asp:Label ID="ulbl_ErrorForm2" runat="server" ForeColor="Red" />
        </atlas:UpdatePanel>
    </asp:Panel>

    <asp:Panel ID="upnl_form_detil3" runat="server" CssClass="popup">
        <atlas:UpdatePanel ID="UpdatePanel3" runat="server">
            <h3><asp:Label ID="ulbl_title_form3" runat="server" /></h3>
            <asp:Panel ID="upnl_Entry3" runat="server"><uc:FormEntry ID="ugrv_form3" runat="server" /></asp:Panel>
            <asp:Panel ID="PnlFindLookup3" runat="server">
                Cari <asp:DropDownList ID="uddl_field_lookup3" runat="server" /> <asp:TextBox ID="utxt_value_lookup3" runat="server" />
                <asp:ImageButton ID="ubtn_find_lookup3" runat="server" AlternateText="Cari" OnClick="ubtn_find_lookup_Click" CausesValidation="false" />
            </asp:Panel>
            <asp:Panel ID="upnl_Lookup3" runat="server">
                <asp:Label ID="Label3" runat="server" Text="Pilih data:" />
                <core:ListGrid ID="ugrv_lookup3" runat="server" AutoGenerateColumns="false" AllowPaging="true" CssClass="list"
                    OnPageIndexChanging="ugrv_form_PageIndexChanging" OnRowCreated="ugrv_form_RowCreated">
                    <Columns><asp:TemplateField>
                        <HeaderTemplate><asp:CheckBox ID="uchk_HPilih" runat="server" AutoPostBack="true" OnCheckedChanged="uchk_HPilih_CheckedChanged" /></HeaderTemplate>
                        <ItemTemplate><asp:CheckBox ID="uchk_Pilih" runat="server" AutoPostBack="true" OnCheckedChanged="uchk_Pilih_CheckedChanged" /></ItemTemplate>
                    </asp:TemplateField></Columns>
                </core:ListGrid>
            </asp:Panel>
            <asp:Panel ID="upnl_Tree3" runat="server">
                <core:CheckTree ID="utree_lookup3" runat="server" OnTreeNodeCheckChanged="TreeNodeCheckChanged" OnSelectedNodeChanged="SelectedNodeChanged" />
            </asp:Panel>
            <asp:ImageButton ID="ubtn_Save3" runat="server" AlternateText="Simpan" OnClick="ubtn_Save_Click" />
            <asp:ImageButton ID="ubtn_Cancel3" runat="server" AlternateText="Batal" OnClick="ubtn_Cancel_Click" CausesValidation="false" />
            <asp:Label ID="ulbl_ErrorForm3" runat="server" ForeColor="Red" />
        </atlas:UpdatePanel>
    </asp:Panel>

    <asp:Panel ID="upnl_help" runat="server" CssClass="popup">
        <img id="ubtn_keluar" runat="server" alt="[Tutup]" />
        <iframe id="ifrm" runat="server" style="width: 100%; height: 300px; border: 0"></iframe>
    </asp:Panel>
    <asp:Panel ID="upnl_Print" runat="server" CssClass="popup">
        <img id="ubtn_keluar1" runat="server" alt="[Tutup]" />
        <iframe id="ifrm2" runat="server" style="width: 100%; height: 500px; border: 0"></iframe>
    </asp:Panel>
    <asp:Panel ID="upnl_user" runat="server" CssClass="popup">
        <h3><asp:Label ID="ulbl_Logon" runat="server" Text="Otentikasi Superuser" /> <img id="Img1" runat="server" alt="[Tutup]" /></h3>
        <asp:Label ID="ulbl_Userid" runat="server" Text="User ID" />
        <asp:TextBox ID="utxt_Userid" runat="server" />
        <asp:RequiredFieldValidator ID="urfv_Userid" runat="server" ControlToValidate="utxt_Userid" ErrorMessage="User ID harus diisi" Enabled="false" ValidationGroup="user" />
        <asp:Label ID="ulbl_Pwd" runat="server" Text="Password" />
        <asp:TextBox ID="utxt_Pwd" runat="server" TextMode="Password" />
        <asp:ImageButton ID="ubtn_koneksi" runat="server" AlternateText="Masuk" OnClick="ubtn_koneksi_Click" ValidationGroup="user" />
        <asp:Label ID="ulbl_error_login" runat="server" />
    </asp:Panel>
    <atlasToolkit:UpdatePanelAnimationExtender ID="upae" runat="server" TargetControlID="upnl_filter" />
</asp:Content>
