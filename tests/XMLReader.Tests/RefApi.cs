using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace XMLReader.Tests;

/// <summary>The REF API (SYTENEX.REF) hosted in the test, on the running database stand-in (port from REF_SQL_PORT,
/// default 1433), and a token from the sign-in stand-in with the permission keys the workers' calls need.</summary>
public class RefApi : WebApplicationFactory<Program>
{
    public static string ConnectionString =>
        $"Server=127.0.0.1,{Environment.GetEnvironmentVariable("REF_SQL_PORT") ?? "1433"};Database=REF;User Id=sa;Password=Ref-StandIn-1;Encrypt=False";

    protected override void ConfigureWebHost(Microsoft.AspNetCore.Hosting.IWebHostBuilder builder) =>
        builder.UseSetting("ConnectionStrings:REF", ConnectionString);

    public string Token => SignIn.SignInToken.Create(Services.GetRequiredService<IConfiguration>(), "xml-reader",
        "Broker.WriteXmlMessage", "Broker.WriteXmlSourceStatus", "Ladle.ChangeCurrentStatus",
        "TaskGroupInstance.CreateByNames", "Task.UpdateByNames", "Heat.UpdateEafStart");

    /// <summary>The workers' settings, pointed at this API and the stand-in.</summary>
    public string Settings(string xml, bool logs) => $$"""
        { "APIConfig": { "URL": "{{Server.BaseAddress}}", "AuthToken": "{{Token}}", "SecondsBetweenLoops": 1,
            "ProcessLadleTrackV1Logs": {{(logs ? "true" : "false")}} },
          "XML": { "SourceFolders": {{xml}} }, "ConnectionStrings": { "REF": "{{ConnectionString}}" } }
        """;

    /// <summary>Runs one statement on the stand-in with values @p0, @p1 ... and returns the first value.</summary>
    public static object Sql(string sql, params object[] values)
    {
        using var connection = new SqlConnection(ConnectionString);
        using var command = new SqlCommand(sql, connection);
        for (var i = 0; i < values.Length; i++) command.Parameters.AddWithValue($"@p{i}", values[i] ?? DBNull.Value);
        connection.Open();
        return command.ExecuteScalar();
    }
}
