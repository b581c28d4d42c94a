using System;
using System.IO;
using System.Web;

namespace CoreNET.Common.UI
{
    /// <summary>
    /// Keeps each page's output until the page ends. Mono's FastCGI host loses part of a page written with
    /// Response.Buffer = false (the report pages set it before printing); through this filter it is sent whole.
    /// </summary>
    public class BufferModule : IHttpModule
    {
        public void Init(HttpApplication app)
        {
            app.BeginRequest += (s, e) => app.Response.Filter = new Keeper(app.Response.Filter);
        }

        public void Dispose()
        {
        }

        private class Keeper : MemoryStream
        {
            private readonly Stream output;

            public Keeper(Stream output)
            {
                this.output = output;
            }

            public override void Flush()
            {
            }

            public override void Close()
            {
                byte[] all = ToArray();
                if (all.Length > 0)
                    output.Write(all, 0, all.Length);
                output.Close();
                base.Close();
            }
        }
    }
}
