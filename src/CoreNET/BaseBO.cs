using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Reflection;
using System.Web;
using CoreNET.Common.Base;
using CoreNET.Common.Report;

namespace CoreNET.Common.BO
{
    /// <summary>
    /// A row of one table. Each field is a public property whose upper-cased name is the column's; the
    /// keys are some of them. Lists are read under the filter (column = value) and the find of Parameter.
    /// </summary>
    [Serializable]
    public abstract class BaseBO
    {
        protected string TableName;
        protected string[] KeyFields;
        protected string[] DataFields;
        /// <summary>Equality conditions of the list, by property name.</summary>
        protected readonly Dictionary<string, object> Filter = new Dictionary<string, object>();

        public BaseParameter Parameter { get; set; }

        protected BaseBO(string table, string keys, string fields)
        {
            TableName = table;
            KeyFields = keys.Split(',');
            DataFields = fields.Split(',');
        }

        /// <summary>A connection to the database of the session, made as the pages make theirs.</summary>
        public static SqlConnection Connect()
        {
            HttpContext ctx = HttpContext.Current;
            SqlConnection cn = new SqlConnection("uid=" + CRConnectionInfo.GetUID() + ";pwd=" + CRConnectionInfo.GetPWD()
                + ";Data Source=" + ctx.Session[ConstantApp.SESSION_SERVER] + ";Initial Catalog=" + ctx.Session[ConstantApp.SESSION_DB]);
            cn.Open();
            return cn;
        }

        /// <summary>A command on the SQL with its parameters given as name, value pairs.</summary>
        public static SqlCommand Command(SqlConnection cn, string sql, params object[] parameters)
        {
            SqlCommand cmd = new SqlCommand(sql, cn);
            for (int i = 0; i < parameters.Length; i += 2)
                cmd.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] ?? DBNull.Value);
            return cmd;
        }

        protected PropertyInfo Property(string name)
        {
            return GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        protected object Get(string name)
        {
            return Property(name).GetValue(this, null);
        }

        /// <summary>Sets a property from a database or typed value, converted to the property's type.</summary>
        protected void Set(string name, object value)
        {
            PropertyInfo pi = Property(name);
            Type t = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
            if (value == null || value is DBNull)
                value = null;
            else if (!t.IsInstanceOfType(value))
                value = Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
            pi.SetValue(this, value, null);
        }

        /// <summary>The WHERE clause of the conditions (column = value), their parameters added to the list.</summary>
        protected string Where(List<object> parameters, IEnumerable<KeyValuePair<string, object>> conditions)
        {
            string where = "";
            foreach (KeyValuePair<string, object> c in conditions)
            {
                where += (where == "" ? " WHERE " : " AND ") + c.Key.ToUpperInvariant() + " = @w" + parameters.Count;
                parameters.Add("@w" + parameters.Count);
                parameters.Add(c.Value);
            }
            return where;
        }

        private Dictionary<string, object> KeyValues()
        {
            Dictionary<string, object> keys = new Dictionary<string, object>();
            foreach (string k in KeyFields)
                keys[k] = Get(k);
            return keys;
        }

        private string Columns()
        {
            return string.Join(", ", DataFields).ToUpperInvariant();
        }

        private void Fill(SqlDataReader reader)
        {
            foreach (string f in DataFields)
                Set(f, reader[f.ToUpperInvariant()]);
        }

        /// <summary>Load("PK") reads the row of the key values; when there is none, the other fields become null.</summary>
        public virtual void Load(string by)
        {
            List<object> p = new List<object>();
            using (SqlConnection cn = Connect())
            using (SqlDataReader r = Command(cn, "SELECT " + Columns() + " FROM " + TableName + Where(p, KeyValues()), p.ToArray()).ExecuteReader())
            {
                if (r.Read())
                    Fill(r);
                else
                    foreach (string f in DataFields)
                        if (Array.IndexOf(KeyFields, f) < 0)
                            Set(f, null);
            }
        }

        /// <summary>The rows under the filter and the find, in key order, each a new object of this class.</summary>
        public IList GetList()
        {
            List<object> p = new List<object>();
            string sql = "SELECT " + Columns() + " FROM " + TableName + Where(p, Filter);
            if (Parameter != null && Parameter.Value != "" && Array.IndexOf(DataFields, Parameter.Field) >= 0)
            {
                sql += (p.Count == 0 ? " WHERE " : " AND ") + Parameter.Field.ToUpperInvariant() + " LIKE @find";
                p.Add("@find");
                p.Add("%" + Parameter.Value + "%");
            }
            ArrayList list = new ArrayList();
            using (SqlConnection cn = Connect())
            using (SqlDataReader r = Command(cn, sql + " ORDER BY " + string.Join(", ", KeyFields).ToUpperInvariant(), p.ToArray()).ExecuteReader())
            {
                while (r.Read())
                {
                    BaseBO row = (BaseBO)Activator.CreateInstance(GetType());
                    row.Fill(r);
                    list.Add(row);
                }
            }
            return list;
        }

        /// <summary>Takes the field values of another object of the same table.</summary>
        public void CopyFrom(BaseBO row)
        {
            foreach (string f in DataFields)
                Set(f, row.Get(f));
        }

        public int Insert()
        {
            List<object> p = new List<object>();
            foreach (string f in DataFields)
            {
                p.Add("@" + f);
                p.Add(Get(f));
            }
            string sql = "INSERT INTO " + TableName + " (" + Columns() + ") VALUES (@" + string.Join(", @", DataFields) + ")";
            using (SqlConnection cn = Connect())
                return Command(cn, sql, p.ToArray()).ExecuteNonQuery();
        }

        public int Update()
        {
            List<object> p = new List<object>();
            string set = "";
            foreach (string f in DataFields)
            {
                set += (set == "" ? "" : ", ") + f.ToUpperInvariant() + " = @s" + p.Count;
                p.Add("@s" + p.Count);
                p.Add(Get(f));
            }
            using (SqlConnection cn = Connect())
                return Command(cn, "UPDATE " + TableName + " SET " + set + Where(p, KeyValues()), p.ToArray()).ExecuteNonQuery();
        }

        public int Delete()
        {
            List<object> p = new List<object>();
            using (SqlConnection cn = Connect())
                return Command(cn, "DELETE FROM " + TableName + Where(p, KeyValues()), p.ToArray()).ExecuteNonQuery();
        }
    }

    /// <summary>A user of the program (table WEBUSER).</summary>
    [Serializable]
    public class AppuserControl : BaseBO
    {
        public string Userid { get; set; }
        public string Pwd { get; set; }
        public string Groupid { get; set; }

        public AppuserControl() : this("Userid,Pwd,Groupid")
        {
        }

        protected AppuserControl(string fields) : base("WEBUSER", "Userid", fields)
        {
        }
    }
}
