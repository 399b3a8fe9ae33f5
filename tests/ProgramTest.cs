using System.Net;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;
using Zalvirio.Analysis.Web.Entry;

public class ProgramTest
{
    [Fact]
    public async Task RequestIsAnswered404AndLoggedToConsoleFileAndDatabase()
    {
        SqlServer.Start();
        var console = new StringWriter();
        // Redirected before the host is built so its console logging is captured here.
        Console.SetOut(console);
        // A random path guarantees a 404 and log lines unique to this run.
        var path = "/" + Guid.NewGuid();
        var factory = new WebApplicationFactory<FakeStartup>();
        var response = await factory.CreateClient().GetAsync(path);
        factory.Dispose();

        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
        var output = console.ToString();
        Assert.Matches($"【INF】.*\\n#Msg#Request starting .*{path}", output);
        var file = File.ReadAllText($"{AppContext.BaseDirectory}Logs\\Log{DateTime.Now:yyyyMMdd}.log");
        Assert.Matches($"\\[INF\\] Request starting .*{path}", file);
        // If either marker is missing, IndexOf returns -1 and the range throws, failing the test.
        var table = output[output.IndexOf("CREATE TABLE [dbo].[sys_Serilog]")..output.IndexOf("CONSTRAINT")];
        Assert.Contains("[UserId] INT NULL", table);
        Assert.DoesNotContain("[TimeStamp]", table);
    }
}
