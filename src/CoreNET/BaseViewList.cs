using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using AtlasControlToolkit;
using CoreNET.Common.BO;

namespace CoreNET.Common.Base
{
    /// <summary>
    /// What a page does with one level of its data: the filter form, the list, the entry form. Its results are
    /// status carriers: the message for the label, and inside it "1" for success or "-1" for a failure.
    /// </summary>
    public class BaseViewList : IBaseViewList
    {
        public Page ThePage;
        public IDataControl dc;
        public Panel upnl_filter;
        public GridView ugrv_filter;
        public GridView ugrv_form;
        public GridView ugrv_list;
        public Panel upnl_form_detil;
        /// <summary>The page's controls of this level: filter, find, Add, list, Print, then for level 1 Add0, Edit0, Save0, Back0, Del0, the form footer and the filter title.</summary>
        public Control[] Ctrls;
        public int Position;

        protected BaseDataControlUI Data
        {
            get { return (BaseDataControlUI)dc; }
        }

        protected static HttpSessionState Session
        {
            get { return HttpContext.Current.Session; }
        }

        protected string RowsKey
        {
            get { return "listrows" + Position; }
        }

        public static Exception Status(string message, string code)
        {
            return new Exception(message, new Exception(code));
        }

        public ViewListProperties GetViewListProperties()
        {
            return (ViewListProperties)((IDataControlUI)dc).GetProperties();
        }

