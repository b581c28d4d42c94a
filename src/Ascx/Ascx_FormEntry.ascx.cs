using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using AtlasControlToolkit;
using CoreNET.Common.Base;

/// <summary>
/// A form of fields, a row each (see BaseViewList.DrawForm): a caption and an input for its type, text, date
/// (dd/MM/yyyy), list (items "value" or "value:text", comma-separated) or lookup (a text box and a button that opens
/// the menu of the items in lookup mode). The inputs show the data control's values.
/// </summary>
public class Ascx_FormEntry : System.Web.UI.UserControl
{
    protected GridView ugrv_form;

    public IBaseViewList BasePage { get; set; }
    public Label ulbl_Error { get; set; }
    public ModalPopupProperties Mpp { get; set; }

    public GridView GetForm()
    {
        return ugrv_form;
    }

    protected void ugrv_form_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (BasePage != null)
            CoreNET.Common.UI.UtilityUI.ShowError(BasePage.ugrv_form_RowCreated(sender, e), ulbl_Error);
    }

    protected void ugrv_form_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        DataRowView item = e.Row.DataItem as DataRowView;
        if (item == null)
            return;
        string type = (string)item["Type"];
        TextBox text = (TextBox)e.Row.FindControl("utxt_value");
        DropDownList list = (DropDownList)e.Row.FindControl("uddl_value");
        list.Visible = type == "list";
        text.Visible = !list.Visible;
        if (list.Visible)
            foreach (string option in ((string)item["Items"]).Split(','))
                list.Items.Add(new ListItem(option.Substring(option.IndexOf(':') + 1), option.Split(':')[0]));
        if (type == "date")
            text.CssClass = "date";
        if (type == "lookup")
        {
            Button lookup = (Button)e.Row.FindControl("ubtn_lookup");
            lookup.Visible = true;
            lookup.OnClientClick = "window.open('pPageAA4.aspx?kode=lookup&id=" + HttpUtility.UrlEncode((string)item["Items"])
                + "&RET" + item["Name"] + "=" + text.ClientID + "','lookup','width=900,height=600,scrollbars=1'); return false;";
        }
    }

    /// <summary>
    /// The inputs show the values of the data control: the page's for the filter form (read-only while a record of a
    /// form-mode page is only shown), the base page's for an entry form. Keys are not changed in an edit.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        bool filter = BasePage == null || ((BaseViewList)BasePage).ugrv_filter == ugrv_form;
        IDataControl dc = filter ? ((IViewList)Page).GetDataControl() : ((BaseViewList)BasePage).dc;
        BaseDataControlUI ui = dc as BaseDataControlUI;
        bool readOnly = filter && ui != null && ((ViewListProperties)ui.GetProperties()).FormMode && ui.Mode == DataControlMode.Search;
        foreach (GridViewRow row in ugrv_form.Rows)
        {
            string name = (string)ugrv_form.DataKeys[row.RowIndex].Values["Name"];
            object v = dc.GetValue(name);
            string s = v is DateTime ? ((DateTime)v).ToString("dd/MM/yyyy") : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
            WebControl input = BaseViewList.Input(row);
            input.Enabled = !readOnly && !(ui != null && ui.Mode == DataControlMode.Edit && Array.IndexOf(dc.GetFields(), name) >= 0);
            if (input is DropDownList)
            {
                if (((DropDownList)input).Items.FindByValue(s) != null)
                    ((DropDownList)input).SelectedValue = s;
            }
            else
                ((TextBox)input).Text = s;
        }
    }
}
