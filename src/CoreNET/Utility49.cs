using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using CoreNET.Common.BO;

namespace CoreNET.Common.Base
{
    /// <summary>The menu of the program (table WEBMENU): each row names a page and the business objects it works on.</summary>
    public static class Utility49
    {
        /// <summary>Creates the business objects of the menu row in Request["id"] under their session keys, in place of the list objects of the menu before.</summary>
        public static void ProcessInfo(HttpContext context)
        {
            Process(context, context.Request["id"]);
        }

        /// <summary>As ProcessInfo for the id, then opens the menu's page with the id.</summary>
        public static void ProcessInfo(HttpContext context, string id)
        {
            if (context.Session["DataUser"] == null)
                context.Response.Redirect("~/Logout.aspx");
            string url = Process(context, id);
            if (url != null)
                context.Response.Redirect(url + (url.Contains("?") ? "&" : "?") + "id=" + HttpUtility.UrlEncode(id));
        }

        private static string Process(HttpContext context, string id)
        {
            long menuId;
            if (context.Session["DataUser"] == null || !long.TryParse(id, out menuId))
                return null;
            string url, objects;
            using (SqlConnection cn = BaseBO.Connect())
            using (SqlDataReader r = BaseBO.Command(cn, "SELECT URL, OBJECTS FROM WEBMENU WHERE MENUID = @id", "@id", menuId).ExecuteReader())
            {
                if (!r.Read())
                    return null;
                url = r.GetString(0);
                objects = r.IsDBNull(1) ? "" : r.GetString(1);
            }
            foreach (System.Reflection.FieldInfo f in typeof(ConstantApp).GetFields())
                if (f.Name.StartsWith("SESSION_OBJECT_FOR_") && f.Name != "SESSION_OBJECT_FOR_REPORT")
                    context.Session.Remove((string)f.GetValue(null));
            foreach (string entry in objects.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = entry.Split('=');
                context.Session[pair[0].Trim()] = Activator.CreateInstance(Type.GetType(pair[1].Trim(), true));
            }
            return url;
        }
    }

    /// <summary>The hints of the controls (table HINTS), by the data control's class, the control's ID and the menu.</summary>
    public static class Hints
    {
        public static string GetHint(IDataControl dc, string control, string menuid)
        {
            string key = "Hints:" + dc.GetType().FullName + ":" + menuid;
            Dictionary<string, string> hints = (Dictionary<string, string>)HttpContext.Current.Items[key];
            if (hints == null)
            {
                hints = new Dictionary<string, string>();
                long menu;
                if (long.TryParse(menuid, out menu))
                    using (SqlConnection cn = BaseBO.Connect())
                    using (SqlDataReader r = BaseBO.Command(cn, "SELECT CTRLID, HINT FROM HINTS WHERE CLASS = @c AND MENUID = @m",
                        "@c", dc.GetType().FullName, "@m", menu).ExecuteReader())
                        while (r.Read())
                            hints[r.GetString(0)] = r.GetString(1);
                HttpContext.Current.Items[key] = hints;
            }
            string hint;
            return control != null && hints.TryGetValue(control, out hint) ? hint : "";
        }
    }
}
