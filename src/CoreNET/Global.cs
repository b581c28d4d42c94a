namespace ASP
{
    /// <summary>The application class of the site (no Global.asax: the site handles no application events).</summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
