// Stand-in for the Crystal Reports web viewer (CrystalDecisions.Web): renders its report's rows as HTML.
using System.Web.UI;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Web
{
    public class CrystalReportViewer : Control
    {
        public object ReportSource { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            ReportDocument report = ReportSource as ReportDocument;
            if (report != null)
                report.WriteHtml(writer);
        }
    }
}
