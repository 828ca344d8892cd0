/*
 * Sends one CSV line to a web feed with an HTTP PUT and prints the status code that comes back.
 * Main encodes the body first so its byte count can set ContentLength, then writes those bytes to
 * the request stream, and only after that asks for the response.
 */
using Microsoft.SPOT;
using System.Net;
using System.IO;
using System.Text;

public class SimplePutRequest
{
    public static void Main()
    {
        // Turn our request into something we can send from the body.
        string requestBody = "number,42";
        byte[] bodyBytes = Encoding.UTF8.GetBytes(requestBody);
        
        string url = "http://api.pachube.com/v2/feeds/<insert your feed ID here>.csv";
        HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
        {
            request.Method = "PUT";
            request.ContentType = "text/csv";
            // This is the encoded byte count, not the character count; "number,42" is ASCII, so
            // both are 9.
            request.ContentLength = bodyBytes.Length;
            request.Headers.Add("X-PachubeApiKey", "<insert your API key here>");
            
            using (Stream bodyStream = request.GetRequestStream())
            {
                bodyStream.Write(bodyBytes, 0, bodyBytes.Length);
            }
            
            // The body stream is closed above before this call, so the whole body has been written
            // when the response is read.
            using (HttpWebResponse response = (HttpWebResponse) request.GetResponse())
            {
                Debug.Print("Status code: " + response.StatusCode);
            }
        }
    }
}
