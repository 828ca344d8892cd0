using System;
using System.IO;
using System.Net;

class TestServer
{
    static void Main()
    {

        // Create a Http server and start listening for incoming connections
        var listener = new HttpListener();
        // The "+" wildcard binds every host name on port 8080, which typically needs administrator
        // rights or a URL reservation.
        listener.Prefixes.Add("http://+:8080/");
        listener.Start();

        // Handle requests
        while (true)
        {
            HttpListenerContext context = null;
            try {
                context = listener.GetContext();
                LogRequest(context.Request);
                HandleRequest(context);
                // Close sends the 200 response; if logging throws, the error is printed and the
                // response is closed there instead.
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                if (context != null)
                    context.Response.Close();
            }
        }
    }

    static void HandleRequest(HttpListenerContext context)
    {
        context.Response.StatusCode = 200;
    }

    static void LogRequest(HttpListenerRequest request)
    {
        Console.WriteLine(request.HttpMethod + " " + request.RawUrl + " HTTP/" + request.ProtocolVersion);

        foreach (string header in request.Headers)
        {
            Console.WriteLine(header + ": " + request.Headers[header]);
        }

        Console.WriteLine();

        // Read and write request body
        Stream stream = request.InputStream;
        // Body is decoded with the request's declared encoding and byte-order-mark detection off,
        // so a leading BOM is printed as a character.
        TextReader reader = new StreamReader(stream, request.ContentEncoding, false);
        char[] buffer = new char[4096];
        int read;
        while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
        {
            Console.Write(buffer, 0, read);
        }
        Console.WriteLine();
    }
}
