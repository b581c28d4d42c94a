using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Web;
using CoreNET.Common.Base;
using CrystalDecisions.CrystalReports.Engine;

namespace CoreNET.Common.Report
{
    /// <summary>The logon of the report tables: the server and database of the session, the user of web.config.</summary>
    public class CRConnectionInfo : CrystalDecisions.Shared.ConnectionInfo
    {
        public CRConnectionInfo()
        {
            ServerName = (string)HttpContext.Current.Session[ConstantApp.SESSION_SERVER];
            DatabaseName = (string)HttpContext.Current.Session[ConstantApp.SESSION_DB];
            UserID = GetUID();
            Password = GetPWD();
        }

        public static string GetUID()
        {
            return ConfigurationManager.AppSettings["DbUser"];
        }

        public static string GetPWD()
        {
            return ConfigurationManager.AppSettings["DbPassword"];
        }
    }

    public class MReport : ReportDocument
    {
        /// <summary>Writes the report's file name and its parameter values, a line each, to the file at path (~/ allowed).</summary>
        public void SaveMReport(string path)
        {
            List<string> lines = new List<string> { "FILE=" + FileName };
            foreach (KeyValuePair<string, ParameterFieldDefinition> p in ParameterFields)
                lines.Add(p.Key + "=" + p.Value.CurrentValue);
            File.WriteAllLines(path.StartsWith("~") ? HttpContext.Current.Server.MapPath(path) : path, lines.ToArray());
        }
    }
}
