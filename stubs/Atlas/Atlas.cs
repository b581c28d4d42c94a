// Stand-in for the old ASP.NET AJAX "Atlas" controls (Microsoft.Web.UI) and the AtlasControlToolkit.
// Not the toolkit: plain server controls with full postbacks, only the members that the program uses.
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Microsoft.Web.UI
{
    /// <summary>A plain container: its children post back with the whole page.</summary>
    public class UpdatePanel : Panel
    {
    }

    /// <summary>Shown only during partial updates, which this stand-in never makes: renders nothing.</summary>
    public class UpdateProgress : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
        }
    }
}

namespace AtlasControlToolkit
{
    /// <summary>Holds the ModalPopupProperties of its popups.</summary>
    public class ModalPopupExtender : Control
    {
    }

    /// <summary>Keeps the popup control hidden until Show(); a click on the target control shows it in the browser.</summary>
    public class ModalPopupProperties : Control
    {
        public string TargetControlID { get; set; }
        public string PopupControlID { get; set; }
        public string CancelControlID { get; set; }

        public void Show()
        {
            ViewState["Shown"] = true;
        }

        public void Hide()
        {
            ViewState["Shown"] = false;
        }

        private Control Find(string id)
        {
            return id == null ? null : NamingContainer.FindControl(id);
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            Control popup = Find(PopupControlID);
            if (popup == null)
                return;
            string display = true.Equals(ViewState["Shown"]) ? "block" : "none";
            if (popup is WebControl)
                ((WebControl)popup).Style["display"] = display;
            else if (popup is HtmlControl)
                ((HtmlControl)popup).Style["display"] = display;
            string show = "document.getElementById('" + popup.ClientID + "').style.display='block';return false;";
            string hide = "document.getElementById('" + popup.ClientID + "').style.display='none';return false;";
            SetClick(Find(TargetControlID), show);
            SetClick(Find(CancelControlID), hide);
        }

        private static void SetClick(Control c, string script)
        {
            if (c is WebControl)
                ((WebControl)c).Attributes["onclick"] = script;
            else if (c is HtmlControl)
                ((HtmlControl)c).Attributes["onclick"] = script;
        }
    }

    /// <summary>Animates partial updates, which this stand-in never makes: renders nothing.</summary>
    public class UpdatePanelAnimationExtender : Control
    {
        public string TargetControlID { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
        }
    }
}
