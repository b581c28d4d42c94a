using System;
using System.Data.SqlClient;
using System.Web;
using CoreNET.Common.BO;

namespace Talteno.Valid49.BO
{
    /// <summary>A user of the program, as the login stores it in Session["DataUser"].</summary>
    [Serializable]
    public class WebuserControl : AppuserControl
    {
        public string Nama { get; set; }

        public WebuserControl() : base("Userid,Nama,Pwd,Groupid")
        {
        }
    }

    /// <summary>The settings of the program (table WEBSET).</summary>
    public class WebsetControl
    {
        /// <summary>The value of a setting, empty when it is not set.</summary>
        public static string GetValset(HttpContext context, string key)
        {
            using (SqlConnection cn = BaseBO.Connect())
            {
                object v = BaseBO.Command(cn, "SELECT VALSET FROM WEBSET WHERE KDSET = @k", "@k", key).ExecuteScalar();
                return v == null || v is DBNull ? "" : ((string)v).Trim();
            }
        }
    }
}
