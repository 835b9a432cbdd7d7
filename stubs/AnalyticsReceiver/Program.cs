// Stand-in for the game's own analytics server: it takes AnalyticsManager's level uploads (a form
// POST to analyticsUrl in the game's config.txt) and prints each record on one line.
// Usage: AnalyticsReceiver [address], default http://127.0.0.1:8765/ (the game's default).
using System;
using System.IO;
using System.Net;

class Program
{
    static void Main(string[] args)
    {
        string address = args.Length > 0 ? args[0] : "http://127.0.0.1:8765/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(address);
        listener.Start();
        Console.WriteLine("Listening on " + address);

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            using (StreamReader reader = new StreamReader(context.Request.InputStream))
            {
                Console.WriteLine(WebUtility.UrlDecode(reader.ReadToEnd().Replace("&", "+")));
            }
            context.Response.Close();
        }
    }
}
