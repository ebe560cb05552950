// Stand-in for the ad configuration server: serves the files of ads/ (copied beside the program)
// over HTTP on 127.0.0.1, as the server serves the channel configuration, whatever the query.
using System;
using System.IO;
using System.Net;

public static class AdServer
{
    public const string Url = "http://127.0.0.1:8093/";
    static HttpListener listener;

    public static void Start()
    {
        if (listener != null) return;
        listener = new HttpListener();
        listener.Prefixes.Add(Url);
        listener.Start();
        Serve();
    }

    static async void Serve()
    {
        string root = Path.Combine(AppContext.BaseDirectory, "ads");
        while (true)
        {
            HttpListenerContext context = await listener.GetContextAsync();
            string file = Path.Combine(root, context.Request.Url.AbsolutePath.TrimStart('/'));
            if (File.Exists(file))
            {
                byte[] body = File.ReadAllBytes(file);
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }
    }
}
