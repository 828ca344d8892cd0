using System.IO;
using System.Net;
using Microsoft.SPOT;

public class SimpleGetRequest
{
   public static void Main()
   {
      // substitute in your feed ID and API key
      string url = "http://api.pachube.com/v2/feeds/<insert your feed ID here>.csv";
      HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
      {
         webRequest.Method = "GET";
         webRequest.Headers.Add("X-PachubeApiKey", "<insert your API key here>");
         // The using block disposes the response only after HandleResponse has printed the status,
         // headers and body.
         using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
         {
            HandleResponse(response);
         }
      }
   }

   public static void HandleResponse(HttpWebResponse response)
   {
      Debug.Print("HTTP/" + response.ProtocolVersion + " " + response.StatusCode + " " + response.StatusDescription);
      foreach (string key in response.Headers.AllKeys)
         Debug.Print(key + ": " + response.Headers[key]);

      // A negative ContentLength yields an empty buffer, so the read loop is skipped and an empty
      // string is printed.
      byte[] body = new byte[response.ContentLength < 0 ? 0 : response.ContentLength];
      Stream bodyStream = response.GetResponseStream();
      int bytesLeftToRead = body.Length;
      while (bytesLeftToRead > 0)
      {
         // The offset is the count already read; for a 100-byte body after 40 bytes, it reads up
         // to 60 bytes at offset 40.
         int bytesRead = bodyStream.Read(body, body.Length - bytesLeftToRead, bytesLeftToRead);
         // Leaves the loop if the stream ends early, leaving the unread bytes zero.
         if (bytesRead <= 0)
            break;
         bytesLeftToRead -= bytesRead;
      }

      // Decodes the whole buffer as UTF-8.
      char[] chars = System.Text.Encoding.UTF8.GetChars(body);
      Debug.Print(new string(chars));
   }
}
