using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using CoreNET.Common.Base;
using CoreNET.Common.UI;

namespace Talteno.Valid49.BO
{
    /// <summary>
    /// The filter of a report: a property for each key of the .par files, filled from the .par of the page's name
    /// (Request["name"]): its title, its fields, and the defaults of the fields that have no value yet.
    /// </summary>
    [Serializable]
    public class ReportControl : BaseDataControlUI
    {
        private string name;
        private string[] fields = new string[0];

        public string ReportType { get; set; }
        public string Sufix { get; set; }
        public string Kota { get; set; }
        public int? Tipe { get; set; }
        public DateTime Tanggal { get; set; }
        public string Kdunit { get; set; }
        public string Kddana { get; set; }
        public string Tahun { get; set; }

        public ReportControl() : base(null, "ReportType", "ReportType,Sufix,Kota,Tipe,Tanggal,Kdunit,Kddana,Tahun")
        {
            Sufix = "default";
            Kota = "";
            Tanggal = DateTime.Today;
        }

        /// <summary>Reads the .par of the page's name once; the output type comes from WEBSET typerpt.</summary>
        public override void SetPageKey(HttpContext context)
        {
            string n = context.Request["name"];
            if (n == null || n == name)
                return;
            name = n;
            ArrayList lines = UtilityUI.LoadParameter((Page)context.Handler, n);
            Properties.TitleFilter = lines.Count > 0 && lines[0].ToString().Length > 6 ? lines[0].ToString().Substring(6) : "";
            fields = (string[])lines.GetRange(Math.Min(1, lines.Count), Math.Max(0, lines.Count - 1)).ToArray(typeof(string));
            foreach (string f in fields)
            {
                string key = f.Substring(0, f.IndexOf('='));
                string[] def = (f.Substring(f.IndexOf('=') + 1) + ";;").Split(';');
                if (def[2] != "" && GetValue(key) == null)
                    SetValue(key, def[2]);
            }
            if (ReportType == null)
                ReportType = WebsetControl.GetValset(context, "typerpt");
        }

        public override object GetProperties()
        {
            SetPageKey(HttpContext.Current);
            return base.GetProperties();
        }

        public override string[] GetFilterFields()
        {
            return fields;
        }
    }
}
