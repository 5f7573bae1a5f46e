// Replacement for the TIMS map service (an ArcGIS MapServer), which can't be had here. It answers
// ProjectMap's two kinds of request from the data in tims-data.json beside it:
//   {any path}/{layer}/query?where=PID_NBR={pid}  the features of that layer with that PID, as JSON;
//   {any path}/export?size=W,H[&transparent=true] a blank PNG of that size. The map renderer is not
//   rebuilt; this plain image stands in for both the project overlay and the basemap.
// Start: mono TimsServer.exe http://127.0.0.1:8085/   (Enter stops it)
namespace TimsServer
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using Newtonsoft.Json.Linq;

    public static class TimsServer
    {
        public static void Main(string[] args)
        {
            HttpListener listener = Start(args[0]);
            Console.WriteLine("TIMS replacement listening on " + args[0] + "; Enter stops it.");
            Console.ReadLine();
            listener.Stop();
        }

        public static HttpListener Start(string prefix)
        {
            JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tims-data.json")));
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            listener.BeginGetContext(OnRequest, Tuple.Create(listener, data));
            return listener;
        }

        private static void OnRequest(IAsyncResult result)
        {
            var state = (Tuple<HttpListener, JObject>)result.AsyncState;
            HttpListenerContext context;
            try
            {
                context = state.Item1.EndGetContext(result);
            }
            catch (Exception)
            {
                return; // the listener was stopped
            }
            state.Item1.BeginGetContext(OnRequest, state);

            string[] path = context.Request.Url.AbsolutePath.TrimEnd('/').Split('/');
            byte[] body;
            if (path.Last() == "query" && state.Item2[path[path.Length - 2]] is JArray layer)
            {
                string pid = (context.Request.QueryString["where"] ?? "").Split('=').Last().Trim();
                var features = layer.Where(f => (string)f["attributes"]["PID_NBR"] == pid);
                body = Encoding.UTF8.GetBytes(new JObject(new JProperty("features", new JArray(features))).ToString());
                context.Response.ContentType = "application/json";
            }
            else if (path.Last() == "export")
            {
                int[] size = (context.Request.QueryString["size"] ?? "400,400").Split(',').Select(int.Parse).ToArray();
                bool transparent = context.Request.QueryString["transparent"] == "true";
                using (var image = new Bitmap(size[0], size[1]))
                using (var stream = new MemoryStream())
                {
                    using (Graphics graphics = Graphics.FromImage(image))
                    {
                        graphics.Clear(transparent ? Color.Transparent : Color.White);
                    }
                    image.Save(stream, ImageFormat.Png);
                    body = stream.ToArray();
                }
                context.Response.ContentType = "image/png";
            }
            else
            {
                context.Response.StatusCode = 404;
                body = new byte[0];
            }
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
