/*
 * Carries the choice of a row down to the level below. Selected first runs the base step, then
 * hands the chosen row's keys to the lower data control as its filter and resets that list's
 * selection and page. It then sets up the lower level's panels, buttons, title and tree filter and
 * drops its kept rows. Last, LinkStatusDetil or BindList shows the new rows.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using AtlasControlToolkit;
using CoreNET.Common.Base;

/// <summary>
/// A list with a level below it: choosing a row filters the level below by it, shows that level's panels,
/// buttons, title and tree filter, and lets the page link it (LinkStatusDetil), which binds it.
/// </summary>
public class Ascx_ViewList2 : Ascx_ViewList
{
    public delegate void CallLinkStatusDetil(object sender, EventArgs e);

    /// <summary>
    /// When set, it takes the place of the direct BindList of the level below at the end of
    /// Selected.
    /// </summary>
    public CallLinkStatusDetil LinkStatusDetil { get; set; }
    public object Container { get; set; }
    public IBaseViewList BasePage2 { get; set; }
    public ModalPopupProperties MppPrint { get; set; }
    public HtmlGenericControl FrmPrint { get; set; }
    public Label ulbl_title_list2 { get; set; }
    public Panel pnl_list_detil2 { get; set; }
    public Panel pnl_list_detil3 { get; set; }
    public Microsoft.Web.UI.UpdatePanel upnl_filter { get; set; }
    public ImageButton ubtnAdd2 { get; set; }
    public ImageButton ubtnPrint2 { get; set; }
    public Panel upnl_find2 { get; set; }
    public Panel upnl_find3 { get; set; }
    public Label ulbl_Error2 { get; set; }
    public GridView ugrv_list2 { get; set; }
    public Panel upnl_treefilter { get; set; }
    public TreeView utree_filter { get; set; }

    protected override void Selected()
    {
        base.Selected();
        if (BasePage2 == null)
            return;
        BaseViewList below = (BaseViewList)BasePage2;
        BaseDataControlUI dc2 = (BaseDataControlUI)below.dc;
        ViewListProperties p2 = below.GetViewListProperties();
        // Data already holds the chosen row, copied in by RowCommand before Selected runs, so the
        // lower level is filtered by that row.
        dc2.SetFilterKey(Data);
        dc2.SetDefaultKey();
        ugrv_list2.SelectedIndex = -1;
        // Page 0, since the old page index can lie past the last page of the newly filtered rows.
        ugrv_list2.PageIndex = 0;
        pnl_list_detil2.Visible = upnl_find2.Visible = true;
        ubtnAdd2.Visible = dc2.AllowAdd() && p2.IsModePageAdd;
        ubtnPrint2.Visible = dc2.UrlRpt != null;
        ulbl_title_list2.Text = p2.TitleList;
        if (pnl_list_detil3 != null)
            pnl_list_detil3.Visible = upnl_find3.Visible = false;
        upnl_treefilter.Visible = p2.TreeKeys.Length > 0;
        if (upnl_treefilter.Visible)
        {
            // Cleared first so that no nodes of the previous choice remain.
            utree_filter.Nodes.Clear();
            dc2.FillTree(utree_filter.Nodes);
        }
        // Drops the rows kept for the level below, which its Select and Update commands index by
        // page and row, so the previous parent's rows are not used there.
        Session["listrows" + (Position + 1)] = null;
        if (LinkStatusDetil != null)
            LinkStatusDetil(null, EventArgs.Empty);
        else
            CoreNET.Common.UI.UtilityUI.ShowError(below.BindList(false, true), ulbl_Error2);
    }
}
