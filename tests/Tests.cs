/*
 * Drives the example programs end to end: each test starts one under mono, sets pin levels through
 * its standard input or talks HTTP to it, and waits for the text it prints. Network clients reach
 * the Pachube stub or a local listener through the http_proxy setting.
 */
using System.Net;
using System.Text;
using Xunit;

public class BoardTests
{
    [Fact]
    public void TwoThreadsPrintsBothCounters()
    {
        using var program = new Mono("TwoThreads");
        program.WaitFor("     3\n");
        program.WaitFor("\n2\n");
    }

    [Fact]
    public void TwoThreadsAtTheRacesEndsWithTheRace()
    {
        using var program = new Mono("TwoThreadsAtTheRaces");
        // The program has to end by itself within 60 seconds, and the exception text comes from
        // its captured standard error.
        Assert.True(program.Exits(60));
        Assert.Contains("System.Exception: Exception of type 'System.Exception' was thrown.", program.Output);
    }

    [Fact]
    public void TwoThreadsInTheLocksKeepsRunning()
    {
        using var program = new Mono("TwoThreadsInTheLocks");
        // The test passes if the program is still running after 3 seconds, and its output becomes
        // the failure message.
        Assert.False(program.Exits(3), program.Output);
    }

    [Fact]
    public void VoltageReaderPrintsTheScaledReading()
    {
        using var program = new Mono("VoltageReader");
        // Pin 60 reads 0 until a level is sent, and after "60=1023" the expected line pairs 1023
        // with 3.30.
        program.WaitFor("0  0.00");
        program.Send("60=1023");
        program.WaitFor("1023  3.30");
    }

    [Fact]
    public void LightSwitchFollowsTheButton()
    {
        using var program = new Mono("LightSwitch");
        program.WaitFor("pin 55: False");
        program.Send("29=1");
        program.WaitFor("pin 55: True");
        program.Send("29=0");
        // OutputPort prints only changes of level, so releasing the button shows as a False line
        // directly after the True line.
        program.WaitFor("pin 55: True\npin 55: False");
    }
}

// One class, so that the tests sharing a port run one after another.
public class NetworkTests
{
    /// <summary>
    /// The stub keys feeds by path, so this URL must match the one the client programs request for
    /// a GET to see their PUT.
    /// </summary>
    const string Feed = "http://localhost:8081/v2/feeds/<insert your feed ID here>.csv";
    static readonly HttpClient http = new();

    [Fact]
    public async Task SimplePutRequestStoresTheNumber()
    {
        using var pachube = new Mono("stubs/Pachube");
        // The stub must be listening before the client starts, or the client's first request would
        // find no server.
        pachube.WaitForPort(8081);
        using var client = new Mono("SimplePutRequest", "http://localhost:8081");
        client.WaitFor("Status code: OK");
        Assert.Equal("number,42\n", await http.GetStringAsync(Feed));
    }

    [Fact]
    public async Task SimpleGetRequestPrintsTheFeed()
    {
        using var pachube = new Mono("stubs/Pachube");
        pachube.WaitForPort(8081);
        (await http.PutAsync(Feed, new StringContent("temperature,21\nhumidity,40"))).EnsureSuccessStatusCode();
        using var client = new Mono("SimpleGetRequest", "http://localhost:8081");
        client.WaitFor("temperature,21\nhumidity,40\n");
        Assert.StartsWith("HTTP/1.1 OK", client.Output);
    }

    [Fact]
    public void SimpleGetRequestReadsNothingFromAChunkedReply()
    {
        using var server = new HttpListener { Prefixes = { "http://+:8082/" } };
        server.Start();
        using var client = new Mono("SimpleGetRequest", "http://localhost:8082");
        // GetContext blocks until the client's request arrives, and the reply is then sent chunked
        // and closed.
        var context = server.GetContext();
        context.Response.SendChunked = true;
        context.Response.Close(Encoding.UTF8.GetBytes("temperature,21"), false);
        Assert.True(client.Exits(20));
        Assert.Contains("Transfer-Encoding: chunked", client.Output);
        Assert.DoesNotContain("Exception", client.Output);
    }

    [Fact]
    public void TestServerPrintsTheRequest()
    {
        using var server = new Mono("TestServer");
        server.WaitForPort(8080);
        var request = new HttpRequestMessage(HttpMethod.Post, "http://localhost:8080/log?x=1")
        {
            Content = new StringContent("hello board", Encoding.UTF8),
        };
        request.Headers.Add("X-Test", "yes");
        Assert.Equal(200, (int)http.Send(request).StatusCode);
        server.WaitFor("POST /log?x=1 HTTP/1.1\n");
        server.WaitFor("X-Test: yes\n");
        server.WaitFor("\nhello board\n");
    }
}
