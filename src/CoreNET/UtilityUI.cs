using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CoreNET.Common.Base;

namespace CoreNET.Common.UI
{
    public static class UtilityUI
    {
        /// <summary>The lines of the .par file of a report, from ~/App_Data/Par/; an empty list when there is none.</summary>
        public static ArrayList LoadParameter(Page page, string name)
        {
            return LoadParameter(page, "~/App_Data/Par/", name);
        }

        public static ArrayList LoadParameter(Page page, string folder, string name)
        {
            string path = page.Server.MapPath(folder.Replace('\\', '/') + name + ".par");
            return new ArrayList(File.Exists(path) ? File.ReadAllLines(path) : new string[0]);
        }

        /// <summary>Shows a status in the label: black for success ("1" inside), red otherwise. Null shows nothing.</summary>
        public static void ShowError(Exception err, Label label)
        {
            if (err == null)
                return;
            label.Text = GetExceptionMessage(err);
            label.ForeColor = err.InnerException != null && err.InnerException.Message == "1" ? Color.Black : Color.Red;
        }

        public static void AddMessage(Page page, Exception err)
        {
            AddMessage(page, GetExceptionMessage(err));
        }

        /// <summary>Shows the message in an alert when the page opens; an empty message shows none.</summary>
        public static void AddMessage(Page page, string message)
        {
            if (string.IsNullOrEmpty(message))
                return;
            string key = "Message" + page.Items.Count;
            page.Items[key] = message;
            page.ClientScript.RegisterStartupScript(typeof(UtilityUI), key, "alert(" + JsString(message) + ");", true);
        }

        public static string GetExceptionMessage(Exception err)
        {
            return err.Message;
        }

        private static string JsString(string s)
        {
            return "'" + HttpUtility.JavaScriptStringEncode(s ?? "") + "'";
        }

        public static void AddSelectionItems(DropDownList list, ListItem[] items)
        {
            list.Items.Clear();
            list.Items.AddRange(items);
        }

        /// <summary>
        /// Gives the grid a column for each "Property=Caption" and the links of modeGrid: Pilih (select),
        /// Ubah (the entry form), the row's own Edit/Update/Cancel. Its first column, the delete check box, shows by modeGrid.
        /// </summary>
        public static void AddFields(GridView grid, string[] columns, int modeGrid)
        {
            while (grid.Columns.Count > 1)
                grid.Columns.RemoveAt(1);
            grid.Columns[0].Visible = ViewListProperties.IsModeGridDelete(modeGrid);
            if ((modeGrid & ViewListProperties.GRID_SELECT) != 0)
                grid.Columns.Add(new ButtonField { CommandName = "Select", Text = "Pilih" });
            if ((modeGrid & ViewListProperties.GRID_EDIT) != 0)
                grid.Columns.Add(new ButtonField { CommandName = "Ubah", Text = "Ubah" });
            if ((modeGrid & ViewListProperties.GRID_EDIT_ROW) != 0)
                grid.Columns.Add(new CommandField { ShowEditButton = true, EditText = "Ubah", UpdateText = "Simpan", CancelText = "Batal" });
            foreach (string c in columns)
            {
                string field = c.Substring(0, c.IndexOf('='));
                grid.Columns.Add(new BoundField { DataField = field, HeaderText = c.Substring(c.IndexOf('=') + 1) });
            }
        }

        /// <summary>The script that gives the opener's field named by the request value at index x the value.</summary>
        public static string GenerateVariableJS(string value, int x)
        {
            string id = HttpContext.Current.Request.Params[x];
            return "var f = window.opener && window.opener.document.getElementById(" + JsString(id) + "); if (f) f.value = " + JsString(value) + ";";
        }

        /// <summary>Runs the scripts of GenerateVariableJS in the page, then closes the lookup window.</summary>
        public static void GenerateReturnJavaScript(HttpContext context, ArrayList variables)
        {
            string js = "";
            foreach (object v in variables)
                js += v + "\n";
            ((Page)context.Handler).ClientScript.RegisterStartupScript(typeof(UtilityUI), "Return", js + "window.close();", true);
        }

        /// <summary>The one-way encoding of a password: its SHA-1 in hexadecimal.</summary>
        public static string Encode(string text)
        {
            using (System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create())
                return BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text))).Replace("-", "");
        }
    }
}
