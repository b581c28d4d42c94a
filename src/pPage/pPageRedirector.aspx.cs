/*
 * On first load only, turns the menu id of the query string into that menu's business objects in
 * session, then redirects to its page.
 */
#pragma warning disable 1591

using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using CoreNET.Common.Base;

/// <summary>
///pPageRedirector 的主控制项
///</summary>
public class pPageRedirector : Page, IRequiresSessionState {

    protected void Page_Load(object sender, EventArgs e) {
        if (!Page.IsPostBack) {
            Utility49.ProcessInfo(HttpContext.Current, Request["id"]);
        }
    }
}
#pragma warning restore 1591
