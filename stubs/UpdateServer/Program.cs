// Stand-in for the vendor's update site, which cannot be reached here. It serves the version.xml
// file it is given at http://127.0.0.1:<port>/version.xml; point the package's UpdateSiteAddress
// setting (Settings.xml) at that address.
using System;
using System.IO;
using System.Net;

namespace BelraVex.Stubs
{
    static class UpdateServer
    {
        static int Main(string[] args)
        {
            if (args.Length < 1 || args.Length > 2)
            {
                Console.WriteLine("usage: UpdateServer.exe <version.xml> [port]");
                return 2;
            }
            string prefix = "http://127.0.0.1:" + (args.Length == 2 ? args[1] : "8750") + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Serving " + args[0] + " at " + prefix + "version.xml");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                byte[] body = context.Request.Url.AbsolutePath == "/version.xml" ? File.ReadAllBytes(args[0]) : null;
                context.Response.StatusCode = body == null ? 404 : 200;
                if (body != null)
                    context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
