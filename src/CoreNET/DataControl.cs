using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Reflection;
using System.Web;
using System.Web.UI.WebControls;
using CoreNET.Common.BO;

namespace CoreNET.Common.Base
{
    /// <summary>A business object as the pages use it: typed values by name, a mode, new rows.</summary>
    [Serializable]
    public abstract class BaseDataControl : BaseBO, IDataControl
    {
        public int Mode { get; set; }

        protected BaseDataControl(string table, string keys, string fields) : base(table, keys, fields)
        {
        }

        public PropertyInfo GetProperty(string name)
        {
            return Property(name);
        }

        public object GetValue(string name)
        {
            return Get(name);
        }

        /// <summary>Sets a property from the text of a form: empty is null, dates are dd/MM/yyyy.</summary>
        public void SetValue(string name, string value)
        {
            Type t = Property(name).PropertyType;
            if (t == typeof(string))
                Set(name, value);
            else if (string.IsNullOrEmpty(value))
                Set(name, null);
            else if ((Nullable.GetUnderlyingType(t) ?? t) == typeof(DateTime))
                Set(name, DateTime.ParseExact(value, "dd/MM/yyyy", CultureInfo.InvariantCulture));
            else
                Set(name, value);
        }

        public string[] GetFields()
        {
            return KeyFields;
        }

        /// <summary>The values this object gives a new row: the filter of its list.</summary>
        public void SetDefaults()
        {
            foreach (string f in DataFields)
                Set(f, Filter.ContainsKey(f) ? Filter[f] : null);
        }

        /// <summary>Inserts a row under the filter with the given key, or the next free number when it is empty.</summary>
        public void Insert(string key)
        {
            string last = KeyFields[KeyFields.Length - 1];
            SetDefaults();
            if (key == "")
            {
                List<object> p = new List<object>();
                string where = Where(p, Filter);
                object max;
                using (SqlConnection cn = Connect())
                    max = Command(cn, "SELECT MAX(" + last.ToUpperInvariant() + ") FROM " + TableName + where, p.ToArray()).ExecuteScalar();
                string s = max == null || max is DBNull ? "0" : Convert.ToString(max, CultureInfo.InvariantCulture);
                key = (long.Parse(s) + 1).ToString(new string('0', s.Length));
            }
            Set(last, key);
            Insert();
        }
    }

    /// <summary>A business object with what the list pages show of it.</summary>
    [Serializable]
    public abstract class BaseDataControlUI : BaseDataControl, IDataControlUI
    {
        protected ViewListProperties Properties = new ViewListProperties();
        /// <summary>The list's columns, "Property=Caption".</summary>
        protected string[] Columns;
        /// <summary>The entry form's fields, "Property=Caption;type;default;;items;required" (type text, date, list or lookup).</summary>
        protected string[] FormFields = new string[0];
        /// <summary>Properties filled from the parent row of the level above, where the parent has them.</summary>
        protected string[] FilterKeys = new string[0];
        /// <summary>The property that a tab's status (1..4) filters.</summary>
        protected string LinkKey;
        /// <summary>The report that Print opens, and the session object of the menu that receives the list's values.</summary>
        protected string ReportName;
        /// <summary>The tree's rows (value, text, parent value) and the property that a checked value fills.</summary>
        protected string TreeSql;
        protected string TreeField;

        public bool AllowSuperUser { get; set; }
        public int Row { get; set; }

        protected BaseDataControlUI(string table, string keys, string fields) : base(table, keys, fields)
        {
            Row = -1;
        }

        public static ListItem[] GetSelectionItems(string[] fields)
        {
            return Array.ConvertAll(fields, f => new ListItem(f.Substring(f.IndexOf('=') + 1), f.Substring(0, f.IndexOf('='))));
        }

        public string[] GetColumns()
        {
            return Columns;
        }

        public virtual object GetProperties()
        {
            return Properties;
        }

        /// <summary>The fields of the filter form: the record itself in form mode, else none.</summary>
        public virtual string[] GetFilterFields()
        {
            return Properties.FormMode ? FormFields : new string[0];
        }

        public string[] GetFormFields()
        {
            return FormFields;
        }

        /// <summary>Takes the page's own keys: request values named like a filter key.</summary>
        public virtual void SetPageKey(HttpContext context)
        {
            foreach (string k in FilterKeys)
                if (context.Request.QueryString[k] != null)
                    Filter[k] = context.Request.QueryString[k];
        }

        public void SetFilterKey(BaseBO parent)
        {
            foreach (string k in FilterKeys)
            {
                PropertyInfo pi = parent.GetType().GetProperty(k);
                if (pi != null)
                    Filter[k] = pi.GetValue(parent, null);
            }
        }

        public void SetLinkKey(HttpContext context, int status)
        {
            if (LinkKey != null)
                Filter[LinkKey] = status;
        }

        /// <summary>No row chosen: the keys are cleared.</summary>
        public void SetDefaultKey()
        {
            foreach (string k in KeyFields)
                Set(k, Filter.ContainsKey(k) ? Filter[k] : null);
            Row = -1;
        }

        /// <summary>A row may be added when the level above has given this one its keys.</summary>
        public bool AllowAdd()
        {
            foreach (string k in FilterKeys)
                if (Filter.ContainsKey(k) && Filter[k] != null)
                    return true;
            return FilterKeys.Length == 0;
        }

        public string UrlRpt
        {
            get { return ReportName == null ? null : "_pPageReport.aspx?name=" + HttpUtility.UrlEncode(ReportName); }
        }

        /// <summary>Gives the report object of the menu the list's current values: its filter, else the chosen row's.</summary>
        public void SetParamReport()
        {
            IDataControl report = (IDataControl)HttpContext.Current.Session[ConstantApp.SESSION_OBJECT_FOR_REPORT];
            foreach (string f in DataFields)
            {
                PropertyInfo pi = report.GetProperty(f);
                object v = Filter.ContainsKey(f) ? Filter[f] : Get(f);
                if (pi != null && v != null)
                    pi.SetValue(report, Convert.ChangeType(v, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType, CultureInfo.InvariantCulture), null);
            }
        }

        /// <summary>The nodes of the tree filter (TreeKeys) or of the tree entry (style 4): TreeSql's rows of value, text and parent value.</summary>
        public void FillTree(TreeNodeCollection nodes)
        {
            List<TreeNode> all = new List<TreeNode>();
            List<string> parents = new List<string>();
            using (SqlConnection cn = Connect())
            using (SqlDataReader r = Command(cn, TreeSql).ExecuteReader())
                while (r.Read())
                {
                    all.Add(new TreeNode(Convert.ToString(r[1]), Convert.ToString(r[0])));
                    parents.Add(Convert.ToString(r[2]));
                }
            for (int i = 0; i < all.Count; i++)
            {
                TreeNode parent = all.Find(n => n.Value == parents[i]);
                (parent == null ? nodes : parent.ChildNodes).Add(all[i]);
            }
        }

        /// <summary>Adds a row whose TreeField is a value checked in the tree.</summary>
        public void AddTreeValue(string value)
        {
            SetDefaults();
            Set(TreeField, value);
            Insert();
        }

        /// <summary>Adds a row for a value picked in a lookup list or checked in a tree.</summary>
        public virtual void AddPicked(BaseBO picked)
        {
            SetDefaults();
            foreach (string f in DataFields)
            {
                PropertyInfo pi = picked.GetType().GetProperty(f);
                if (pi != null && !Filter.ContainsKey(f))
                    Set(f, pi.GetValue(picked, null));
            }
            Insert();
        }
    }
}