        public Exception LoadFilter(GridView form, Panel panel, int position)
        {
            try
            {
                string[] fields = Data.GetFilterFields();
                panel.Visible = fields.Length > 0;
                DrawForm(form, fields);
                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>Binds the form grid to its fields, "Name=Caption;type;default;subreport;items;required": a row each.</summary>
        protected static void DrawForm(GridView form, string[] fields)
        {
            DataTable table = new DataTable();
            foreach (string c in new string[] { "Name", "Caption", "Type", "Items", "Required" })
                table.Columns.Add(c);
            foreach (string field in fields)
            {
                string[] def = (field.Substring(field.IndexOf('=') + 1) + ";;;;;").Split(';');
                table.Rows.Add(field.Substring(0, field.IndexOf('=')), def[0], def[1] == "" ? "text" : def[1], def[4], def[5]);
            }
            form.DataKeyNames = new string[] { "Name", "Caption", "Required" };
            form.DataSource = table;
            form.DataBind();
        }

        /// <summary>The input of a form row: the text box, or the list for a list field.</summary>
        public static WebControl Input(GridViewRow row)
        {
            WebControl list = (WebControl)row.FindControl("uddl_value");
            return list.Visible ? list : (WebControl)row.FindControl("utxt_value");
        }

        /// <summary>Reads the posted inputs of the form into the data control (inputs not posted keep their values).</summary>
        public void RequestDrawForm(GridView form)
        {
            foreach (GridViewRow row in form.Rows)
            {
                string posted = HttpContext.Current.Request.Form[Input(row).UniqueID];
                if (posted != null)
                    dc.SetValue((string)form.DataKeys[row.RowIndex].Values["Name"], posted.Trim());
            }
        }

        /// <summary>The caption of the first required field of the entry form that has no value, else null.</summary>
        protected string MissingField()
        {
            foreach (string field in Data.GetFormFields())
            {
                string[] def = (field.Substring(field.IndexOf('=') + 1) + ";;;;;").Split(';');
                object v = dc.GetValue(field.Substring(0, field.IndexOf('=')));
                if (def[5] == "1" && (v == null || v.ToString() == ""))
                    return def[0];
            }
            return null;
        }

        public Exception BindList(bool force)
        {
            return BindList(true, force);
        }

        /// <summary>Binds the list to the data control's rows, read again when forced; the chosen row stays when selected.</summary>
        public Exception BindList(bool selected, bool force)
        {
            if (ugrv_list == null)
                return Status("", "1");
            try
            {
                IList rows = (IList)Session[RowsKey];
                if (force || rows == null)
                    rows = Data.GetList();
                Session[RowsKey] = rows;
                if (!selected)
                    ugrv_list.SelectedIndex = -1;
                ugrv_list.DataSource = rows;
                ugrv_list.DataBind();
                if (ugrv_list.PageIndex > 0 && ugrv_list.PageIndex >= ugrv_list.PageCount)
                {
                    ugrv_list.PageIndex = ugrv_list.PageCount - 1;
                    ugrv_list.DataBind();
                }
                return Status("Jumlah data: " + rows.Count, "1");
            }
            catch (Exception e)
            {
                return Status(e.Message, "-1");
            }
        }

        /// <summary>Shows the controls of the page's mode: the form buttons for a data control in form mode, the list ones otherwise.</summary>
        public void SetModePage()
        {
            if (Ctrls == null)
                return;
            ViewListProperties p = GetViewListProperties();
            bool browse = ((BaseDataControl)dc).Mode == DataControlMode.Search;
            bool chosen = dc.GetValue(dc.GetFields()[0]) != null;
            Ctrls[2].Visible = Data.AllowAdd() && p.IsModePageAdd;
            Ctrls[3].Visible = true;
            Ctrls[4].Visible = Data.UrlRpt != null;
            if (Ctrls.Length > 10)
            {
                Ctrls[5].Visible = p.FormMode && browse && Data.AllowAdd();
                Ctrls[6].Visible = Ctrls[9].Visible = p.FormMode && browse && chosen;
                Ctrls[7].Visible = Ctrls[8].Visible = p.FormMode && !browse;
                Ctrls[10].Visible = p.FormMode;
            }
        }

        /// <summary>Writes the list's rows to a file in Temp/ that a spreadsheet opens; the status's message is its URL.</summary>
        public Exception Export()
        {
            try
            {
                IList rows = (IList)Session[RowsKey] ?? Data.GetList();
                string name = GetViewListProperties().TitleList.Replace(' ', '_') + "-" + HttpContext.Current.Session.SessionID + ".xls";
                using (StreamWriter w = new StreamWriter(ThePage.Server.MapPath("~/Temp/" + name)))
                {
                    w.Write("<html><head><meta charset=\"utf-8\"></head><body><table border=\"1\"><tr>");
                    foreach (string c in Data.GetColumns())
                        w.Write("<th>" + HttpUtility.HtmlEncode(c.Substring(c.IndexOf('=') + 1)) + "</th>");
                    w.Write("</tr>");
                    foreach (IDataControl row in rows)
                    {
                        w.Write("<tr>");
                        foreach (string c in Data.GetColumns())
                            w.Write("<td>" + HttpUtility.HtmlEncode(Convert.ToString(row.GetValue(c.Substring(0, c.IndexOf('='))))) + "</td>");
                        w.Write("</tr>");
                    }
                    w.Write("</table></body></html>");
                }
                return Status("../Temp/" + name, "1");
            }
            catch (Exception e)
            {
                return Status(e.Message, "-1");
            }
        }

        /// <summary>Starts a new row in the entry form and shows its popup.</summary>
        public virtual Exception ubtn_Add_Click(object sender, ImageClickEventArgs e, ModalPopupProperties mpp, Label title)
        {
            Data.Mode = DataControlMode.Add;
            Data.SetDefaults();
            DrawForm(ugrv_form, Data.GetFormFields());
            title.Text = "Tambah " + GetViewListProperties().TitleList;
            mpp.Show();
            return null;
        }

        /// <summary>Loads the chosen row into the data control and the entry form, and shows its popup.</summary>
        public Exception EditRow(int index, ModalPopupProperties mpp, Label title)
        {
            Data.Row = ugrv_list.PageIndex * ugrv_list.PageSize + index;
            Data.CopyFrom((BaseBO)((IList)Session[RowsKey])[Data.Row]);
            Data.Mode = DataControlMode.Edit;
            DrawForm(ugrv_form, Data.GetFormFields());
            title.Text = "Ubah " + GetViewListProperties().TitleList;
            mpp.Show();
            return null;
        }

        /// <summary>The form mode: Add0 starts a new row in the form, Edit0 edits the shown one, Back0 shows it again.</summary>
        public Exception ubtn_Add_Click(object sender, ImageClickEventArgs e)
        {
            string id = ((Control)sender).ID;
            try
            {
                if (id == "ubtn_Add0")
                {
                    Data.Mode = DataControlMode.Add;
                    Data.SetDefaults();
                }
                else if (id == "ubtn_Edit0")
                    Data.Mode = DataControlMode.Edit;
                else
                {
                    Data.Mode = DataControlMode.Search;
                    Data.Load("PK");
                }
                SetModePage();
                return null;
            }
            catch (Exception ex)
            {
                return Status(ex.Message, "-1");
            }
        }

        /// <summary>Validates and stores the entry form (the filter form in form mode, when mpp is null).</summary>
        public virtual Exception ubtn_Save_Click(object sender, ImageClickEventArgs e, Label title, ModalPopupProperties mpp)
        {
            try
            {
                RequestDrawForm(mpp == null ? ugrv_filter : ugrv_form);
                string missing = MissingField();
                if (missing != null)
                    return Status(missing + " harus diisi!", "-1");
                if (Data.Mode == DataControlMode.Add)
                    Data.Insert();
                else
                    Data.Update();
                return Saved(mpp, "Data berhasil disimpan!");
            }
            catch (Exception ex)
            {
                return Status(ex.Message, "-1");
            }
        }

        /// <summary>After a save: browse again, the list read again with the saved row chosen, the popup closed.</summary>
        protected Exception Saved(ModalPopupProperties mpp, string message)
        {
            Data.Mode = DataControlMode.Search;
            Exception err = BindList(true, true);
            IList rows = (IList)Session[RowsKey];
            Data.Row = -1;
            for (int i = 0; rows != null && i < rows.Count; i++)
                if (Array.TrueForAll(dc.GetFields(), k => Equals(((IDataControl)rows[i]).GetValue(k), dc.GetValue(k))))
                    Data.Row = i;
            SetModePage();
            if (mpp == null)
                return null;
            mpp.Hide();
            return err.InnerException.Message == "1" ? Status(message, "1") : err;
        }

        public Exception ubtn_Cancel_Click(object sender, ImageClickEventArgs e, ModalPopupProperties mpp)
        {
            Data.Mode = DataControlMode.Search;
            mpp.Hide();
            return null;
        }

        /// <summary>Deletes the list row whose index on the page is the sender's CommandArgument, or in form mode the shown row.</summary>
        public Exception ubtn_Delete_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                string arg = sender is ImageButton ? ((ImageButton)sender).CommandArgument : "";
                if (arg != "")
                    ((BaseBO)((IList)Session[RowsKey])[ugrv_list.PageIndex * ugrv_list.PageSize + int.Parse(arg)]).Delete();
                else
                {
                    Data.Delete();
                    Data.Mode = DataControlMode.Search;
                    Data.SetDefaultKey();
                    Data.SetDefaults();
                    BindList(false, true);
                    SetModePage();
                }
                return Status("Data berhasil dihapus!", "1");
            }
            catch (Exception ex)
            {
                return Status(ex.Message, "-1");
            }
        }

        /// <summary>Marks the caption of a required field of the entry form.</summary>
        public virtual Exception ugrv_form_RowCreated(object sender, GridViewRowEventArgs e)
        {
            DataRowView item = e.Row.DataItem as DataRowView;
            if (item != null && (string)item["Required"] == "1")
                ((Label)e.Row.FindControl("ulbl_caption")).CssClass = "required";
            return null;
        }
    }
}
