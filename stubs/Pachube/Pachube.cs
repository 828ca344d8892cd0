// Stand-in for the Pachube feed service, which can't be reached from here. It keeps feeds in memory,
// keyed by the request's path: a PUT of "datastream,value" lines sets those datastreams of the feed,
// a GET answers them as such lines, and a feed never PUT answers 404.
// The clients reach it through the proxy setting: http_proxy=http://localhost:8081
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

class Pachube
{
    static readonly Dictionary<string, Dictionary<string, string>> feeds = new Dictionary<string, Dictionary<string, string>>();

    static void Main()
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://+:8081/");
        listener.Start();

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                HandleRequest(context);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            context.Response.Close();
        }
    }

    static void HandleRequest(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        Dictionary<string, string> feed;
        if (context.Request.HttpMethod == "PUT")
        {
            if (!feeds.TryGetValue(path, out feed))
                feeds[path] = feed = new Dictionary<string, string>();
            TextReader reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] datastream = line.Split(new[] { ',' }, 2);
                if (datastream.Length == 2)
                    feed[datastream[0]] = datastream[1];
            }
        }
        else if (feeds.TryGetValue(path, out feed))
        {
            var body = new StringBuilder();
            foreach (var datastream in feed)
                body.Append(datastream.Key + "," + datastream.Value + "\n");
            byte[] bytes = Encoding.UTF8.GetBytes(body.ToString());
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        else
        {
            context.Response.StatusCode = 404;
        }
    }
}
