/*
 * On first load, frames a Reporting Services report. The ReportServer app setting is followed by
 * the name query value and a render command, and the result becomes the frame's src.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class pPage_Default : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.HtmlControls.HtmlGenericControl ifrm;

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
        if (!this.Page.IsPostBack)
        {
            String reportUrl = ConfigurationManager.AppSettings["ReportServer"];
            // Request decoding turns + into spaces, so spaces are turned back into +. A missing
            // name becomes empty, leaving only &rs:Command=Render.
            String url = (this.Page.Request["name"] ?? "").Replace(" ", "+") + "&rs:Command=Render";
            reportUrl += url;
            this.ifrm.Attributes["src"] = reportUrl;
        }
    }
}
