using System;
using System.Collections;
using System.Web;
using System.Web.UI.WebControls;
using AtlasControlToolkit;
using CoreNET.Common.Base;
using CoreNET.Common.BO;
using CoreNET.Common.UI;

/// <summary>
/// The list of one level: its data control's rows, with the links and delete boxes of ModeGrid, paging and the
/// row commands: Pilih loads the row into the data control (in lookup mode it returns the row's values to the
/// opener), Ubah shows it in the entry form, and the row's own Edit/Update/Cancel.
/// </summary>
public class Ascx_ViewList : System.Web.UI.UserControl
{
    protected GridView ugrv_list;

    public IBaseViewList BasePage { get; set; }
    public IBaseViewList BasePageParent { get; set; }
    public ModalPopupProperties Mpp { get; set; }
    public Label ulbl_Error { get; set; }
    public Label ulbl_title_form { get; set; }
    public int Position { get; set; }
    public Panel upnl_Entry { get; set; }
    public Panel upnl_Lookup { get; set; }
    public Panel upnl_Tree { get; set; }
    public Panel PnlFindLookup { get; set; }

    public GridView GetList()
    {
        return ugrv_list;
    }

    protected BaseViewList View
    {
        get { return (BaseViewList)BasePage; }
    }

    protected BaseDataControlUI Data
    {
        get { return (BaseDataControlUI)View.dc; }
    }

    public void ugrv_list_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        int index;
        if (!int.TryParse(Convert.ToString(e.CommandArgument), out index))
            return;
        if (e.CommandName == "Select")
        {
            ugrv_list.SelectedIndex = index;
            Data.Row = ugrv_list.PageIndex * ugrv_list.PageSize + index;
            Data.CopyFrom((BaseBO)((IList)Session["listrows" + Position])[Data.Row]);
            Data.Mode = DataControlMode.Search;
            if (Request["kode"] == "lookup")
                ReturnValues();
            else
                Selected();
        }
        else if (e.CommandName == "Ubah")
        {
            upnl_Entry.Visible = true;
            upnl_Lookup.Visible = upnl_Tree.Visible = PnlFindLookup.Visible = false;
            UtilityUI.ShowError(View.EditRow(index, Mpp, ulbl_title_form), ulbl_Error);
        }
    }

    /// <summary>After a row is chosen: the form mode shows it with its buttons.</summary>
    protected virtual void Selected()
    {
        View.SetModePage();
    }

    /// <summary>Gives each opener field named by a RET&lt;Property&gt; request value the chosen row's property, and closes.</summary>
    private void ReturnValues()
    {
        ArrayList values = new ArrayList();
        for (int x = 0; x < Request.Params.Count; x++)
        {
            string key = Request.Params.GetKey(x);
            if (key != null && key.StartsWith("RET"))
                values.Add(UtilityUI.GenerateVariableJS(Convert.ToString(Data.GetValue(key.Substring(3))), x));
        }
        UtilityUI.GenerateReturnJavaScript(HttpContext.Current, values);
    }

    protected void ugrv_list_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        ugrv_list.PageIndex = e.NewPageIndex;
        UtilityUI.ShowError(BasePage.BindList(false, false), ulbl_Error);
    }

    protected void ugrv_list_RowEditing(object sender, GridViewEditEventArgs e)
    {
        ugrv_list.EditIndex = e.NewEditIndex;
        BasePage.BindList(true, false);
    }

    protected void ugrv_list_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        ugrv_list.EditIndex = -1;
        BasePage.BindList(true, false);
    }

    /// <summary>Stores the values typed in the row (read from the form: the page binds the list again before this event).</summary>
    protected void ugrv_list_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        try
        {
            GridViewRow row = ugrv_list.Rows[e.RowIndex];
            BaseDataControl item = (BaseDataControl)((IList)Session["listrows" + Position])[ugrv_list.PageIndex * ugrv_list.PageSize + e.RowIndex];
            for (int i = 0; i < ugrv_list.Columns.Count; i++)
            {
                TextBox text = ugrv_list.Columns[i] is BoundField && row.Cells[i].Controls.Count > 0 ? row.Cells[i].Controls[0] as TextBox : null;
                if (text != null && Request.Form[text.UniqueID] != null)
                    item.SetValue(((BoundField)ugrv_list.Columns[i]).DataField, Request.Form[text.UniqueID].Trim());
            }
            item.Update();
            ugrv_list.EditIndex = -1;
            UtilityUI.ShowError(BasePage.BindList(true, true), ulbl_Error);
            if (BasePageParent != null && BasePage.GetViewListProperties().RefreshParent)
                BasePageParent.BindList(true, true);
        }
        catch (Exception ex)
        {
            UtilityUI.ShowError(BaseViewList.Status(ex.Message, "-1"), ulbl_Error);
        }
    }
}
