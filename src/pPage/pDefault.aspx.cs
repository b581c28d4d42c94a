/*
 * Shows a Crystal Reports viewer whose report comes from the session key REPORTDOC, which the
 * pPageReportCrv print handler fills when the ALL file type is chosen.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CrystalDecisions.Web;

public partial class _Default : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected CrystalReportViewer CrystalReportViewer1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// For VS2008 IntelliSense
    /// </summary>
    new protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)(this.Context.Profile); }
    }
    new protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)(this.Context.ApplicationInstance); }
    }


    
    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on every load, postbacks included, so viewer navigation keeps its report; an
        // empty session entry leaves the viewer without a source.
        CrystalReportViewer1.ReportSource = Session["REPORTDOC"];

    }

    
}
