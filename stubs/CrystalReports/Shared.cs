// Stand-in for Crystal Reports (CrystalDecisions.Shared), a Windows-only report engine. Only the members the program uses.
namespace CrystalDecisions.Shared
{
    public enum ExportFormatType
    {
        NoFormat,
        PortableDocFormat,
        Excel,
        WordForWindows
    }

    /// <summary>Every parameter of a report definition here is a string parameter.</summary>
    public enum ParameterValueKind
    {
        StringParameter
    }

    public class ConnectionInfo
    {
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
    }

    public class TableLogOnInfo
    {
        public ConnectionInfo ConnectionInfo { get; set; }
    }
}
