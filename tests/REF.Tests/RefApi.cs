using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;

// The tests share one database; one at a time keeps their rows and locks apart.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace REF.Tests;

/// <summary>
/// The API as Program.cs joins it, against the running database stand-in (port from REF_SQL_PORT,
/// default 1433), with tokens from the sign-in stand-in.
/// </summary>
public class RefApi : WebApplicationFactory<Program>
{
    public static string ConnectionString =>
        $"Server=127.0.0.1,{Environment.GetEnvironmentVariable("REF_SQL_PORT") ?? "1433"};Database=REF;User Id=sa;Password=Ref-StandIn-1;Encrypt=False";

    protected override void ConfigureWebHost(Microsoft.AspNetCore.Hosting.IWebHostBuilder builder)
    {
        builder.UseSetting("ConnectionStrings:REF", ConnectionString);
    }

    /// <summary>A client whose requests carry a token for the user with these permission keys.</summary>
    public HttpClient ClientFor(string user, params string[] permissions)
    {
        var client = CreateClient();
        var config = Services.GetService(typeof(IConfiguration)) as IConfiguration;
        client.DefaultRequestHeaders.Authorization =
            new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", SignIn.SignInToken.Create(config, user, permissions));
        return client;
    }
}
