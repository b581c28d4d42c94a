// Stand-in for the Crystal Reports engine (CrystalDecisions.CrystalReports.Engine), a Windows-only renderer.
// Not Crystal Reports: a report definition here is a plain text file of ours (see README), with a title, its
// parameters (name=default value) and one SQL query, then the same for each subreport after a SUBREPORT=<name> line.
// The query runs through SqlClient with the parameter values; the output holds the title, the parameter values and the rows.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class Table
    {
        private TableLogOnInfo logOnInfo = new TableLogOnInfo();

        public TableLogOnInfo LogOnInfo
        {
            get { return new TableLogOnInfo { ConnectionInfo = logOnInfo.ConnectionInfo }; }
        }

        public void ApplyLogOnInfo(TableLogOnInfo info)
        {
            logOnInfo = info;
        }
    }

    public class Tables : List<Table>
    {
    }

    public class Database
    {
        /// <summary>
        /// In this stub the database always holds exactly one table, whatever the report. Crystal
        /// Reports lists the tables that the report uses.
        /// </summary>
        private readonly Tables tables = new Tables { new Table() };

        public Tables Tables
        {
            get { return tables; }
        }
    }

    public class ParameterFieldDefinition
    {
        public ParameterValueKind ParameterValueType
        {
            // In this stub this is always a string parameter, whatever the definition says. In
            // Crystal Reports the kind follows the report's parameter.
            get { return ParameterValueKind.StringParameter; }
        }

        public object CurrentValue { get; set; }
    }

    public class ReportDocument : IDisposable
    {
        private string fileName;
        private string title = "";
        private string sql;
        private ExportFormatType exportFormat = ExportFormatType.NoFormat;
        private string exportPath;
        private readonly Database database = new Database();
        private readonly List<ReportDocument> subreports = new List<ReportDocument>();
        private readonly Dictionary<string, ParameterFieldDefinition> parameterFields = new Dictionary<string, ParameterFieldDefinition>();

        public string Name { get; private set; }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; Load(File.ReadAllLines(value)); }
        }

        private void Load(string[] lines)
        {
            ReportDocument current = this;
            foreach (string line in lines)
            {
                int eq = line.IndexOf('=');
                if (eq < 0)
                    continue;
                string key = line.Substring(0, eq).Trim().ToUpperInvariant();
                string value = line.Substring(eq + 1).Trim();
                if (key == "SUBREPORT")
                {
                    current = new ReportDocument { Name = value };
                    subreports.Add(current);
                }
                else if (key == "TITLE")
                    current.title = value;
                else if (key == "SQL")
                    current.sql = value;
                else if (key == "PARAM")
                {
                    string[] pair = value.Split(new char[] { '=' }, 2);
                    current.parameterFields[pair[0]] = new ParameterFieldDefinition { CurrentValue = pair.Length > 1 ? pair[1] : null };
                }
            }
        }

        public Database Database
        {
            get { return database; }
        }

        public List<ReportDocument> Subreports
        {
            get { return subreports; }
        }

        public Dictionary<string, ParameterFieldDefinition> ParameterFields
        {
            get { return parameterFields; }
        }

        private SqlConnection Connect()
        {
            ConnectionInfo ci = database.Tables[0].LogOnInfo.ConnectionInfo;
            if (ci == null)
                throw new InvalidOperationException("Logon failed: no logon information applied to the report tables.");
            SqlConnection cn = new SqlConnection("Data Source=" + ci.ServerName + ";Initial Catalog=" + ci.DatabaseName
                + ";uid=" + ci.UserID + ";pwd=" + ci.Password);
            cn.Open();
            return cn;
        }

        public void VerifyDatabase()
        {
            using (Connect())
            {
            }
        }

        public void SetParameterValue(string name, object value)
        {
            ParameterFieldDefinition field;
            if (!parameterFields.TryGetValue(name, out field))
                throw new ArgumentException("Invalid parameter name " + name + " in report " + (Name ?? fileName));
            field.CurrentValue = value;
        }

        public void SetParameterValue(string name, object value, string subreport)
        {
            ReportDocument sub = subreports.Find(s => string.Equals(s.Name, subreport, StringComparison.OrdinalIgnoreCase));
            if (sub == null)
                throw new ArgumentException("Invalid subreport name " + subreport);
            sub.SetParameterValue(name, value);
        }

        /// <summary>Runs the query with the parameter values; a subreport also sees the main report's (linked) parameters.</summary>
        private DataTable Fetch(ReportDocument main)
        {
            using (SqlConnection cn = Connect())
            using (SqlCommand cmd = new SqlCommand(sql, cn))
            {
                foreach (ReportDocument r in new ReportDocument[] { this, main })
                    foreach (KeyValuePair<string, ParameterFieldDefinition> p in r.parameterFields)
                        if (!cmd.Parameters.Contains(p.Key))
                            cmd.Parameters.AddWithValue(p.Key, p.Value.CurrentValue ?? DBNull.Value);
                DataTable table = new DataTable();
                using (SqlDataReader reader = cmd.ExecuteReader())
                    table.Load(reader);
                return table;
            }
        }

        private string ParameterText()
        {
            List<string> list = new List<string>();
            foreach (KeyValuePair<string, ParameterFieldDefinition> p in parameterFields)
                list.Add(p.Key.TrimStart('@') + ": " + p.Value.CurrentValue);
            return string.Join(", ", list.ToArray());
        }

        /// <summary>Runs the query of the report and of each subreport, in that order.</summary>
        private void Run(List<ReportDocument> parts, List<DataTable> tables)
        {
            parts.Add(this);
            parts.AddRange(subreports);
            foreach (ReportDocument part in parts)
                tables.Add(part.Fetch(this));
        }

        internal void WriteHtml(TextWriter w)
        {
            List<ReportDocument> parts = new List<ReportDocument>();
            List<DataTable> tables = new List<DataTable>();
            Run(parts, tables);
            for (int i = 0; i < parts.Count; i++)
            {
                w.Write(i == 0 ? "<h2>" : "<h3>");
                w.Write(HttpUtility.HtmlEncode(parts[i].title));
                w.Write(i == 0 ? "</h2>" : "</h3>");
                w.Write("<p>" + HttpUtility.HtmlEncode(parts[i].ParameterText()) + "</p><table border=\"1\"><tr>");
                foreach (DataColumn c in tables[i].Columns)
                    w.Write("<th>" + HttpUtility.HtmlEncode(c.ColumnName) + "</th>");
                w.Write("</tr>");
                foreach (DataRow r in tables[i].Rows)
                {
                    w.Write("<tr>");
                    foreach (object v in r.ItemArray)
                        w.Write("<td>" + HttpUtility.HtmlEncode(Format(v)) + "</td>");
                    w.Write("</tr>");
                }
                w.Write("</table>");
            }
        }

        private static string Format(object v)
        {
            if (v is DateTime)
                return ((DateTime)v).ToString("dd/MM/yyyy");
            return Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
        }

        public void ExportToDisk(ExportFormatType format, string path)
        {
            exportFormat = format;
            exportPath = path;
            Export();
        }

        /// <summary>Exports with the format and file of the last ExportToDisk.</summary>
        public void Export()
        {
            if (exportFormat == ExportFormatType.NoFormat || exportPath == null)
                throw new InvalidOperationException("Export options are not set.");
            if (exportFormat == ExportFormatType.PortableDocFormat)
            {
                WritePdf(exportPath);
                return;
            }
            // In this stub every format other than PDF is written as an HTML page, so an Excel or
            // Word export gives HTML under that file name. Crystal Reports writes the chosen
            // format.
            using (StreamWriter w = new StreamWriter(exportPath, false, new UTF8Encoding(true)))
            {
                w.Write("<html><head><meta charset=\"utf-8\"></head><body>");
                WriteHtml(w);
                w.Write("</body></html>");
            }
        }

        /// <summary>
        /// In this stub the PDF holds only plain text lines: the title, the parameters, and the
        /// columns and rows joined by " | ". It is not a laid-out report as Crystal Reports renders
        /// one.
        /// </summary>
        private void WritePdf(string path)
        {
            List<ReportDocument> parts = new List<ReportDocument>();
            List<DataTable> tables = new List<DataTable>();
            Run(parts, tables);
            List<string> lines = new List<string>();
            for (int i = 0; i < parts.Count; i++)
            {
                lines.Add(parts[i].title);
                lines.Add(parts[i].ParameterText());
                List<string> cells = new List<string>();
                foreach (DataColumn c in tables[i].Columns)
                    cells.Add(c.ColumnName);
                lines.Add(string.Join(" | ", cells.ToArray()));
                foreach (DataRow r in tables[i].Rows)
                    lines.Add(string.Join(" | ", Array.ConvertAll(r.ItemArray, Format)));
                lines.Add("");
            }
            Pdf.Write(path, lines);
        }

        public void Close()
        {
            // In this stub Close only clears the export settings; the loaded definition,
            // parameters and subreports stay. Crystal Reports' Close unloads the report.
            exportFormat = ExportFormatType.NoFormat;
            exportPath = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>Writes lines of text as a plain PDF 1.4 file, 50 lines a page, in Helvetica.</summary>
    internal static class Pdf
    {
        public static void Write(string path, List<string> lines)
        {
            int pages = Math.Max(1, (lines.Count + 49) / 50);
            List<string> objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            StringBuilder kids = new StringBuilder();
            for (int p = 0; p < pages; p++)
                kids.Append(4 + 2 * p).Append(" 0 R ");
            objects.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + pages + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int p = 0; p < pages; p++)
            {
                StringBuilder s = new StringBuilder("BT /F1 10 Tf 40 800 Td 14 TL\n");
                for (int i = p * 50; i < Math.Min(lines.Count, p * 50 + 50); i++)
                    s.Append('(').Append(Escape(lines[i])).Append(") '\n");
                s.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents "
                    + (5 + 2 * p) + " 0 R >>");
                objects.Add("<< /Length " + s.Length + " >>\nstream\n" + s + "\nendstream");
            }
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets)
                pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(path, Encoding.GetEncoding(1252).GetBytes(pdf.ToString()));
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }
    }
}
