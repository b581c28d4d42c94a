/*
 * Drives a page with three nested lists: a top list, a detail list under the selected top row, and
 * a detail-of-detail list under the selected detail row. Each level has up to four tabs, a find
 * box, an entry form, and lookup or tree pickers. Each level's data object lives in Session.
 * GetDataControl, GetDataControl2 and GetDataControl3 fetch those objects, and GetBasePage,
 * GetBasePage2 and GetBasePage3 wrap each one in a newly built view-list helper wired to that
 * level's controls. Button handlers choose the level from the sender, hand the work to that
 * helper, then rebind grids and toggle panels. Tab handlers swap which stored object sits in the
 * active Session slot before any find or bind they trigger.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AtlasControlToolkit;
using CoreNET.Common;
using CoreNET.Common.BO;
using CoreNET.Common.Base;
using CoreNET.Common.UI;
using Microsoft.Web.UI;

[Serializable]
public class pPageAA4 : Page, IViewList3, IViewList2, IViewList, IRequiresSessionState
{
    protected Button ubtn_Reset;
    protected Button ubtn_Close;
    protected global::System.Web.UI.WebControls.Panel pnl_lookup;
    //Filter
    protected Label ulbl_title_filter;
    /// <summary>
    /// Filter form control. GetGrvFilter and all three GetBasePage methods take its inner grid, so
    /// all levels share one filter form and the upnl_form_filter panel around it.
    /// </summary>
    protected Ascx_FormEntry ugrv_filter;
    protected Panel upnl_form_filter;
    /// <summary>
    /// Form-mode buttons for the top level. ubtn_Add0, ubtn_Edit0 and ubtn_Back0 go through
    /// ubtn_Add_Click, ubtn_Save0 through ubtn_Save_Click and ubtn_Del0 through ubtn_Delete_Click.
    /// They are also handed to the top helper in its Ctrls array.
    /// </summary>
    protected ImageButton ubtn_Add0;
    protected ImageButton ubtn_Edit0;
    protected ImageButton ubtn_Save0;
    protected ImageButton ubtn_Back0;
    protected ImageButton ubtn_Del0;
    protected Panel upnl_filter_footer;
    protected UpdatePanel upnl_filter;
    protected TextBox utxt_value;
    protected DropDownList uddl_field;
    protected ImageButton ubtn_Find;
    protected System.Web.UI.WebControls.Image uimg_help;
    /// <summary>
    /// Shown only when the top level's ForceOtentikasi property is set. On first load its
    /// visibility also decides whether urfv_Userid is enabled.
    /// </summary>
    protected System.Web.UI.WebControls.Image uimg_user;

    protected Panel upnl_find;

    //List Main
    protected Label ulbl_title_list;
    /// <summary>
    /// Top-level tab buttons, which LinkStatus maps to status 1 to 4 in this order. Tab1 to Tab4
    /// are the panels around them, and they stay hidden unless TitleLinks has at least two titles.
    /// </summary>
    protected LinkButton ubtn_Neraca;
    protected Panel Tab1;
    protected LinkButton ubtn_Pendapatan;
    protected Panel Tab2;
    protected LinkButton ubtn_Belanja;
    protected Panel Tab3;
    protected LinkButton ubtn_Pembiayaan;
    protected Panel Tab4;

    /// <summary>
    /// Top-level grid control. GetGrvList wires it to the level-one controls and also to the
    /// level-two grid, panels, buttons and helper.
    /// </summary>
    protected Ascx_ViewList2 ugrv_list;
    protected Label ulbl_Error;
    /// <summary>
    /// Receives the timing lines collected in Session["Timer"] at the end of every Page_Load and is
    /// then hidden again.
    /// </summary>
    protected ListBox ulist_error;
    protected ImageButton ubtn_Add;

    protected ImageButton ubtn_Export;
    protected ImageButton ubtn_Print;
    protected HiddenField utxt_Param;
    protected ImageButton ubtn_Delete;

    protected Panel pnl_list_detil;
    protected UpdatePanel upnl_list_detil;
    protected HtmlGenericControl ifrm;
    protected HtmlImage ubtn_keluar;
    protected System.Web.UI.WebControls.Panel upnl_help;
    protected HtmlGenericControl ifrm2;
    protected HtmlImage ubtn_keluar1;
    protected System.Web.UI.WebControls.Panel upnl_Print;

    protected System.Web.UI.WebControls.TextBox utxt_value_lookup;
    protected System.Web.UI.WebControls.DropDownList uddl_field_lookup;
    protected System.Web.UI.WebControls.ImageButton ubtn_find_lookup;
    protected System.Web.UI.WebControls.Panel PnlFindLookup;
    //Lookup
    protected Label ulbl_title_form;
    protected Ascx_FormEntry ugrv_form;

    protected System.Web.UI.WebControls.Panel upnl_Entry;
    // Khusus Lookup
    protected System.Web.UI.WebControls.GridView ugrv_lookup;
    protected Label Label1;
    protected System.Web.UI.WebControls.Panel upnl_Lookup;
    protected System.Web.UI.WebControls.TreeView utree_lookup;
    protected System.Web.UI.WebControls.Panel upnl_Tree;

    protected ImageButton ubtn_Save;
    protected ImageButton ubtn_Cancel;
    protected Label ulbl_ErrorForm;
    protected UpdatePanel UpdatePanel1;
    protected Panel upnl_form_detil;
    protected Button hiddenButton;
    protected Button hiddenButtonHelp;
    protected Button hiddenButtonPrint;
    protected Button hiddenButtonUser;
    /// <summary>
    /// Popup properties handed to the helpers: MPP1 for the top level, MPP2 and MPP3 for the lower
    /// levels, MPPPrint for the print frame, and MPPUser for the user box, which ubtn_koneksi_Click
    /// hides.
    /// </summary>
    protected ModalPopupProperties MPP1;
    protected ModalPopupProperties MPPHelp;
    protected ModalPopupProperties MPPPrint;
    protected ModalPopupProperties MPPUser;
    protected ModalPopupExtender MPE;

    // Untuk Ke-2
    protected System.Web.UI.WebControls.TreeView utree_filter2;
    protected Label ulbl_treefilter2;
    protected Panel upnl_treefilter2;
    protected TextBox utxt_value2;
    protected DropDownList uddl_field2;
    protected ImageButton ubtn_Find2;

    protected Panel upnl_find2;

    //List Main
    protected Label ulbl_title_list2;
    /// <summary>
    /// Level-two tab buttons, mapped by LinkStatusDetil to status 1 to 4. TabDetil1 to TabDetil4
    /// are their panels.
    /// </summary>
    protected LinkButton ubtn_Neraca2;
    protected Panel TabDetil1;
    protected LinkButton ubtn_Pendapatan2;
    protected Panel TabDetil2;
    protected LinkButton ubtn_Belanja2;
    protected Panel TabDetil3;
    protected LinkButton ubtn_Pembiayaan2;
    protected Panel TabDetil4;

    /// <summary>
    /// Detail grid control. GetGrvList2 wires it to the level-three controls, the same way the top
    /// grid is wired to level two.
    /// </summary>
    protected Ascx_ViewList2 ugrv_list2;
    protected Label ulbl_Error2;
    protected ImageButton ubtn_Add2;
    protected HiddenField utxt_Param2;
    protected ImageButton ubtn_Delete2;

    protected Panel pnl_list_detil2;
    protected UpdatePanel upnl_list_detil2;
    protected ImageButton ubtn_Print2;

    protected System.Web.UI.WebControls.TextBox utxt_value_lookup2;
    protected System.Web.UI.WebControls.DropDownList uddl_field_lookup2;
    protected System.Web.UI.WebControls.ImageButton ubtn_find_lookup2;
    protected System.Web.UI.WebControls.Panel PnlFindLookup2;
    //Lookup
    protected Label ulbl_title_form2;
    protected Ascx_FormEntry ugrv_form2;

    protected System.Web.UI.WebControls.Panel upnl_Entry2;
    // Khusus Lookup
    protected System.Web.UI.WebControls.GridView ugrv_lookup2;
    protected Label Label2;
    protected System.Web.UI.WebControls.Panel upnl_Lookup2;
    protected System.Web.UI.WebControls.TreeView utree_lookup2;
    protected System.Web.UI.WebControls.Panel upnl_Tree2;

    protected ImageButton ubtn_Save2;
    protected ImageButton ubtn_Cancel2;
    protected Label ulbl_ErrorForm2;
    protected UpdatePanel UpdatePanel2;
    protected Panel upnl_form_detil2;
    protected Button Button1;
    protected ModalPopupProperties MPP2;
    protected ModalPopupExtender MPE2;

    // Untuk Ke-3
    protected System.Web.UI.WebControls.TreeView utree_filter3;
    protected Label ulbl_treefilter3;
    protected Panel upnl_treefilter3;
    protected TextBox utxt_value3;
    protected DropDownList uddl_field3;
    protected ImageButton ubtn_Find3;

    protected Panel upnl_find3;

    //List Main
    protected Label ulbl_title_list3;
    protected LinkButton ubtn_Neraca3;
    protected Panel TabDetilDetil1;
    protected LinkButton ubtn_Pendapatan3;
    protected Panel TabDetilDetil2;
    protected LinkButton ubtn_Belanja3;
    protected Panel TabDetilDetil3;
    protected LinkButton ubtn_Pembiayaan3;
    protected Panel TabDetilDetil4;

    /// <summary>
    /// The third grid uses Ascx_ViewList rather than Ascx_ViewList2, and GetGrvList3 links it to no
    /// deeper level.
    /// </summary>
    protected Ascx_ViewList ugrv_list3;
    protected Label ulbl_Error3;
    protected ImageButton ubtn_Add3;
    protected HiddenField utxt_Param3;
    protected ImageButton ubtn_Delete3;
    protected System.Web.UI.WebControls.Panel pnl_list_detil3;
    protected UpdatePanel upnl_list_detil3;
    protected ImageButton ubtn_Print3;

    protected System.Web.UI.WebControls.TextBox utxt_value_lookup3;
    protected System.Web.UI.WebControls.DropDownList uddl_field_lookup3;
    protected System.Web.UI.WebControls.ImageButton ubtn_find_lookup3;
    protected System.Web.UI.WebControls.Panel PnlFindLookup3;
    //Lookup
    protected Label ulbl_title_form3;
    protected Ascx_FormEntry ugrv_form3;

    protected System.Web.UI.WebControls.Panel upnl_Entry3;
    // Khusus Lookup
    protected System.Web.UI.WebControls.GridView ugrv_lookup3;
    protected Label Label3;
    protected System.Web.UI.WebControls.Panel upnl_Lookup3;
    protected System.Web.UI.WebControls.TreeView utree_lookup3;
    protected System.Web.UI.WebControls.Panel upnl_Tree3;

    protected ImageButton ubtn_Save3;
    protected ImageButton ubtn_Cancel3;
    protected Label ulbl_ErrorForm3;
    protected UpdatePanel UpdatePanel3;
    protected Panel upnl_form_detil3;


    // Login
    protected System.Web.UI.WebControls.Label ulbl_Logon;

    protected System.Web.UI.WebControls.Label ulbl_Userid;
    protected System.Web.UI.WebControls.TextBox utxt_Userid;
    protected System.Web.UI.WebControls.RequiredFieldValidator urfv_Userid;

    protected System.Web.UI.WebControls.Label ulbl_Pwd;
    protected System.Web.UI.WebControls.TextBox utxt_Pwd;
    protected System.Web.UI.WebControls.ImageButton ubtn_koneksi;
    protected System.Web.UI.HtmlControls.HtmlImage Img1;
    protected System.Web.UI.WebControls.Label ulbl_error_login;
    protected System.Web.UI.WebControls.Panel upnl_user;

    protected Button Button3;
    protected ModalPopupProperties MPP3;
    protected ModalPopupExtender MPE3;
    protected UpdatePanelAnimationExtender upae;

    #region Default Administrative Method

    //* Method untuk load konten pada Page yang ter-Containt Tanpa dukungan 
    public void Page_PreInit(Object sender, EventArgs e) { }

    /// <summary>
    /// Runs on every request. It rebuilds the three helpers and their control wiring through InitJS
    /// and sets the list titles. On first load it sets up dropdowns, grid columns, tabs and Session
    /// defaults; on postback it rebinds any level that is in Search mode. It ends by copying the
    /// timing lines into ulist_error.
    /// </summary>
    public void Page_Load(object sender, EventArgs e)
    {
        // inisialisasi CLOSE Button untuk lookup
        ubtn_Close.Attributes.Add("OnClick", "closeLookUp()");

        Exception err = null;

        if (!IsPostBack)
            if (Page.Request["id"] != "")
                Utility49.ProcessInfo(HttpContext.Current);

        // All three helpers are built before InitJS. gvs2 and gvs3 are null when the detail or
        // detail-of-detail object is missing from Session, and InitJS then skips that level.
        IBaseViewList gvs = GetBasePage();
        IBaseViewList gvs2 = this.GetBasePage2();
        IBaseViewList gvs3 = this.GetBasePage3();
        this.InitJS(gvs2, gvs3);

        if (gvs != null)
        {
            this.Title = gvs.GetViewListProperties().TitlePage; // Override dengan Setting Halaman
            this.ulbl_title_list.Text = gvs.GetViewListProperties().TitleList;
        }

        if (gvs2 != null)
        {
            this.ulbl_title_list2.Text = gvs2.GetViewListProperties().TitleList;
        }

        if (gvs3 != null)
        {
            this.ulbl_title_list3.Text = gvs3.GetViewListProperties().TitleList;
        }
        if (!this.IsPostBack) //* When Page is loaded for the first time. 
        {
            // The first entry of the Timer list is the start tick count. Both the end of Page_Load
            // and ubtn_Find_Click measure elapsed time from it.
            ArrayList st = new ArrayList();
            st.Add(DateTime.Now.Ticks);
            Session["Timer"] = st;
            // The help frame loads HelpEditor.aspx in mode 1 for the same id. UrlEncode keeps
            // characters such as & or spaces in the id from breaking the query string.
            ifrm.Attributes.Add("src", "HelpEditor.aspx?mode=1&id=" + HttpUtility.UrlEncode(Page.Request["id"]));
            // ForceOtentikasi decides whether the user icon shows. The user id validator follows
            // the icon and is enabled only when the icon is visible.
            this.uimg_user.Visible = GetBasePage().GetViewListProperties().ForceOtentikasi;
            if (uimg_user.Visible)
                urfv_Userid.Enabled = true;

            // Every level starts on tab 1. SetDataSourceListDetil and the LinkStatus handlers
            // parse these strings as tab numbers 1 to 4.
            Session[ConstantApp.SESSION_LINK] = "1";
            Session[ConstantApp.SESSION_LINK2] = "1";
            Session[ConstantApp.SESSION_LINK3] = "1";

            // MethodLog is created once per session and emptied on each first load of this page.
            ArrayList AL = (ArrayList)Session["MethodLog"];
            if (AL == null)
            {
                AL = new ArrayList();
                Session["MethodLog"] = AL;
            }
            AL.Clear();

            //Aturan Halaman Lookup For(List) Perlu Referensi ke MasterPage
            (Master.FindControl("Pnl1")).Visible = Request["kode"] != "lookup";
            // Paired with the line above: kode=lookup hides the master page's Pnl1 and shows
            // pnl_lookup, and any other value, including none, does the reverse.
            // Master.FindControl must find Pnl1, or the line above throws.
            this.pnl_lookup.Visible = Request["kode"] == "lookup";

            // LoadFilter fills the shared filter form for position 1. If it returns an error, the
            // message is posted and the rest of first-load setup is skipped, including tabs,
            // columns, lower levels and the timing list.
            err = GetBasePage().LoadFilter(this.ugrv_filter.GetForm(), upnl_form_filter, 1);

            if (err != null)
            {
                UtilityUI.AddMessage(Page, err);
                return;
            }
            // The session object is cast to BaseDataControlUI. Its columns become the grid columns
            // and its field names become DataKeyNames, so the grid's keys match the object's
            // fields.
            BaseDataControlUI dcu = (BaseDataControlUI)this.GetDataControl();
            UtilityUI.AddSelectionItems(this.uddl_field, BaseDataControlUI.GetSelectionItems(GetBasePage().GetViewListProperties().FindFields));
            UtilityUI.AddFields(this.GetGrvList(), dcu.GetColumns(), this.GetBasePage().GetViewListProperties().ModeGrid);
            this.GetGrvList().DataKeyNames = dcu.GetFields();

            //Tab Title
            LinkButton[] btnarr = new LinkButton[] { this.ubtn_Neraca, this.ubtn_Pendapatan, this.ubtn_Belanja, this.ubtn_Pembiayaan };
            string[] titles = this.GetBasePage().GetViewListProperties().TitleLinks;
            Panel[] panarr = new Panel[] { this.Tab1, this.Tab2, this.Tab3, this.Tab4 };
            foreach (Panel panelobj in panarr)
                panelobj.Visible = false;
            // A single title shows no tab at all, and n titles show the first n panels. The arrays
            // hold four items, so TitleLinks must not have more than four entries. Example: titles
            // {A,B,C} give len 3, so Tab1 to Tab3 are visible with texts A, B, C and Tab4 stays
            // hidden.
            int len = titles.Length <= 1 ? 0 : titles.Length;
            for (int i = 0; i < len; i++)
            {
                btnarr[i].Text = titles[i];
                panarr[i].Visible = true;
            }

            // Selecting the first tab on first load makes LinkStatus swap in the tab-1 objects,
            // remap the lower levels, rebuild columns for every level and run the first forced
            // search.
            this.LinkStatus(this.ubtn_Neraca, null);

            this.GetBasePage().SetModePage(); //Set untuk Append Menu_ ONLY
            // The helpers are fetched again because LinkStatus has just replaced the Session
            // objects that the earlier gvs2 and gvs3 wrapped.
            gvs2 = this.GetBasePage2();
            if (gvs2 != null)
            {
                this.ulbl_title_list2.Text = gvs2.GetViewListProperties().TitleList;

                UtilityUI.AddSelectionItems(this.uddl_field2, BaseDataControlUI.GetSelectionItems(GetBasePage2().GetViewListProperties().FindFields));
                UtilityUI.AddFields(this.GetGrvList2(), ((IDataControlUI)GetDataControl2()).GetColumns(), gvs2.GetViewListProperties().ModeGrid);
                this.GetGrvList2().DataKeyNames = GetDataControl2().GetFields();
                //tab title
                titles = gvs2.GetViewListProperties().TitleLinks;
                panarr = new Panel[] { TabDetil1, TabDetil2, TabDetil3, TabDetil4 };
                foreach (Panel panelobj in panarr)
                    panelobj.Visible = false;
                len = titles.Length <= 1 ? 0 : titles.Length;
                // Only panel visibility is set here. The level-two button texts are set later by
                // LinkStatusDetil or SetTitleLinks.
                for (int i = 0; i < len; i++)
                    panarr[i].Visible = true;
            }

            // Level three gets the same setup as level two: title, find fields, grid columns, keys
            // and tab panels, all read from its own helper.
            gvs3 = this.GetBasePage3();
            if (gvs3 != null)
            {
                this.ulbl_title_list3.Text = gvs3.GetViewListProperties().TitleList;

                UtilityUI.AddSelectionItems(this.uddl_field3, BaseDataControlUI.GetSelectionItems(GetBasePage3().GetViewListProperties().FindFields));
                UtilityUI.AddFields(this.GetGrvList3(), ((IDataControlUI)GetDataControl3()).GetColumns(), gvs3.GetViewListProperties().ModeGrid);
                this.GetGrvList3().DataKeyNames = GetDataControl3().GetFields();
                //tab title
                titles = gvs3.GetViewListProperties().TitleLinks;
                panarr = new Panel[] { TabDetilDetil1, TabDetilDetil2, TabDetilDetil3, TabDetilDetil4 };
                foreach (Panel panelobj in panarr)
                    panelobj.Visible = false;
                len = titles.Length <= 1 ? 0 : titles.Length;
                for (int i = 0; i < len; i++)
                    panarr[i].Visible = true;
            }

            // Each lookup find dropdown gets its fields. When level two or three is absent,
            // GetBasePage2 or GetBasePage3 returns null and the call throws. The empty catch
            // swallows that, and any dropdowns after the failing one stay unfilled.
            try
            {
                UtilityUI.AddSelectionItems(this.uddl_field_lookup, BaseDataControlUI.GetSelectionItems(GetBasePage().GetViewListProperties().LookupFindFields));
                UtilityUI.AddSelectionItems(this.uddl_field_lookup2, BaseDataControlUI.GetSelectionItems(GetBasePage2().GetViewListProperties().LookupFindFields));
                UtilityUI.AddSelectionItems(this.uddl_field_lookup3, BaseDataControlUI.GetSelectionItems(GetBasePage3().GetViewListProperties().LookupFindFields));
            }
            catch (Exception) { } //ignore error pada 205

            // Object Mode untuk Pencarian / LookUp
            Session["LookupPar"] = dcu; //permanen
            // Export is shown when the top level allows it, or when the data object carries the
            // AllowSuperUser flag that ubtn_koneksi_Click can set.
            this.ubtn_Export.Visible = this.GetBasePage().GetViewListProperties().CanExport || dcu.AllowSuperUser;
        }
        else //* If this page is a result of PostBack, you need set Mode = View for UC to show the original bound Control
        {
            // On postback, a level in Search mode is rebound before this request's control events
            // run. Levels two and three are rebound only while their grid is visible.
            if (((BaseDataControl)GetDataControl()).Mode == DataControlMode.Search) GetBasePage().BindList(false);
            if (this.GetGrvList2().Visible && (((BaseDataControl)this.GetDataControl2()).Mode == DataControlMode.Search)) this.GetBasePage2().BindList(false);
            if (this.GetGrvList3().Visible && (((BaseDataControl)this.GetDataControl3()).Mode == DataControlMode.Search)) gvs3.BindList(false);
            Session["LookupPar"] = GetDataControl(); //perlu di-refresh saat SL page ADD / EDIT / View berubah.
        }
        // Appends the elapsed time in milliseconds. Ticks are 100 ns, so a difference of
        // 25,000,000 ticks divided by 10,000 ticks per millisecond gives 2500.
        System.Collections.ArrayList times = (ArrayList)Session["Timer"];
        long startTicks = (long)times[0];
        times.Add("Total Waktu : " + ((DateTime.Now.Ticks - startTicks) / TimeSpan.TicksPerMillisecond) + "mdetik");
        this.ulist_error.Items.Clear();
        // Copies entries 1 to Count-2, skipping the start ticks at index 0 and the total just
        // appended. Example: [start, a, b, total] yields a and b. Each postback appends another
        // total, so until the next first load or find, older totals also appear.
        for (int i = 1; i < times.Count - 1; i++)
        {
            this.ulist_error.Items.Add(times[i].ToString());
        }
        this.ulist_error.Visible = false;
    }

    /// <summary>
    /// Per-request setup of all three levels: validation flags, cleared error labels, redrawn
    /// forms, grid wiring and client click scripts. cviewlist and cviewlist2 are the level-two and
    /// level-three helpers; a null value skips that level.
    /// </summary>
    private void InitJS(IBaseViewList cviewlist, IBaseViewList cviewlist2)
    {
        ubtn_Add.CausesValidation = this.upnl_form_filter.Visible;
        ubtn_Add2.CausesValidation = this.upnl_form_filter.Visible;
        ubtn_Add3.CausesValidation = this.upnl_form_filter.Visible;

        // Every error label is cleared at the start of each request, so only messages raised
        // during this request are shown.
        ulbl_ErrorForm.Text = "";
        ulbl_Error.Text = "";
        ulbl_ErrorForm2.Text = "";
        ulbl_Error2.Text = "";
        ulbl_ErrorForm3.Text = "";
        ulbl_Error3.Text = "";

        // While the top level is in Search mode and the filter panel is shown, the filter form is
        // redrawn. GetGrvFilter also points the filter control at MPP1, the top error label and a
        // new helper.
        if (((BaseDataControl)GetDataControl()).Mode == DataControlMode.Search && upnl_form_filter.Visible)
        {
            GetBasePage().RequestDrawForm(GetGrvFilter());
        }

        // Called for their side effects: they wire ugrv_list and ugrv_form to this page's controls
        // and helper. The returned grids are discarded.
        GetGrvList();
        GetGrvForm();

        // Exact matches only: style 1 shows the entry panel, 2 the lookup grid and 4 the tree, so
        // any other style, including 5, leaves all three hidden here. The find-lookup panel shows
        // with the lookup or tree panel.
        int entryStyle = this.GetBasePage().GetViewListProperties().EntryStyle;
        upnl_Entry.Visible = entryStyle == 1;
        upnl_Lookup.Visible = entryStyle == 2;
        upnl_Tree.Visible = entryStyle == 4;
        this.PnlFindLookup.Visible = upnl_Lookup.Visible || upnl_Tree.Visible;

        // The client confirmHapus() runs first, and a false return from an onclick handler cancels
        // the postback.
        ubtn_Del0.Attributes.Add("OnClick", "return confirmHapus()");

        ubtn_Save.CausesValidation = (entryStyle == 1);
        // The entry form is redrawn only outside Search mode, while its panel is visible and the
        // entry style is 1.
        if (((BaseDataControl)GetDataControl()).Mode != DataControlMode.Search && this.upnl_form_detil.Visible && GetBasePage().GetViewListProperties().EntryStyle == 1)
        {
            GetBasePage().RequestDrawForm(GetGrvForm());
        }
        // When level two exists it gets the same save-validation flag, wiring and form redraw as
        // the top level, using its own helper.
        if (cviewlist != null)
        {
            entryStyle = this.GetBasePage2().GetViewListProperties().EntryStyle;
            ubtn_Save2.CausesValidation = (entryStyle == 1);
            GetGrvList2();
            GetGrvForm2();
            if (((BaseDataControl)GetDataControl2()).Mode != DataControlMode.Search && this.upnl_form_detil2.Visible && GetBasePage2().GetViewListProperties().EntryStyle == 1)
            {
                GetBasePage2().RequestDrawForm(GetGrvForm2());
            }
        }
        // The same steps for level three, keyed on the third helper passed in as cviewlist2.
        if (cviewlist2 != null)
        {
            entryStyle = this.GetBasePage3().GetViewListProperties().EntryStyle;
            this.ubtn_Save3.CausesValidation = (entryStyle == 1);
            GetGrvList3();
            GetGrvForm3();
            if (((BaseDataControl)GetDataControl3()).Mode != DataControlMode.Search && this.upnl_form_detil3.Visible && GetBasePage3().GetViewListProperties().EntryStyle == 1)
            {
                GetBasePage3().RequestDrawForm(GetGrvForm3());
            }
        }

        // Clicks on the tree check boxes are reported to the client function
        // OnCheckBoxCheckChanged(event) at every level.
        utree_lookup.Attributes.Add("onclick", "OnCheckBoxCheckChanged(event)");
        utree_lookup2.Attributes.Add("onclick", "OnCheckBoxCheckChanged(event)");
        utree_lookup3.Attributes.Add("onclick", "OnCheckBoxCheckChanged(event)");
    }
    /// <summary>
    /// Returns the filter form's grid after pointing the filter control at MPP1, the top error
    /// label and a newly built top-level helper.
    /// </summary>
    public GridView GetGrvFilter()
    {
        ugrv_filter.Mpp = MPP1;
        ugrv_filter.ulbl_Error = ulbl_Error;
        ugrv_filter.BasePage = GetBasePage();
        return ugrv_filter.GetForm();
    }
    #endregion

    #region Default For List
    /// <summary>
    /// Builds a new helper on every call; nothing is cached. Each call therefore re-reads the
    /// Session object through GetDataControl and reapplies its filter key, page key and find
    /// parameter. EntryStyle picks the helper class: 1 is the entry form, 2 the lookup grid, and 4
    /// or 5 the tree lookup with the entry form. Any other value keeps the plain BaseViewList
    /// created first, with no form assigned.
    /// </summary>
    public IBaseViewList GetBasePage()
    {
        IDataControl dc = this.GetDataControl();
        BaseViewList basepage = new BaseViewList();
        basepage.dc = dc;
        int entryStyle = ((ViewListProperties)((IDataControlUI)dc).GetProperties()).EntryStyle;
        switch (entryStyle)
        {
            case 1:
                basepage = new BaseViewList();
                basepage.ugrv_form = this.ugrv_form.GetForm();
                break;
            case 2: //style==2
                basepage = new BaseViewListLookup();
                ((BaseViewListLookup)basepage).ugrv_form = ugrv_lookup;
                break;
            case 4: //style==4 and 5
            case 5:
                basepage = new BaseViewListTreeLookup();
                basepage.ugrv_form = this.ugrv_form.GetForm();
                ((BaseViewListTreeLookup)basepage).Tree = this.utree_lookup;
                break;
        }
        basepage.Position = 1;
        basepage.ThePage = this;
        basepage.dc = dc;
        // ModeGrid decides whether the top delete button is shown. This side effect on ubtn_Delete
        // repeats every time the helper is built.
        bool deleteEnable = ViewListProperties.IsModeGridDelete(basepage.GetViewListProperties().ModeGrid);
        ubtn_Delete.Visible = deleteEnable;
        //* mode Tree *//
        utree_lookup.ShowCheckBoxes=basepage.GetViewListProperties().TreeNodeType ;

        //* Individual UI Control *//
        basepage.upnl_filter = this.upnl_form_filter;
        basepage.ugrv_filter = this.ugrv_filter.GetForm();
        basepage.ugrv_list = this.ugrv_list.GetList();
        basepage.upnl_form_detil = this.upnl_form_detil;
        // Ctrls hands the helper the top level's panels and buttons. Only this level includes the
        // form-mode buttons, the filter footer and the filter title.
        basepage.Ctrls = new Control[] { upnl_filter, upnl_find, ubtn_Add, pnl_list_detil, ubtn_Print ,
                                         ubtn_Add0, ubtn_Edit0, ubtn_Save0, ubtn_Back0, ubtn_Del0, upnl_filter_footer, ulbl_title_filter };
        return basepage;
    }

    /// <summary>
    /// Returns the top-level data object from Session after refreshing it for this request. It
    /// takes filter key values from the previous-level object when there is one, the page key from
    /// the current context, and a find parameter built from uddl_field and utxt_value.
    /// </summary>
    public IDataControl GetDataControl()
    {
        IDataControl o = (IDataControl)Session[ConstantApp.SESSION_OBJECT_FOR_LIST];
        // Without the object the user is sent to Logout.aspx. Response.Redirect with one argument
        // ends the response, so the lines below do not run.
        if (o == null)
            Response.Redirect("~/Logout.aspx");
        IDataControl prev = (IDataControl)Session[ConstantApp.SESSION_OBJECT_PREV];
        // SESSION_OBJECT_PREV, when present, supplies the filter key values for this object.
        if (prev != null)
            ((IDataControlUI)o).SetFilterKey((BaseBO)prev);
        ((IDataControlUI)o).SetPageKey(HttpContext.Current);
        ((BaseBO)o).Parameter = new BaseParameter(uddl_field, utxt_value);
        return o;
    }

    /// <summary>
    /// Wires the top grid control to this page and returns its inner GridView. The wiring covers
    /// the top level's popups, print frame, entry, lookup and tree panels, error label and form
    /// title, plus the level-two grid, panels, buttons, tree filter and helper.
    /// </summary>
    public GridView GetGrvList()
    {
        ugrv_list.Container = this;
        ugrv_list.BasePage = GetBasePage();
        ugrv_list.Mpp = MPP1;
        ugrv_list.MppPrint = MPPPrint;
        ugrv_list.FrmPrint = ifrm2;
        ugrv_list.Position = 1;
        ugrv_list.upnl_Entry = this.upnl_Entry;
        ugrv_list.upnl_Lookup = this.upnl_Lookup;
        ugrv_list.upnl_Tree = this.upnl_Tree;
        ugrv_list.PnlFindLookup = this.PnlFindLookup;
        ugrv_list.ulbl_title_list2 = this.ulbl_title_list2;
        ugrv_list.pnl_list_detil2 = this.pnl_list_detil2;
        ugrv_list.pnl_list_detil3 = this.pnl_list_detil3;
        ugrv_list.upnl_filter = this.upnl_filter;
        ugrv_list.ubtnAdd2 = ubtn_Add2;
        ugrv_list.ubtnPrint2 = ubtn_Print2;
        ugrv_list.upnl_find2 = upnl_find2;
        ugrv_list.upnl_find3 = upnl_find3;
        ugrv_list.ulbl_Error = this.ulbl_Error;
        ugrv_list.ulbl_title_form = this.ulbl_title_form;
        ugrv_list.BasePage2 = GetBasePage2();
        ugrv_list.ulbl_Error2 = this.ulbl_Error2;
        ugrv_list.ugrv_list2 = this.ugrv_list2.GetList();
        ugrv_list.upnl_treefilter = this.upnl_treefilter2;
        ugrv_list.utree_filter = this.utree_filter2;
        // Page size comes from the properties, but when a detail level exists and ForcePageSize is
        // off it drops to 5 rows. Example: PageSize 20 with a detail object present gives 5; with
        // ForcePageSize set it stays 20.
        ugrv_list.GetList().PageSize = GetBasePage().GetViewListProperties().PageSize;

        if (GetDataControl2() != null && (!GetBasePage().GetViewListProperties().ForcePageSize))
        {
            ugrv_list.GetList().PageSize = 5;
        }

        // The control calls LinkStatusDetil through this delegate, and that swaps the active
        // detail object.
        ugrv_list.LinkStatusDetil = new Ascx_ViewList2.CallLinkStatusDetil(LinkStatusDetil);
        return ugrv_list.GetList();
    }
    #endregion

    #region Default For Form [Pertu]
    /// <summary>
    /// Wires the entry form control to the top helper, MPP1 and the top error label, then sets the
    /// form grid's page size to PageEntry.
    /// </summary>
    public GridView GetGrvForm()
    {
        this.ugrv_form.BasePage = GetBasePage();
        this.ugrv_form.Mpp = MPP1;
        this.ugrv_form.ulbl_Error = ulbl_Error;
        GridView gv = this.ugrv_form.GetForm();
        gv.PageSize = GetBasePage().GetViewListProperties().PageEntry;
        return gv;
    }
    #endregion

    #region Default For List 2
    /// <summary>
    /// Same construction as GetBasePage, but for level two. It returns null when no detail object
    /// is in Session, and callers test for null to learn whether the level exists. The filter panel
    /// and filter form are shared with the top level.
    /// </summary>
    public IBaseViewList GetBasePage2()
    {
        IDataControl dc = this.GetDataControl2();
        if (dc == null)
            return null;

        BaseViewList basepage = new BaseViewList();
        basepage.dc = dc;
        int entryStyle = ((ViewListProperties)((IDataControlUI)dc).GetProperties()).EntryStyle;
        switch (entryStyle)
        {
            case 1:
                basepage = new BaseViewList();
                basepage.ugrv_form = this.ugrv_form2.GetForm();
                break;
            case 2: //style==2
                basepage = new BaseViewListLookup();
                ((BaseViewListLookup)basepage).ugrv_form = ugrv_lookup2;
                break;
            case 4: //style==4 and 5
            case 5:
                basepage = new BaseViewListTreeLookup();
                basepage.ugrv_form = this.ugrv_form2.GetForm();
                ((BaseViewListTreeLookup)basepage).Tree = this.utree_lookup2;
                break;
        }
        basepage.Position = 2;
        basepage.ThePage = this;
        basepage.dc = dc;
        bool deleteEnable = ViewListProperties.IsModeGridDelete(basepage.GetViewListProperties().ModeGrid);
        ubtn_Delete2.Visible = deleteEnable;
        //* mode Tree *//
        utree_lookup2.ShowCheckBoxes = basepage.GetViewListProperties().TreeNodeType;

        //* Individual UI Control *//
        basepage.upnl_filter = this.upnl_form_filter;
        basepage.ugrv_filter = this.ugrv_filter.GetForm();
        basepage.ugrv_list = this.ugrv_list2.GetList();
        basepage.upnl_form_detil = this.upnl_form_detil2;
        // Only five controls are handed over here, without the form-mode buttons the top level
        // gets.
        basepage.Ctrls = new Control[] {
            upnl_filter, upnl_find2, ubtn_Add2, pnl_list_detil2, ubtn_Print2
        };
        return basepage;
    }

    /// <summary>
    /// Returns the detail object, or null when there is none. Unlike the top level there is no
    /// redirect and no previous-object filter key; only the page key and the level-two find
    /// parameter are set.
    /// </summary>
    public IDataControl GetDataControl2()
    {
        IDataControl o = (IDataControl)Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL];
        if (o == null)
            return null;
        ((IDataControlUI)o).SetPageKey(HttpContext.Current);
        ((BaseBO)o).Parameter = new BaseParameter(uddl_field2, utxt_value2);
        return o;
    }

    /// <summary>
    /// Wires the control only when a level-two helper exists. The control's "2" slots receive the
    /// level-three controls and helper, so the detail grid relates to level three as the top grid
    /// does to level two. The inner GridView is returned either way.
    /// </summary>
    public GridView GetGrvList2()
    {
        ugrv_list2.BasePage = GetBasePage2();
        if (ugrv_list2.BasePage != null)
        {
            ugrv_list2.Container = this;
            this.ugrv_list2.Mpp = MPP2;
            this.ugrv_list2.Position = 2;
            this.ugrv_list2.upnl_Entry = this.upnl_Entry2;
            this.ugrv_list2.upnl_Lookup = this.upnl_Lookup2;
            this.ugrv_list2.upnl_Tree = this.upnl_Tree2;
            this.ugrv_list2.PnlFindLookup = this.PnlFindLookup2;
            this.ugrv_list2.ulbl_title_list2 = this.ulbl_title_list3;
            this.ugrv_list2.pnl_list_detil2 = this.pnl_list_detil3;
            this.ugrv_list2.upnl_filter = upnl_filter;
            this.ugrv_list2.ubtnAdd2 = ubtn_Add3;
            this.ugrv_list2.ubtnPrint2 = ubtn_Print3;
            this.ugrv_list2.upnl_find2 = upnl_find3;
            this.ugrv_list2.ulbl_Error = this.ulbl_Error2;
            this.ugrv_list2.ulbl_title_form = this.ulbl_title_form2;
            this.ugrv_list2.BasePage2 = GetBasePage3();
            this.ugrv_list2.ulbl_Error2 = this.ulbl_Error3;
            this.ugrv_list2.ugrv_list2 = this.ugrv_list3.GetList();
            this.ugrv_list2.upnl_treefilter = this.upnl_treefilter3;
            this.ugrv_list2.utree_filter = this.utree_filter3;
            this.ugrv_list2.GetList().PageSize = GetBasePage2().GetViewListProperties().PageSize;

            // Same rule as the top grid: when a third level is present and ForcePageSize is off,
            // the grid shows 5 rows.
            if (GetDataControl3() != null && (!GetBasePage2().GetViewListProperties().ForcePageSize))
            {
                ugrv_list2.GetList().PageSize = 5;
            }

            // BasePageParent gives the detail grid the top-level helper, and LinkStatusDetilDetil
            // is its tab callback.
            ugrv_list2.BasePageParent = GetBasePage();
            ugrv_list2.LinkStatusDetil = new Ascx_ViewList2.CallLinkStatusDetil(LinkStatusDetilDetil);
        }
        return ugrv_list2.GetList();
    }
    #endregion

    #region Default For Form 2
    /// <summary>
    /// Wires the level-two form to its helper, MPP2 and the level-two error label, sets the grid's
    /// page size to PageEntry, and returns the grid fetched again from the same control.
    /// </summary>
    public GridView GetGrvForm2()
    {
        this.ugrv_form2.BasePage = GetBasePage2();
        this.ugrv_form2.Mpp = MPP2;
        this.ugrv_form2.ulbl_Error = ulbl_Error2;
        GridView gv = this.ugrv_form2.GetForm();
        gv.PageSize = GetBasePage2().GetViewListProperties().PageEntry;
        return this.ugrv_form2.GetForm();
    }
    #endregion

    #region Default For List 3
    /// <summary>
    /// Builds the level-three helper, or returns null when there is no detail-of-detail object. The
    /// tree test is a bit mask: (style &amp; 4) == 4 holds for 4, 5, 6 and 7 (for example 5 &amp; 4
    /// = 4), so all of those get the tree lookup. That branch sets the tree but no entry form.
    /// Other styles besides 1 and 2 keep the plain helper.
    /// </summary>
    public IBaseViewList GetBasePage3()
    {
        IDataControl dc = this.GetDataControl3();
        if (dc == null)
            return null;

        BaseViewList basepage = new BaseViewList();
        basepage.dc = dc;
        int entryStyle = ((ViewListProperties)((IDataControlUI)dc).GetProperties()).EntryStyle;
        if (entryStyle == 1)
        {
            basepage = new BaseViewList();
            basepage.ugrv_form = this.ugrv_form3.GetForm();
        }
        else if (entryStyle == 2) //style==2
        {
            basepage = new BaseViewListLookup();
            ((BaseViewListLookup)basepage).ugrv_form = ugrv_lookup3;
        }
        else if ((entryStyle & 4) == 4) //style==4 and 5
        {
            basepage = new BaseViewListTreeLookup();
            ((BaseViewListTreeLookup)basepage).Tree = this.utree_lookup3;
        }
        basepage.Position = 3;
        basepage.ThePage = this;
        // dc is fetched again through GetDataControl3, so the page key and find parameter are
        // applied a second time before the helper uses it.
        basepage.dc = GetDataControl3();
        bool deleteEnable = ViewListProperties.IsModeGridDelete(basepage.GetViewListProperties().ModeGrid);
        ubtn_Delete3.Visible = deleteEnable;
        //* mode Tree *//
        utree_lookup3.ShowCheckBoxes = basepage.GetViewListProperties().TreeNodeType;

        //* Individual UI Control *//
        basepage.upnl_filter = this.upnl_form_filter;
        basepage.ugrv_filter = this.ugrv_filter.GetForm();
        basepage.ugrv_list = this.ugrv_list3.GetList();
        basepage.upnl_form_detil = this.upnl_form_detil3;
        basepage.Ctrls = new Control[] { upnl_filter, upnl_find3, ubtn_Add3, pnl_list_detil3, ubtn_Print3 };
        return basepage;
    }

    /// <summary>
    /// Returns the detail-of-detail object, or null, after setting its page key and the level-three
    /// find parameter from uddl_field3 and utxt_value3.
    /// </summary>
    public IDataControl GetDataControl3()
    {
        IDataControl o = (IDataControl)Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL];
        if (o == null)
            return null;
        ((IDataControlUI)o).SetPageKey(HttpContext.Current);
        ((BaseBO)o).Parameter = new BaseParameter(uddl_field3, utxt_value3);
        return o;
    }

    /// <summary>
    /// Wires the third grid only when its helper exists, with the level-two helper as parent. No
    /// 5-row override applies, because no deeper level is wired here.
    /// </summary>
    public GridView GetGrvList3()
    {
        ugrv_list3.BasePage = GetBasePage3();
        if (ugrv_list3.BasePage != null)
        {
            ugrv_list3.BasePageParent = GetBasePage2();
            this.ugrv_list3.Mpp = MPP3;
            this.ugrv_list3.ulbl_Error = ulbl_Error3;
            this.ugrv_list3.ulbl_title_form = ulbl_title_form3;

            this.ugrv_list3.Position = 3;
            this.ugrv_list3.upnl_Entry = this.upnl_Entry3;
            this.ugrv_list3.upnl_Lookup = this.upnl_Lookup3;
            this.ugrv_list3.upnl_Tree = this.upnl_Tree3;
            this.ugrv_list3.PnlFindLookup = this.PnlFindLookup3;

            this.ugrv_list3.GetList().PageSize = GetBasePage3().GetViewListProperties().PageSize;
        }
        return ugrv_list3.GetList();
    }
    #endregion

    #region Default For Form
    /// <summary>
    /// Wires the level-three form to its helper, MPP3 and the level-three error label, applies
    /// PageEntry as page size and returns the form grid.
    /// </summary>
    public GridView GetGrvForm3()
    {
        this.ugrv_form3.BasePage = GetBasePage3();
        this.ugrv_form3.Mpp = MPP3;
        this.ugrv_form3.ulbl_Error = ulbl_Error3;
        GridView gv = this.ugrv_form3.GetForm();
        gv.PageSize = GetBasePage3().GetViewListProperties().PageEntry;
        return this.ugrv_form3.GetForm();
    }
    #endregion


    /// <summary>
    /// Stores the lookup find parameter for one level in Session["PARAMETER"], built from that
    /// level's lookup dropdown and text box. 1 and 2 select the first two lookup boxes; any other
    /// value selects the third.
    /// </summary>
    public void SetParameterFilterLookup(int i)
    {
        if (i == 1)
        {
            Session["PARAMETER"] = new BaseParameter(uddl_field_lookup, utxt_value_lookup);
        }
        else if (i == 2)
        {
            Session["PARAMETER"] = new BaseParameter(uddl_field_lookup2, utxt_value_lookup2);
        }
        else
        {
            Session["PARAMETER"] = new BaseParameter(uddl_field_lookup3, utxt_value_lookup3);
        }
    }

    #region Button - Button For List
    /// <summary>
    /// The helper reports its result through the returned exception. An inner message of "1" means
    /// Message holds the report URL, which opens in a 1024 by 768 window. Anything else is shown on
    /// the top error label.
    /// </summary>
    public void ubtn_Export_Click(Object sender, ImageClickEventArgs e)
    {
        Exception err = null;
        err = GetBasePage().Export();
        if (err.InnerException != null && err.InnerException.Message == "1")
        {
            string urlRpt = err.Message;
            string JS = "window.open('" + urlRpt + "','_blank', 'menubar=0,status=0,scrollbars=0,resizeable=0,toolbar=0,"
                        + "width=1024,height=768')";
            Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupReport", JS, true);
        }
        else
        {
            UtilityUI.ShowError(err, this.ulbl_Error);
        }
    }

    /// <summary>
    /// One handler for every add button. The sender picks the level, which is recorded in
    /// SESSION_POSITION for the later lookup and row events, and selects that level's popup, title
    /// label and error label. The form-mode buttons ubtn_Add0, ubtn_Edit0 and ubtn_Back0 go
    /// straight to the helper.
    /// </summary>
    public void ubtn_Add_Click(Object sender, ImageClickEventArgs e)
    {
        Exception err = null;
        if (sender == ubtn_Add)
        {
            Session[ConstantApp.SESSION_POSITION] = ConstantApp.POSITION_LIST;
            IDataControl dc = GetDataControl();
            IBaseViewList gvs = GetBasePage();
            // Returns early only when the object refuses adds while the page is in add mode. With
            // IsModePageAdd false, the add goes ahead whatever AllowAdd returns.
            if ((!((IDataControlUI)dc).AllowAdd()) && (gvs.GetViewListProperties().IsModePageAdd))
                return;

            int entryStyle = this.GetBasePage().GetViewListProperties().EntryStyle;
            this.upnl_Entry.Visible = entryStyle == 1;
            // Panels use bit tests here. Style 3 (3 & 2 = 2) shows the lookup grid, style 5 (5 & 4
            // = 4) shows the tree, and only style 1 shows the entry form.
            this.upnl_Lookup.Visible = (entryStyle & 2) == 2;
            this.upnl_Tree.Visible = (entryStyle & 4) == 4;
            switch (entryStyle)
            {
                case 1:
                    err = gvs.ubtn_Add_Click(sender, e, this.MPP1, ulbl_title_form);
                    break;
                case 2:
                    // For style 2 with no lookup object in Session, an empty record is inserted
                    // and the list rebound in place, with failures posted as page messages. With a
                    // lookup object present, the lookup parameter is stored before the helper's
                    // lookup add runs.
                    if (Session[ConstantApp.SESSION_OBJECT_FOR_LIST_LOOKUP] == null)
                    {
                        try
                        {
                            GetDataControl().Insert("");
                            err = GetBasePage().BindList(false, true);
                        }
                        catch (Exception e1) { UtilityUI.AddMessage(Page, e1); }
                    }
                    else
                    {
                        // Set Parameter untuk Lookup
                        SetParameterFilterLookup(1);

                        err = ((BaseViewListLookup)gvs).ubtn_Add_Click(sender, e, this.MPP1, ulbl_title_form);
                    }
                    break;
                case 4:
                case 5:
                    err = GetBasePage().ubtn_Add_Click(sender, e, this.MPP1, ulbl_title_form);
                    break;
            }
            // LookupPar is pointed at this level's object and the lower levels are closed. When
            // the find-lookup panel is shown, the lookup find runs once with a null event argument
            // to fill the picker.
            Session["LookupPar"] = GetDataControl();
            this.PnlFindLookup.Visible = ((entryStyle & 2) == 2) || ((entryStyle & 4) == 4);
            this.pnl_list_detil2.Visible = false;
            this.upnl_find2.Visible = false;
            this.pnl_list_detil3.Visible = false;
            this.upnl_find3.Visible = false;
            UtilityUI.ShowError(err, this.ulbl_ErrorForm);
            if (PnlFindLookup.Visible)
            {
                ubtn_find_lookup_Click(ubtn_find_lookup, null);
            }
            GetBasePage().BindList(true, false);
        }
        else if (sender == this.ubtn_Add2)
        {
            // Level two follows the same steps with its own Session keys, popup and labels, and
            // closes only level three afterwards.
            Session[ConstantApp.SESSION_POSITION] = ConstantApp.POSITION_DETIL;
            IDataControl dc = GetDataControl2();
            IBaseViewList gvs = GetBasePage2();
            if ((!((IDataControlUI)dc).AllowAdd()) && (gvs.GetViewListProperties().IsModePageAdd))
                return;

            int entryStyle = this.GetBasePage2().GetViewListProperties().EntryStyle;
            this.upnl_Entry2.Visible = entryStyle == 1;
            this.upnl_Lookup2.Visible = (entryStyle & 2) == 2;
            this.upnl_Tree2.Visible = (entryStyle & 4) == 4;
            switch (entryStyle)
            {
                case 1:
                    err = gvs.ubtn_Add_Click(sender, e, this.MPP2, ulbl_title_form2);
                    break;
                case 2:
                    if (Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP] == null)
                    {
                        try
                        {
                            GetDataControl2().Insert("");
                            err = GetBasePage2().BindList(false, true);
                        }
                        catch (Exception e1) { UtilityUI.AddMessage(Page, e1); }
                    }
                    else
                    {
                        // Set Parameter untuk Lookup
                        SetParameterFilterLookup(2);

                        err = ((BaseViewListLookup)gvs).ubtn_Add_Click(sender, e, this.MPP2, ulbl_title_form2);
                    }
                    break;
                case 4:
                case 5:
                    err = ((BaseViewListTreeLookup)gvs).ubtn_Add_Click(sender, e, this.MPP2, ulbl_title_form2);
                    break;
            }
            Session["LookupPar"] = GetDataControl2();
            this.PnlFindLookup2.Visible = ((entryStyle & 2) == 2) || ((entryStyle & 4) == 4);
            this.pnl_list_detil3.Visible = false;
            this.upnl_find3.Visible = false;
            UtilityUI.ShowError(err, this.ulbl_ErrorForm2);
            if (PnlFindLookup2.Visible)
            {
                ubtn_find_lookup_Click(ubtn_find_lookup2, null);
            }
            // The detail grid is data-bound directly through GetGrvList2, which also rewires it
            // first.
            this.GetGrvList2().DataBind();
        }
        else if (sender == this.ubtn_Add3)
        {
            // Level three follows the same steps; it has no lower level to close.
            Session[ConstantApp.SESSION_POSITION] = ConstantApp.POSITION_DETIL_DETIL;
            IDataControl dc = GetDataControl3();
            IBaseViewList gvs = GetBasePage3();
            if ((!((IDataControlUI)dc).AllowAdd()) && (gvs.GetViewListProperties().IsModePageAdd))
                return;

            int entryStyle = this.GetBasePage3().GetViewListProperties().EntryStyle;
            this.upnl_Entry3.Visible = entryStyle == 1;
            this.upnl_Lookup3.Visible = (entryStyle & 2) == 2;
            this.upnl_Tree3.Visible = (entryStyle & 4) == 4;
            switch (entryStyle)
            {
                case 1:
                    err = gvs.ubtn_Add_Click(sender, e, this.MPP3, ulbl_title_form3);
                    break;
                case 2:
                    if (Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] == null)
                    {
                        try
                        {
                            GetDataControl3().Insert("");
                            err = GetBasePage3().BindList(false, true);
                        }
                        catch (Exception e1) { UtilityUI.AddMessage(Page, e1); }
                    }
                    else
                    {
                        // Set Parameter untuk Lookup
                        SetParameterFilterLookup(3);

                        err = ((BaseViewListLookup)gvs).ubtn_Add_Click(sender, e, this.MPP3, ulbl_title_form3);
                    }
                    break;
                case 4:
                case 5:
                    err = ((BaseViewListTreeLookup)gvs).ubtn_Add_Click(sender, e, this.MPP3, ulbl_title_form3);
                    break;
            }
            Session["LookupPar"] = GetDataControl3();
            this.PnlFindLookup3.Visible = ((entryStyle & 2) == 2) || ((entryStyle & 4) == 4);
            UtilityUI.ShowError(err, this.ulbl_ErrorForm3);
            if (PnlFindLookup3.Visible)
            {
                ubtn_find_lookup_Click(ubtn_find_lookup3, null);
            }
            this.GetGrvList3().DataBind();
        }
        else if (sender == this.ubtn_Add0 || sender == this.ubtn_Edit0 || sender == this.ubtn_Back0)
        {
            Session[ConstantApp.SESSION_POSITION] = ConstantApp.POSITION_FORM;
            IDataControl dc = GetDataControl();
            IBaseViewList gvs = GetBasePage();

            err = gvs.ubtn_Add_Click(sender, e);

            UtilityUI.ShowError(err, this.ulbl_Error);
        }
    }

    /// <summary>
    /// Restarts the timing list at the current tick count, then runs the search with selected off
    /// and force on.
    /// </summary>
    public void ubtn_Find_Click(object sender, ImageClickEventArgs e)
    {
        ArrayList times = (ArrayList)Session["Timer"];
        times.Clear();
        times.Add(DateTime.Now.Ticks);
        ubtn_Find_Click(sender, e, false, true);
    }

    /// <summary>
    /// Search for one level, chosen by sender; a null sender counts as the top-level button.
    /// selected and force go straight to the level's BindList.
    /// </summary>
    public void ubtn_Find_Click(object sender, ImageClickEventArgs e, bool selected, bool force)
    {
        Exception err = null;
        // Sleep(0) only gives up the rest of the thread's time slice; it changes no state.
        Thread.Sleep(0);
        if ((sender == ubtn_Find) || (sender == null))
        {
            IBaseViewList gvs = this.GetBasePage();
            // The top tabs are rebuilt from TitleLinks with the first-load rule, because
            // LinkStatus may have swapped in an object with different titles.
            LinkButton[] btnarr = new LinkButton[] { this.ubtn_Neraca, this.ubtn_Pendapatan, this.ubtn_Belanja, this.ubtn_Pembiayaan };
            string[] titles = this.GetBasePage().GetViewListProperties().TitleLinks;
            Panel[] panarr = new Panel[] { this.Tab1, this.Tab2, this.Tab3, this.Tab4 };
            foreach (Panel panelobj in panarr)
                panelobj.Visible = false;
            int len = titles.Length <= 1 ? 0 : titles.Length;
            for (int i = 0; i < len; i++)
            {
                btnarr[i].Text = titles[i];
                panarr[i].Visible = true;
            }
            string errMsg = ulbl_Error.Text;
            err = gvs.BindList(selected, force);

            // Each row's uchk_delete client id is added to the client array CheckBoxIDs1, one
            // entry per rendered row. Every row must contain that check box, or the cast result is
            // null.
            foreach (GridViewRow row in GetGrvList().Rows)
            {
                CheckBox delete = (CheckBox)row.FindControl("uchk_delete");
                Page.ClientScript.RegisterArrayDeclaration("CheckBoxIDs1", "'" + delete.ClientID + "'");
            }
            gvs = GetBasePage();
            if (e == new ImageClickEventArgs(0, 0))
                ulbl_Error.Text = errMsg;

            // The add button is offered only when the object allows adds and the page is in add
            // mode.
            ubtn_Add.Visible = ((IDataControlUI)((BaseViewList)gvs).dc).AllowAdd() && gvs.GetViewListProperties().IsModePageAdd;
            this.upnl_find2.Visible = GetGrvList().SelectedIndex != -1;
            this.pnl_list_detil2.Visible = this.upnl_find2.Visible;
            // A new top-level search discards the cached lower-level rows in listrows2 and
            // listrows3 and hides both lower levels with their find panels.
            Session["listrows2"] = null;
            Session["listrows3"] = null;
            this.upnl_find2.Visible = false;
            this.pnl_list_detil2.Visible = this.upnl_find2.Visible;
            this.upnl_find3.Visible = false;
            this.pnl_list_detil3.Visible = this.upnl_find3.Visible;

            if (e != new ImageClickEventArgs(0, 0))
            {
                UtilityUI.ShowError(err, ulbl_Error);
                if (err.InnerException != null && err.InnerException.Message == "1")
                    ulbl_Error.ForeColor = Color.Black;
                else
                    ulbl_Error.ForeColor = Color.Red;
            }
            // Columns are re-added after binding from the current top-level object and its
            // ModeGrid.
            UtilityUI.AddFields(this.GetGrvList(), ((IDataControlUI)GetDataControl()).GetColumns(), GetBasePage().GetViewListProperties().ModeGrid);
        }
        else
        {
            if (sender == this.ubtn_Find2)
            {
                IBaseViewList gvs = this.GetBasePage2();
                if (gvs != null)
                {
                    string errMsg = ulbl_Error2.Text;
                    err = gvs.BindList(selected, force);
                    foreach (GridViewRow row in GetGrvList2().Rows)
                    {
                        CheckBox delete = (CheckBox)row.FindControl("uchk_delete");
                        Page.ClientScript.RegisterArrayDeclaration("CheckBoxIDs2", "'" + delete.ClientID + "'");
                    }
                    gvs = GetBasePage2();
                    // A level-two search drops the cached level-three rows, and level three stays
                    // shown only while its grid still has a selected row.
                    this.Session["listrows3"] = null;
                    if (e == new ImageClickEventArgs(0, 0))
                        ulbl_Error2.Text = errMsg;
                    ubtn_Add2.Visible = ((IDataControlUI)((BaseViewList)gvs).dc).AllowAdd() && gvs.GetViewListProperties().IsModePageAdd;
                    this.upnl_find3.Visible = GetGrvList3().SelectedIndex != -1;
                    this.pnl_list_detil3.Visible = this.upnl_find3.Visible;

                    if (e != new ImageClickEventArgs(0, 0))
                    {
                        UtilityUI.ShowError(err, ulbl_Error2);
                        if (err.InnerException != null && err.InnerException.Message == "1")
                            ulbl_Error2.ForeColor = Color.Black;
                        else
                            ulbl_Error2.ForeColor = Color.Red;
                    }
                }
            }
            else if (sender == this.ubtn_Find3)
            {
                // Level three binds, registers its check boxes under CheckBoxIDs3 and recomputes
                // its add button; it resets no lower level.
                IBaseViewList gvs = this.GetBasePage3();
                if (gvs != null)
                {
                    string errMsg = ulbl_Error3.Text;
                    err = gvs.BindList(selected, force);
                    foreach (GridViewRow row in GetGrvList3().Rows)
                    {
                        CheckBox delete = (CheckBox)row.FindControl("uchk_delete");
                        Page.ClientScript.RegisterArrayDeclaration("CheckBoxIDs3", "'" + delete.ClientID + "'");
                    }
                    gvs = GetBasePage3();
                    if (e == new ImageClickEventArgs(0, 0))
                        ulbl_Error3.Text = errMsg;
                    ubtn_Add3.Visible = ((IDataControlUI)((BaseViewList)gvs).dc).AllowAdd() && gvs.GetViewListProperties().IsModePageAdd;
                    if (e != new ImageClickEventArgs(0, 0))
                    {
                        UtilityUI.ShowError(err, ulbl_Error3);
                        if (err.InnerException != null && err.InnerException.Message == "1")
                            ulbl_Error3.ForeColor = Color.Black;
                        else
                            ulbl_Error3.ForeColor = Color.Red;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Saves the form of the level named by the sender and collects that level's list label, form
    /// label and cancel button for the result handling below. Levels two and three also rebind
    /// their parent levels when RefreshParent is set.
    /// </summary>
    public void ubtn_Save_Click(Object sender, ImageClickEventArgs e)
    {
        Exception err = null;
        Label ulbl_Err = null;
        Label ulbl_Err2 = null;
        ImageButton ubtn_Can = null;
        if (sender == ubtn_Save)
        {
            err = GetBasePage().ubtn_Save_Click(sender, e, ulbl_title_form, MPP1);
            ulbl_Err = ulbl_Error;
            ulbl_Err2 = ulbl_ErrorForm;
            ubtn_Can = ubtn_Cancel;
        }
        else if (sender == this.ubtn_Save2)
        {
            IBaseViewList gvs = GetBasePage2();
            err = gvs.ubtn_Save_Click(sender, e, ulbl_title_form2, MPP2);
            ulbl_Err = ulbl_Error2;
            ulbl_Err2 = ulbl_ErrorForm2;
            ubtn_Can = ubtn_Cancel2;

            bool doRefresh = gvs.GetViewListProperties().RefreshParent;
            if (doRefresh)
            {
                GetBasePage().BindList(true, true);
            }
        }
        else if (sender == this.ubtn_Save3)
        {
            IBaseViewList gvs = GetBasePage3();
            err = gvs.ubtn_Save_Click(sender, e, ulbl_title_form3, MPP3);
            ulbl_Err = ulbl_Error3;
            ulbl_Err2 = ulbl_ErrorForm3;
            ubtn_Can = ubtn_Cancel3;

            bool doRefresh = gvs.GetViewListProperties().RefreshParent;
            // Level three refreshes level two first, then the top level, both with selected and
            // force on.
            if (doRefresh)
            {
                GetBasePage2().BindList(true, true);
                GetBasePage().BindList(true, true);
            }
        }
        else if (sender == this.ubtn_Save0)
        {
            // A form-mode save passes no popup. It reports errors only as a browser alert and
            // returns before the result handling below.
            err = GetBasePage().ubtn_Save_Click(sender, e, ulbl_title_form2, null);
            if (err != null)
            {
                string errMessages = UtilityUI.GetExceptionMessage(err);
                // CR and LF are removed and double quotes become single quotes, so the message
                // fits inside the double-quoted alert literal. Example: a message Bad "x" followed
                // by a line break becomes Bad 'x'.
                errMessages = errMessages.Replace("\r", "").Replace("\n", "").Replace("\"", "'");
                string JS = "alert(\"" + errMessages + "\")";
                Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupError", JS, true);
            }
            return; //tidak ubahan / pengecualian
        }
        // The result code is the inner exception's message parsed as an integer. A missing inner
        // exception gives the text "-1", and text that does not parse leaves OK at -1.
        int OK = -1;
        if (err != null)
        {
            string strOK = err.InnerException != null ? err.InnerException.Message : "-1";
            try
            {
                OK = Int32.Parse(strOK);
            }
            catch (Exception) { }
            // Codes 1, -2 and -3 close the form through the cancel handler, which also reruns that
            // level's find. Any other code skips the cancel and shows the message on the form
            // label.
            if (OK == 1 || OK == -2 || OK == -3)
            {
                this.ubtn_Cancel_Click(ubtn_Can, null);
                if (sender == this.ubtn_Save)
                {
                    // When a detail level exists, a Select row command is replayed for the saved
                    // row. The object's Row is an absolute index, so with paging it is split into
                    // a page and a row. Example: Row 12 with PageSize 5 gives PageIndex 2 and row
                    // 2 on that page.
                    if (Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] != null)
                    { //[SIMULASI PERHITUNGAN SPT : HILANG CONTROL]
                        GridView gdv = this.GetGrvList();
                        BaseDataControlUI iUi = (BaseDataControlUI)this.GetDataControl();
                        int index = iUi.Row;
                        int pgSize;
                        if (gdv.AllowPaging)
                        {
                            pgSize = index / gdv.PageSize;
                            index = index % gdv.PageSize;
                            gdv.PageIndex = pgSize;
                        }
                        GridViewCommandEventArgs ge = new GridViewCommandEventArgs(gdv, new CommandEventArgs("Select", index.ToString()));
                        this.ugrv_list.ugrv_list_RowCommand(gdv, ge);
                    }
                }
                else if (sender == this.ubtn_Save2)
                {
                    // The same reselection for level two, done only when a level-three object
                    // exists.
                    if (Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] != null)
                    { //[SIMULASI PERHITUNGAN SPT : HILANG CONTROL]
                        GridView gdv = this.GetGrvList2();
                        BaseDataControlUI iUi = (BaseDataControlUI)this.GetDataControl2();
                        int index = iUi.Row;
                        int pgSize;
                        if (gdv.AllowPaging)
                        {
                            pgSize = index / gdv.PageSize;
                            index = index % gdv.PageSize;
                            gdv.PageIndex = pgSize;
                        }
                        GridViewCommandEventArgs ge = new GridViewCommandEventArgs(gdv, new CommandEventArgs("Select", index.ToString()));
                        this.ugrv_list2.ugrv_list_RowCommand(gdv, ge);
                    }
                }

                UtilityUI.ShowError(err, ulbl_Err);
                // Code 1 shows in black; -2 and -3 show in red. -3 also disables the master page's
                // Menu1 when it is found.
                ulbl_Err.ForeColor = OK == 1 ? Color.Black : Color.Red;
                if (OK == -3 && Master != null)
                {
                    Menu menu = (Menu)Master.FindControl("Menu1");
                    if (menu != null)
                        menu.Enabled = false;
                }
            }
            else
            {
                UtilityUI.ShowError(err, ulbl_Err2);
            }
        }
    }

    /// <summary>
    /// Cancels the level's form through its helper, then reruns that level's find with selected and
    /// force on to rebuild the grid. ubtn_Save_Click also calls it, with a null event argument.
    /// </summary>
    protected void ubtn_Cancel_Click(object sender, ImageClickEventArgs e)
    {
        Exception err = null;
        if (sender == this.ubtn_Cancel)
        {
            err = this.GetBasePage().ubtn_Cancel_Click(sender, e, MPP1);
            ubtn_Find_Click(ubtn_Find, e, true, true); //refresh Grid
            UtilityUI.ShowError(err, ulbl_Error);

        }
        else if (sender == this.ubtn_Cancel2)
        {
            err = this.GetBasePage2().ubtn_Cancel_Click(sender, e, MPP2);
            ubtn_Find_Click(ubtn_Find2, e, true, true);
            UtilityUI.ShowError(err, ulbl_Error2);
        }
        else if (sender == this.ubtn_Cancel3)
        {
            err = this.GetBasePage3().ubtn_Cancel_Click(sender, e, MPP3);
            ubtn_Find_Click(ubtn_Find3, e, true, true);
            UtilityUI.ShowError(err, ulbl_Error3);
        }
    }

    /// <summary>
    /// ubtn_Del0 deletes the current record in form mode. The list delete buttons delete every
    /// checked row of their level's grid, refresh that level and, if its grid ends up empty, the
    /// level above.
    /// </summary>
    protected void ubtn_Delete_Click(object sender, ImageClickEventArgs e)
    {
        Exception err = null;
        if (sender == this.ubtn_Del0)
        {
            err = GetBasePage().ubtn_Delete_Click(sender, e);
            UtilityUI.ShowError(err, ulbl_Error);
        }
        else
        {
            // btn is a throwaway button whose CommandArgument carries each row index to the
            // helper's delete handler. btnAdd is replaced by the level's add button below.
            ImageButton btn = new ImageButton();
            ImageButton btnAdd = new ImageButton();
            IBaseViewList gvs = null;
            Label ulbl_Err = null;
            GridView gv = null;
            HiddenField catIds;
            if (sender == this.ubtn_Delete)
            {
                gv = this.GetGrvList();
                catIds = (HiddenField)ugrv_list.FindControl("hiddenCatIDs");
                IList l = (IList)this.Page.Session["listrows1"];
                gvs = this.GetBasePage();
                ulbl_Err = ulbl_Error;
                btnAdd = ubtn_Add;
            }
            else if (sender == ubtn_Delete2)
            {
                gv = this.GetGrvList2();
                catIds = (HiddenField)ugrv_list2.FindControl("hiddenCatIDs");
                IList l = (IList)this.Page.Session["listrows2"];
                gvs = this.GetBasePage2();
                ulbl_Err = ulbl_Error2;
                btnAdd = ubtn_Add2;
            }
            else if (sender == ubtn_Delete3)
            {
                gv = this.GetGrvList3();
                catIds = (HiddenField)ugrv_list3.FindControl("hiddenCatIDs");
                IList l = (IList)this.Page.Session["listrows3"];
                gvs = this.GetBasePage3();
                ulbl_Err = ulbl_Error3;
                btnAdd = ubtn_Add3;
            }
            // Check state is read from the posted form by UniqueID: a browser posts "on" for a
            // checked box without a value attribute and nothing for an unchecked one. ix holds the
            // row index when checked and -1 otherwise. Example: three rows with only row 1 checked
            // give {-1, 1, -1}.
            int[] ix = new int[gv.Rows.Count];
            for (int i = gv.Rows.Count - 1; i >= 0; i--)
            {
                CheckBox delete = (CheckBox)gv.Rows[i].FindControl("uchk_delete");
                string x = Request[delete.UniqueID];

                delete.Checked = x == "on";
                ix[i] = delete.Checked ? i : -1;
            }
            // Rows are handed over from the highest index down, so if a deletion removes an item
            // from an indexed list, the lower indices still waiting keep their position. Only the
            // last deletion's result stays in err.
            for (int i = ix.Length - 1; i >= 0; i--)
            {
                if (ix[i] != -1)
                {
                    btn.CommandArgument = ix[i].ToString();
                    err = gvs.ubtn_Delete_Click(btn, e);
                }
            }
            if (sender == ubtn_Delete)
            {
                ubtn_Find_Click(ubtn_Find, null);
            }
            else if (sender == ubtn_Delete2)
            {
                ubtn_Find_Click(ubtn_Find2, null);
                // gv is the level-two grid just rebound. With no rows left, the top list is
                // refreshed too.
                if (gv.Rows.Count == 0)
                    ubtn_Find_Click(ubtn_Find, null);

            }
            else if (sender == ubtn_Delete3)
            {
                ubtn_Find_Click(ubtn_Find3, null);
                if (gv.Rows.Count == 0)
                    ubtn_Find_Click(ubtn_Find2, null);
            }
            // After the deletions, the level's add button visibility is recomputed from AllowAdd
            // and IsModePageAdd.
            btnAdd.Visible = ((IDataControlUI)((BaseViewList)gvs).dc).AllowAdd() && gvs.GetViewListProperties().IsModePageAdd;
            UtilityUI.ShowError(err, ulbl_Err);
        }
    }

    /// <summary>
    /// Prepares report parameters on the top-level object, reads its UrlRpt property by reflection
    /// and opens the URL in a modal dialog. The property must exist on the object's runtime type.
    /// "&amp;form=1" is joined with an ampersand, so the URL is expected to carry a query string
    /// already.
    /// </summary>
    protected void ubtn_Print_Click(object sender, ImageClickEventArgs e)
    {
        IDataControl dc = GetDataControl();
        ((IDataControlUI)dc).SetParamReport();

        Type tp = dc.GetType();
        PropertyInfo pi = tp.GetProperty("UrlRpt");
        string urlRpt = (string)pi.GetValue(dc, null);
        urlRpt = "javascript:window.showModalDialog('" + urlRpt + "&form=1','Cetak','status:no;scroll:yes;"
                    + "help:yes;dialogwidth:800px;dialogHeight:600px;dialogHide:true;resizable:0')";
        Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupReport", urlRpt, true);
    }

    /// <summary>
    /// Runs the lookup search for the sender's level after storing that level's lookup parameter.
    /// The cast requires that level's helper to implement IBaseViewListLookup. ubtn_Add_Click also
    /// calls this with a null event argument.
    /// </summary>
    public void ubtn_find_lookup_Click(Object sender, ImageClickEventArgs e)
    {
        Exception err = null;
        if (sender == this.ubtn_find_lookup)
        {
            // Set Parameter untuk Lookup
            SetParameterFilterLookup(1);

            err = ((IBaseViewListLookup)this.GetBasePage()).ubtn_FindLookup_Click(sender, e);
            UtilityUI.ShowError(err, ulbl_ErrorForm);
        }
        else if (sender == this.ubtn_find_lookup2)
        {
            // Set Parameter untuk Lookup
            SetParameterFilterLookup(2);

            err = ((IBaseViewListLookup)this.GetBasePage2()).ubtn_FindLookup_Click(sender, e);
            UtilityUI.ShowError(err, ulbl_ErrorForm2);
        }
        else if (sender == this.ubtn_find_lookup3)
        {
            // Set Parameter untuk Lookup
            SetParameterFilterLookup(3);

            err = ((IBaseViewListLookup)this.GetBasePage3()).ubtn_FindLookup_Click(sender, e);
            UtilityUI.ShowError(err, ulbl_ErrorForm3);
        }
    }

    /// <summary>
    /// Check-box events from the lookup grids carry no level, so SESSION_POSITION, written by
    /// ubtn_Add_Click, decides which helper handles them. Errors from every level go to the top
    /// form label.
    /// </summary>
    public void uchk_Pilih_CheckedChanged(Object sender, EventArgs e)
    {
        Exception err = null;
        if (Session[ConstantApp.SESSION_POSITION].Equals(ConstantApp.POSITION_LIST))
        {
            err = ((IBaseViewListLookup)this.GetBasePage()).uchk_Pilih_CheckedChanged(sender, e);
        }
        else if (Session[ConstantApp.SESSION_POSITION].Equals(ConstantApp.POSITION_DETIL))
        {
            err = ((IBaseViewListLookup)this.GetBasePage2()).uchk_Pilih_CheckedChanged(sender, e);
        }
        else if (Session[ConstantApp.SESSION_POSITION].Equals(ConstantApp.POSITION_DETIL_DETIL))
        {
            err = ((IBaseViewListLookup)this.GetBasePage3()).uchk_Pilih_CheckedChanged(sender, e);
        }
        UtilityUI.ShowError(err, ulbl_ErrorForm);
    }

    /// <summary>
    /// The same dispatch by SESSION_POSITION for the header check box of the lookup grid.
    /// </summary>
    public void uchk_HPilih_CheckedChanged(Object sender, EventArgs e)
    {
        Exception err = null;
        if (Session[ConstantApp.SESSION_POSITION].Equals(ConstantApp.POSITION_LIST))
        {
            err = ((IBaseViewListLookup)this.GetBasePage()).uchk_HPilih_CheckedChanged(sender, e);
        }
        else if (Session[ConstantApp.SESSION_POSITION].Equals(ConstantApp.POSITION_DETIL))
        {
            err = ((IBaseViewListLookup)this.GetBasePage2()).uchk_HPilih_CheckedChanged(sender, e);
        }
        else if (Session[ConstantApp.SESSION_POSITION].Equals(ConstantApp.POSITION_DETIL_DETIL))
        {
            err = ((IBaseViewListLookup)this.GetBasePage3()).uchk_HPilih_CheckedChanged(sender, e);
        }
        UtilityUI.ShowError(err, ulbl_ErrorForm);
    }

    /// <summary>
    /// Lookup grid paging, dispatched the same way; each level's error goes to its own form label.
    /// </summary>
    public void ugrv_form_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        if (Session[ConstantApp.SESSION_POSITION].Equals(ConstantApp.POSITION_LIST))
        {
            Exception err = ((IBaseViewListLookup)this.GetBasePage()).ugrv_form_PageIndexChanging(sender, e);
            UtilityUI.ShowError(err, ulbl_ErrorForm);
        }
        else if (Session[ConstantApp.SESSION_POSITION].Equals(ConstantApp.POSITION_DETIL))
        {
            Exception err = ((IBaseViewListLookup)this.GetBasePage2()).ugrv_form_PageIndexChanging(sender, e);
            UtilityUI.ShowError(err, ulbl_ErrorForm2);
        }
        else if (Session[ConstantApp.SESSION_POSITION].Equals(ConstantApp.POSITION_DETIL_DETIL))
        {
            Exception err = ((IBaseViewListLookup)this.GetBasePage3()).ugrv_form_PageIndexChanging(sender, e);
            UtilityUI.ShowError(err, ulbl_ErrorForm3);
        }
    }

    /// <summary>
    /// Row creation in the form grid, dispatched by SESSION_POSITION; every level reports on the
    /// top list label.
    /// </summary>
    public void ugrv_form_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (Session[ConstantApp.SESSION_POSITION].Equals(ConstantApp.POSITION_LIST))
        {
            Exception err = GetBasePage().ugrv_form_RowCreated(sender, e);
            UtilityUI.ShowError(err, ulbl_Error);
        }
        else if (Session[ConstantApp.SESSION_POSITION].Equals(ConstantApp.POSITION_DETIL))
        {
            Exception err = this.GetBasePage2().ugrv_form_RowCreated(sender, e);
            UtilityUI.ShowError(err, ulbl_Error);
        }
        else if (Session[ConstantApp.SESSION_POSITION].Equals(ConstantApp.POSITION_DETIL_DETIL))
        {
            Exception err = this.GetBasePage3().ugrv_form_RowCreated(sender, e);
            UtilityUI.ShowError(err, ulbl_Error);
        }
    }

    /// <summary>
    /// Handles the top-level tabs. The sender picks status 1 to 4, and that tab's stored object
    /// replaces the active top-level object and lookup object. SetDataSourceListDetil then remaps
    /// the lower levels, and every grid gets fresh columns and keys before a forced search. With a
    /// null sender, only the buttons are re-enabled and level three may be reset.
    /// </summary>
    protected void LinkStatus(object sender, EventArgs e)
    {
        // When level three exists and is shown, it is first reset to its first tab through
        // LinkStatusDetilDetil.
        if ((GetDataControl3() != null) && this.upnl_list_detil3.Visible)
        {
            this.LinkStatusDetilDetil(ubtn_Neraca3, null);
        }
        int status = -1;
        LinkButton[] linkarr = new LinkButton[] { ubtn_Neraca, ubtn_Pendapatan, ubtn_Belanja, ubtn_Pembiayaan };
        foreach (LinkButton lbtn in linkarr)
            lbtn.Enabled = true;
        LinkButton linkobj = (LinkButton)sender;


        if (linkobj != null)
        {
            if (linkobj != null)
            {
                switch (linkobj.ID)
                {
                    case "ubtn_Neraca":
                        status = 1;
                        // The current object gets the link status. The tab's own object (LIST1
                        // here) takes its filter key, link status, default key and page key, then
                        // the filter key again so the parent's values are written last. It then
                        // becomes the active top-level object, and the matching lookup object is
                        // swapped in.
                        IDataControlUI dcui = (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST];
                        dcui.SetLinkKey(HttpContext.Current, status);
                        IDataControlUI DetilS = (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST1];
                        DetilS.SetFilterKey((BaseBO)dcui);
                        DetilS.SetLinkKey(HttpContext.Current, status);
                        DetilS.SetDefaultKey();
                        DetilS.SetPageKey(HttpContext.Current);
                        DetilS.SetFilterKey((BaseBO)dcui);
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST] = DetilS;
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_LOOKUP] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_LOOKUP1];
                        this.ubtn_Neraca.Enabled = false;
                        break;
                    case "ubtn_Pendapatan":
                        status = 2;
                        dcui = (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST];
                        dcui.SetLinkKey(HttpContext.Current, status);
                        IDataControlUI DetilB = (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST2];
                        DetilB.SetFilterKey((BaseBO)dcui);
                        DetilB.SetLinkKey(HttpContext.Current, status);
                        DetilB.SetDefaultKey();
                        DetilB.SetPageKey(HttpContext.Current);
                        DetilB.SetFilterKey((BaseBO)dcui);
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST] = DetilB;
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_LOOKUP] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_LOOKUP2];
                        this.ubtn_Pendapatan.Enabled = false;
                        break;
                    case "ubtn_Belanja":
                        status = 3;
                        dcui = (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST];
                        dcui.SetLinkKey(HttpContext.Current, status);
                        IDataControlUI DetilK = (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST3];
                        DetilK.SetFilterKey((BaseBO)dcui);
                        DetilK.SetLinkKey(HttpContext.Current, status);
                        DetilK.SetDefaultKey();
                        DetilK.SetPageKey(HttpContext.Current);
                        DetilK.SetFilterKey((BaseBO)dcui);
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST] = DetilK;
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_LOOKUP] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_LOOKUP3];
                        this.ubtn_Belanja.Enabled = false;
                        break;
                    case "ubtn_Pembiayaan":
                        status = 4;
                        dcui = (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST];
                        dcui.SetLinkKey(HttpContext.Current, status);
                        IDataControlUI DetilBk = (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST4];
                        DetilBk.SetFilterKey((BaseBO)dcui);
                        DetilBk.SetLinkKey(HttpContext.Current, status);
                        DetilBk.SetDefaultKey();
                        DetilBk.SetPageKey(HttpContext.Current);
                        DetilBk.SetFilterKey((BaseBO)dcui);
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST] = DetilBk;
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_LOOKUP] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_LOOKUP4];
                        this.ubtn_Pembiayaan.Enabled = false;
                        break;
                }
            }
            // The helper is built after the swap, so it wraps the replacement object.
            BaseViewList gvs = (BaseViewList)(this.GetBasePage());
            IDataControlUI gdc = (IDataControlUI)gvs.dc;

            Session["LookupPar"] = gdc; //dcu;permanen
            // SESSION_LINK records the chosen tab as a string, which SetDataSourceListDetil
            // parses.
            Session[ConstantApp.SESSION_LINK] = status.ToString();
            // Must run before GetBasePage2 and GetBasePage3 below, because it places this tab's
            // detail objects in the slots they read.
            SetDataSourceListDetil();
            BaseViewList gvs2 = (BaseViewList)GetBasePage2();
            IDataControlUI gdc2 = null;
            if (gvs2 != null)
                gdc2 = (IDataControlUI)gvs2.dc;

            BaseViewList gvs3 = (BaseViewList)GetBasePage3();
            IDataControlUI gdc3 = null;
            if (gvs3 != null)
                gdc3 = (IDataControlUI)gvs3.dc;
            if (gdc != null)
            {
                // The shared filter form is reloaded for the new object, and the top grid gets the
                // new columns and key names.
                GetBasePage().LoadFilter(this.ugrv_filter.GetForm(), upnl_form_filter, 1);

                UtilityUI.AddFields(this.GetGrvList(), gdc.GetColumns(), gvs.GetViewListProperties().ModeGrid);
                this.GetGrvList().DataKeyNames = ((IDataControl)gdc).GetFields();
            }
            if (gdc2 != null)
            {
                UtilityUI.AddFields(this.GetGrvList2(), gdc2.GetColumns(), gvs2.GetViewListProperties().ModeGrid);
                this.GetGrvList2().DataKeyNames = ((IDataControl)gdc2).GetFields();
            }
            if (gdc3 != null)
            {
                UtilityUI.AddFields(this.GetGrvList3(), gdc3.GetColumns(), gvs3.GetViewListProperties().ModeGrid);
                this.GetGrvList3().DataKeyNames = ((IDataControl)gdc3).GetFields();
            }
            // Mode, page title, filter title and list title come from the new object. A forced
            // search with selected on then rebinds the top list.
            gvs.SetModePage();
            this.Title = gvs.GetViewListProperties().TitlePage; // Override dengan Setting Halaman
            this.ulbl_title_filter.Text = gvs.GetViewListProperties().TitleFilter;
            this.ulbl_title_list.Text = gvs.GetViewListProperties().TitleList;
            this.ubtn_Find_Click(this.ubtn_Find, null, true, true);
        }
    }

    /// <summary>
    /// Maps the chosen tabs to the Session slots of the lower levels. SESSION_LINK2 (1 to 4) picks
    /// the detail object and its lookup, plus four detail-of-detail candidates from the slots with
    /// that number and the suffixes a to d. SESSION_LINK3 then picks one candidate as the active
    /// detail-of-detail object. Does nothing when level two does not exist.
    /// </summary>
    private void SetDataSourceListDetil()
    {
        IBaseViewList page = GetBasePage2();
        if (page == null)
        {
            return;
        }
        int jumlahTab = page.GetViewListProperties().TitleLinks.Length;
        // With a single level-two title, the detail tab is derived: var=2 pins it to 1, and any
        // other var follows the top tab. In all three branches level three restarts at 1. Example:
        // top tab 3 and no var give SESSION_LINK2 "3".
        if (jumlahTab == 1) //Default, jika SubForm tidak di-set.
        {
            string sstatus2 = Request["var"];
            if (sstatus2 == "1")
            {
                Session[ConstantApp.SESSION_LINK2] = Session[ConstantApp.SESSION_LINK];
                Session[ConstantApp.SESSION_LINK3] = "1";
            }
            else if (sstatus2 == "2")
            {
                Session[ConstantApp.SESSION_LINK2] = "1";
                Session[ConstantApp.SESSION_LINK3] = "1";
            }
            else
            {
                Session[ConstantApp.SESSION_LINK2] = Session[ConstantApp.SESSION_LINK];
                Session[ConstantApp.SESSION_LINK3] = "1";
            }
        }
        // SESSION_LINK2 must hold a numeric string here. A number outside 1 to 4 leaves every slot
        // as it was.
        int status2 = Int32.Parse((String)Session[ConstantApp.SESSION_LINK2]);

        switch (status2)
        {
            case 1:
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL1];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP1];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1a];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1a];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1b];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1b];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1c];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1c];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1d];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1d];
                break;
            case 2:
                // Example for tab 2: DETIL2 and DETIL_LOOKUP2 become active, and the slots
                // DETIL_DETIL1 to DETIL_DETIL4 take DETIL_DETIL2a to DETIL_DETIL2d with their
                // lookups.
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL2];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP2];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2a];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2a];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2b];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2b];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2c];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2c];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2d];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2d];
                break;
            case 3:
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL3];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP3];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3a];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3a];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3b];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3b];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3c];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3c];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3d];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3d];
                break;
            case 4:
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL4];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP4];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4a];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4a];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4b];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4b];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4c];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4c];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4d];
                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4d];
                break;
        }
        // Level-three selection: any number other than 1 to 4 falls back to slot 1. A value that
        // fails to parse is swallowed by the empty catch, leaving the active slots unchanged.
        try
        {
            switch (Int32.Parse((String)Session[ConstantApp.SESSION_LINK3]))
            {
                case 1:
                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] =
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1];
                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] =
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1];
                    break;
                case 2:
                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] =
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2];
                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] =
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2];
                    break;
                case 3:
                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] =
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3];
                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] =
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3];
                    break;
                case 4:
                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] =
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4];
                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] =
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4];
                    break;
                default:
                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] =
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1];
                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] =
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1];
                    break;
            }
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Applies a helper's titles to the tab panels and buttons of level pos, which must be 1, 2 or
    /// 3, or the arrays stay null. One title shows no tabs; two to four titles show that many tabs
    /// with their texts.
    /// </summary>
    public void SetTitleLinks(IBaseViewList basepage, int pos)
    {
        string[] titles = basepage.GetViewListProperties().TitleLinks;
        Panel[] panarr = null;
        LinkButton[] btnarr = null;
        if (pos == 1)
        {
            panarr = new Panel[] { this.Tab1, this.Tab2, this.Tab3, this.Tab4 };
            btnarr = new LinkButton[] { this.ubtn_Neraca, this.ubtn_Pendapatan, this.ubtn_Belanja, this.ubtn_Pembiayaan };
        }
        else if (pos == 2)
        {
            panarr = new Panel[] { this.TabDetil1, this.TabDetil2, this.TabDetil3, this.TabDetil4 };
            btnarr = new LinkButton[] { this.ubtn_Neraca2, this.ubtn_Pendapatan2, this.ubtn_Belanja2, this.ubtn_Pembiayaan2 };
        }
        else if (pos == 3)
        {
            panarr = new Panel[] { this.TabDetilDetil1, this.TabDetilDetil2, this.TabDetilDetil3, this.TabDetilDetil4 };
            btnarr = new LinkButton[] { this.ubtn_Neraca3, this.ubtn_Pendapatan3, this.ubtn_Belanja3, this.ubtn_Pembiayaan3 };
        }
        foreach (Panel panelobj in panarr)
            panelobj.Visible = false;
        {
            int len = titles.Length <= 1 ? 0 : titles.Length;
            for (int i = 0; i < len; i++)
            {
                panarr[i].Visible = true;
                btnarr[i].Text = titles[i];
            }
        }
    }

    protected void ShowControls2(object sender)
    {

        LinkButton lbtn = (LinkButton)sender;
    }

    /// <summary>
    /// Handles the level-two tabs and is also called by the top grid control through its delegate.
    /// A null sender reuses SESSION_LINK2, defaulting to 1 when it is absent; otherwise the button
    /// ID gives status 1 to 4. The chosen slot becomes the active detail object, which takes the
    /// link status and the top object's filter key. Panels, titles, columns and both lower grids
    /// are then rebuilt and searched.
    /// </summary>
    protected void LinkStatusDetil(object sender, EventArgs e)
    {
        LinkButton[] linkarr = new LinkButton[] { ubtn_Neraca2, ubtn_Pendapatan2, ubtn_Belanja2, ubtn_Pembiayaan2 };
        Panel[] panarr = new Panel[] { TabDetil1, TabDetil2, TabDetil3, TabDetil4 };
        foreach (LinkButton linkobj in linkarr)
            linkobj.Enabled = true;
        LinkButton lbtn = (LinkButton)sender;
        IDataControl dc;
        {
            int status = -1;
            if (lbtn == null)
            {
                if (Session[ConstantApp.SESSION_LINK2] == null)
                {
                    Session[ConstantApp.SESSION_LINK2] = 1;
                    status = 1;
                }
                else
                {
                    status = int.Parse(Session[ConstantApp.SESSION_LINK2].ToString());
                }
            }
            else
            {
                switch (lbtn.ID)
                {
                    case "ubtn_Neraca2":
                        status = 1;
                        break;
                    case "ubtn_Pendapatan2":
                        status = 2;
                        break;
                    case "ubtn_Belanja2":
                        status = 3;
                        break;
                    case "ubtn_Pembiayaan2":
                        status = 4;
                        break;
                }
            }

            {
                dc = (IDataControl)Session[ConstantApp.SESSION_OBJECT_FOR_LIST];
                // A status of -1, left when the sender's ID is not one of the four buttons, skips
                // the swap and keeps the current detail object active.
                switch (status)
                {
                    case 1:
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL1];
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP1];
                        this.ubtn_Neraca2.Enabled = false;
                        break;
                    case 2:
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL2];
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP2];
                        this.ubtn_Pendapatan2.Enabled = false;
                        break;
                    case 3:
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL3];
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP3];
                        this.ubtn_Belanja2.Enabled = false;
                        break;
                    case 4:
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL4];
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP4];
                        this.ubtn_Pembiayaan2.Enabled = false;
                        break;
                }
            }
            IDataControlUI DetilT = (IDataControlUI)GetDataControl2();

            // The detail tab is stored as a string, and the top-level link value is set to the
            // same value.
            Session[ConstantApp.SESSION_LINK2] = status.ToString();
            {
                Session[ConstantApp.SESSION_LINK] = Session[ConstantApp.SESSION_LINK2];
            }
            DetilT.SetLinkKey(HttpContext.Current, status);
            {
                // dc is the top-level object read before the swap, so its filter key values go
                // into the detail object.
                DetilT.SetFilterKey((BaseBO)dc);
            }
            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] = DetilT;
            {
                int entryStyle = this.GetBasePage2().GetViewListProperties().EntryStyle;
                this.upnl_Entry2.Visible = false;
                this.upnl_Lookup2.Visible = false;
                this.upnl_Tree2.Visible = false;

                // Entry, lookup or tree is chosen by style, and the next line shows the lookup
                // panel whenever neither entry nor tree was chosen. Example: style 3 picks lookup
                // by the bit test, style 5 picks the tree, and style 0 ends on lookup through the
                // fallback.
                if (entryStyle == 1)
                {
                    this.upnl_Entry2.Visible = true;
                }
                else if ((entryStyle & 2) == 2)
                {
                    this.upnl_Lookup2.Visible = true;
                }
                else if ((entryStyle & 4) == 4)
                {
                    this.upnl_Tree2.Visible = true;
                }
                upnl_Lookup2.Visible = !upnl_Entry2.Visible && !upnl_Tree2.Visible;
                this.PnlFindLookup2.Visible = upnl_Lookup2.Visible || upnl_Tree2.Visible;

                string[] titles = this.GetBasePage2().GetViewListProperties().TitleLinks;
                // Every title sets a button text, so TitleLinks must not have more entries than
                // the four buttons.
                for (int i = 0; i < titles.Length; i++)
                {
                    linkarr[i].Text = titles[i];
                }
                foreach (Panel panelobj in panarr)
                    panelobj.Visible = false;
                {
                    int len = titles.Length <= 1 ? 0 : titles.Length;
                    for (int i = 0; i < len; i++)
                    {
                        panarr[i].Visible = true;
                    }
                }
                UtilityUI.AddSelectionItems(this.uddl_field2, BaseDataControlUI.GetSelectionItems(GetBasePage2().GetViewListProperties().FindFields));
                if (GetDataControl2() != null)
                {
                    UtilityUI.AddFields(this.GetGrvList2(), ((IDataControlUI)GetDataControl2()).GetColumns(), GetBasePage2().GetViewListProperties().ModeGrid);
                    this.GetGrvList2().DataKeyNames = GetDataControl2().GetFields();
                }
                // Level three's columns and keys are rebuilt too, since the detail-of-detail slots
                // may have changed with the detail tab.
                if (GetDataControl3() != null)
                {
                    UtilityUI.AddFields(this.GetGrvList3(), ((IDataControlUI)GetDataControl3()).GetColumns(), GetBasePage3().GetViewListProperties().ModeGrid);
                    this.GetGrvList3().DataKeyNames = GetDataControl3().GetFields();
                }

                this.GetBasePage2().SetModePage();
                // Level two is searched with force, then the top list is rebound with selected
                // true and force false.
                this.ubtn_Find_Click(this.ubtn_Find2, null, true, true);
                this.GetBasePage().BindList(true, false);
            }
        }
    }

    /// <summary>
    /// Filters the detail list by a tree node. The node's text goes to the label, the top filter
    /// title is posted as a page message, and the node value is written into the detail object
    /// under the first TreeKeys field. Columns, keys and a forced rebind of level two follow.
    /// TreeKeys must have at least one entry.
    /// </summary>
    protected void utree_filter_SelectedNodeChanged(object sender, EventArgs e)
    {
        this.ulbl_treefilter2.Text = this.utree_filter2.SelectedNode.Text;
        UtilityUI.AddMessage(Page, this.ulbl_title_filter.Text);
        String Value = this.utree_filter2.SelectedValue;
        String[] arrKey = ((BaseViewList)this.GetBasePage2()).GetViewListProperties().TreeKeys;
        IDataControl dcr = GetDataControl2();
        dcr.SetValue(arrKey[0], Value);
        UtilityUI.AddFields(this.GetGrvList2(), ((IDataControlUI)((BaseViewList)this.GetBasePage2()).dc).GetColumns(), ((BaseViewList)this.GetBasePage2()).GetViewListProperties().ModeGrid);
        this.GetGrvList2().DataKeyNames = GetDataControl2().GetFields();
        this.GetBasePage2().BindList(false, true);
        this.GetBasePage2().SetModePage();
    }

    protected void ShowControls3(object sender)
    {

    }

    /// <summary>
    /// Level-three counterpart of LinkStatusDetil. A null sender reuses SESSION_LINK3, or 1 when it
    /// is absent. The chosen slot becomes the active detail-of-detail object and takes its filter
    /// key from the active detail object. SESSION_LINK2 and SESSION_LINK are not changed.
    /// </summary>
    protected void LinkStatusDetilDetil(object sender, EventArgs e)
    {
        LinkButton[] linkarr = new LinkButton[] { ubtn_Neraca3, ubtn_Pendapatan3, ubtn_Belanja3, ubtn_Pembiayaan3 };
        Panel[] panarr = new Panel[] { TabDetilDetil1, TabDetilDetil2, TabDetilDetil3, TabDetilDetil4 };
        foreach (LinkButton linkobj in linkarr)
            linkobj.Enabled = true;

        LinkButton lbtn = (LinkButton)sender;
        IDataControl dc;
        {
            int status = -1;
            if (lbtn == null)
            {
                if (Session[ConstantApp.SESSION_LINK3] == null)
                {
                    status = 1;
                }
                else
                {
                    status = int.Parse(Session[ConstantApp.SESSION_LINK3].ToString());
                }
            }
            else
            {
                switch (lbtn.ID)
                {
                    case "ubtn_Neraca3":
                        status = 1;
                        break;
                    case "ubtn_Pendapatan3":
                        status = 2;
                        break;
                    case "ubtn_Belanja3":
                        status = 3;
                        break;
                    case "ubtn_Pembiayaan3":
                        status = 4;
                        break;
                }
            }
            {
                dc = (IDataControl)Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL];
                switch (status)
                {
                    case 1:
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1];
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1];
                        this.ubtn_Neraca3.Enabled = false;
                        break;
                    case 2:
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2];
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2];
                        this.ubtn_Pendapatan3.Enabled = false;
                        break;
                    case 3:
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3];
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3];
                        this.ubtn_Belanja3.Enabled = false;
                        break;
                    case 4:
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4];
                        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] =
                            Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4];
                        this.ubtn_Pembiayaan3.Enabled = false;
                        break;
                }
            }
            IDataControlUI DetilT = (IDataControlUI)GetDataControl3();
            DetilT.SetFilterKey((BaseBO)dc);
            DetilT.SetLinkKey(HttpContext.Current, status);
            Session[ConstantApp.SESSION_LINK3] = status.ToString();
            {
                int entryStyle = this.GetBasePage3().GetViewListProperties().EntryStyle;
                this.upnl_Entry3.Visible = false;
                this.upnl_Lookup3.Visible = false;
                this.upnl_Tree3.Visible = false;

                if (entryStyle == 1)
                {
                    this.upnl_Entry3.Visible = true;
                }
                else if (entryStyle == 2)
                {
                    this.upnl_Lookup3.Visible = true;
                }
                else if (entryStyle == 4)
                {
                    this.upnl_Tree3.Visible = true;
                }
                // The lookup panel ends up shown whenever the entry panel is not. So style 4 shows
                // the tree and lookup panels together, and style 5, matching none of the exact
                // tests, shows only lookup.
                this.upnl_Lookup3.Visible = !this.upnl_Entry3.Visible;
                this.PnlFindLookup3.Visible = this.upnl_Lookup3.Visible || this.upnl_Tree3.Visible;

                string[] titles = this.GetBasePage3().GetViewListProperties().TitleLinks;
                for (int i = 0; i < titles.Length; i++)
                {
                    linkarr[i].Text = titles[i];
                }
                foreach (Panel panelobj in panarr)
                    panelobj.Visible = false;
                int len = titles.Length <= 1 ? 0 : titles.Length;
                for (int i = 0; i < len; i++)
                    panarr[i].Visible = true;

                UtilityUI.AddSelectionItems(this.uddl_field3, BaseDataControlUI.GetSelectionItems(GetBasePage3().GetViewListProperties().FindFields));
                if (GetDataControl3() != null)
                {
                    UtilityUI.AddFields(this.GetGrvList3(), ((IDataControlUI)GetDataControl3()).GetColumns(), GetBasePage3().GetViewListProperties().ModeGrid);
                    this.GetGrvList3().DataKeyNames = GetDataControl3().GetFields();
                }

                this.GetBasePage3().SetModePage();
                // After level three is searched, level two's add button is recomputed, and level
                // two and then the top level are rebound with selected on.
                this.ubtn_Find_Click(this.ubtn_Find3, null, true, true);
                IBaseViewList gvs2 = GetBasePage2();
                this.ubtn_Add2.Visible = ((IDataControlUI)((BaseViewList)gvs2).dc).AllowAdd() && gvs2.GetViewListProperties().IsModePageAdd;
                gvs2.BindList(true, false);
                this.GetBasePage().BindList(true, false);
            }
        }
    }

    /// <summary>
    /// Walks the control tree depth first and sets ToolTip on every control that has such a
    /// property, using Hints.GetHint with the top-level object. When level two exists, the
    /// level-two grid, the level-two tab buttons and any control whose ID ends in '2' get the
    /// detail object's hint instead. Example: ubtn_Add2 ends in '2', so it gets the level-two hint.
    /// </summary>
    public void AddTooltip(Control ctrl, string ID, string menuid)
    {
        ControlCollection col = ctrl.Controls;
        PropertyInfo pi = ctrl.GetType().GetProperty("ToolTip");
        if (pi != null)
        {
            String hint = Hints.GetHint(this.GetDataControl(), ctrl.ID, menuid);
            if (GetDataControl2() != null)
            {
                if (ctrl == GetGrvList2() || (ctrl.ID != null && ctrl.ID[ctrl.ID.Length - 1] == '2') || ctrl == ubtn_Neraca2 || ctrl == ubtn_Pendapatan2 || ctrl == ubtn_Belanja2 || ctrl == ubtn_Pembiayaan2)
                {
                    hint = Hints.GetHint(this.GetDataControl2(), ctrl.ID, menuid);
                }
            }
            pi.SetValue(ctrl, hint, null);
        }
        for (int x = 0; x < col.Count; x++)
            AddTooltip(col[x], ID, menuid);
    }

    /// <summary>
    /// Adds one JavaScript variable entry, built from its position in Request.Params, for each
    /// request parameter whose key starts with RET. It then emits the return script built from
    /// those entries.
    /// </summary>
    protected void ubtn_Reset_Click(object sender, EventArgs e)
    {
        ArrayList retVar = new ArrayList();
        for (int x = 0; x < Request.Params.Count; x++)
        {
            if (Request.Params.GetKey(x).StartsWith("RET"))
                retVar.Add(UtilityUI.GenerateVariableJS("", x));
        }
        CoreNET.Common.UI.UtilityUI.GenerateReturnJavaScript(HttpContext.Current, retVar);
    }

    /// <summary>
    /// A node click toggles expansion for nodes with children. The selection is then cleared, so a
    /// later click on the same node raises SelectedNodeChanged again.
    /// </summary>
    protected void SelectedNodeChanged(object sender, EventArgs e)
    {
        if (((TreeView)sender).SelectedNode.ChildNodes.Count > 0)
        {
            if (((TreeView)sender).SelectedNode.Expanded.Value)
            {
                ((TreeView)sender).SelectedNode.Collapse();
            }
            else
            {
                ((TreeView)sender).SelectedNode.Expand();
            }
        }
        ((TreeView)sender).SelectedNode.Selected = false;
    }

    /// <summary>
    /// Cascades a parent's new check state to all its descendants; a node without children is left
    /// as clicked.
    /// </summary>
    protected void TreeNodeCheckChanged(object sender, TreeNodeEventArgs e)
    {
        if (e.Node.ChildNodes.Count > 0)
        {

            if (e.Node.Checked)
            {
                ChangeChecked(e.Node, true);
            }
            else
            {
                ChangeChecked(e.Node, false);
            }
        }
    }

    /// <summary>
    /// Recursive and depth first: every child subtree is set before the node itself.
    /// </summary>
    private void ChangeChecked(TreeNode node, bool check)
    {
        if (node.ChildNodes.Count > 0)
        {
            for (int x = 0; x < node.ChildNodes.Count; x++)
            {
                ChangeChecked(node.ChildNodes[x], check);
            }
        }
        node.Checked = check;
    }
    #endregion

    #region Default For User

    /// <summary>
    /// Superuser check from the user box. It loads the user by the typed id, compares the encoded
    /// typed password with the stored one, then requires a fixed group id. The outcome b is written
    /// to every item of listrows1 and to the active top-level object, and it decides whether export
    /// is offered. The popup is hidden on every path.
    /// </summary>
    protected void ubtn_koneksi_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            AppuserControl info = (AppuserControl)Session["DataUser"];
            bool b = false;
            info.Userid = utxt_Userid.Text;
            info.Load("PK");      // Cari sesuai Nomor Identitas
            if (info == null || info.Pwd == null)
            {
                throw new Exception("Tidak ada user ID " + utxt_Userid.Text);
            }
            string s = UtilityUI.Encode(utxt_Pwd.Text);
            // Passwords are compared in encoded form, and only the stored value is trimmed.
            b = s == info.Pwd.Trim();
            if (b)
            {
                // A correct password with any other group throws. The catch below then reports
                // that message and the superuser flags are left untouched.
                b = info.Groupid.Trim() == "93_";
                if (!b) throw new Exception("User ID bukan superuser atau kelompok pengguna Set Up");
            }

            // listrows1 must hold BaseDataControlUI items, and every one gets the same flag.
            IList l = ((IList)Session["listrows1"]);
            foreach (BaseDataControlUI item in l)
            {
                item.AllowSuperUser = b;
            }
            IDataControl dc = GetDataControl();
            try
            {
                // The flag is set by reflection, and any failure, such as a runtime type without
                // AllowSuperUser, is ignored.
                dc.GetType().GetProperty("AllowSuperUser").SetValue(dc, b, null);
            }
            catch (Exception) { }
            this.ubtn_Export.Visible = this.GetBasePage().GetViewListProperties().CanExport || ((BaseDataControlUI)this.GetDataControl()).AllowSuperUser;
            // A wrong password reaches this point with b false and gets the plain failure text.
            if (!b)
                this.ulbl_Error.Text = "Otentikasi gagal! ";
        }
        catch (Exception e1)
        {
            // Any exception, including an unknown user id or the wrong group, shows its message in
            // red on the top label.
            this.ulbl_Error.Text = "Otentikasi gagal karena " + e1.Message;
            this.ulbl_Error.ForeColor = Color.Red;
        }
        this.MPPUser.Hide();
    }
    #endregion



}
