/*
 * Exercises ExecutionProcedureService against configuration built in memory. It covers a
 * permission check that needs only the user's keys, and procedure calls whose result sets or error
 * come back in the response. Service() points at port 1 with a one-second timeout, so a call
 * through it is expected to fail quickly. Only the result-set test needs a database on
 * REF_SQL_PORT.
 */
using Microsoft.Extensions.Configuration;
using WELSAVAN.Core.API.Models;
using WELSAVAN.Core.API.Services;
using Xunit;

namespace CommonLibrary.Tests;

public class ExecutionServiceTests
{
    private static ExecutionProcedureService Service() =>
        new(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["ConnectionStrings:Default"] = "Server=127.0.0.1,1;Database=REF;User Id=sa;Password=x;Encrypt=False;Connect Timeout=1"
        }).Build());

    [Fact]
    public void IsUserAllowedTo_answers_from_the_keys_the_user_holds()
    {
        // Permissions hold full dotted keys. A user without the key, or a null user, is refused,
        // and the refusal message names the key.
        var user = new User { Username = "alice", Permissions = ["REF.Ladle.View"] };
        Assert.True(Service().IsUserAllowedTo("REF.Ladle.View", user).IsAllowed);

        var refused = Service().IsUserAllowedTo("REF.Ladle.Edit", user);
        Assert.False(refused.IsAllowed);
        Assert.Contains("REF.Ladle.Edit", refused.ErrorMessage);

        Assert.False(Service().IsUserAllowedTo("REF.Ladle.View", null).IsAllowed);
    }

    [Fact]
    public void ExecuteWithoutUser_returns_every_result_set_of_the_procedure()
    {
        var port = Environment.GetEnvironmentVariable("REF_SQL_PORT") ?? "1433";
        var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["ConnectionStrings:Default"] = $"Server=127.0.0.1,{port};Database=REF;User Id=sa;Password=Ref-StandIn-1;Encrypt=False"
        }).Build();
        // A letter followed by eight hex digits of a new Guid gives a procedure name unique to
        // this run that is also a valid identifier.
        var name = "P" + Guid.NewGuid().ToString("N")[..8];
        var db = new Database.Database();
        db.Open(config.GetConnectionString("Default"));
        db.Execute($"CREATE PROCEDURE {name}() BEGIN SELECT 1 AS Id, 'a' AS Name UNION ALL SELECT 2, 'b'; SELECT 3 AS Other; END");
        try
        {
            // Method is the schema-qualified procedure name.
            var response = new ExecutionProcedureService(config).ExecuteWithoutUser(new() { Method = "REF." + name });
            Assert.Null(response.ErrorMessage);
            Assert.Equal(2, response.Tables.Count);
            // The column is read as "name" though the procedure returns "Name", so the test
            // expects case-insensitive column lookup.
            Assert.Equal(new object[] { "a", "b" }, response.Tables[0].Rows.Select(r => r["name"]).ToArray());
            Assert.Equal(3, Convert.ToInt32(response.Tables[1].Rows[0]["Other"]));
        }
        finally
        {
            // The drop sits in finally, so a failed assertion does not leave the procedure behind.
            db.Execute($"DROP PROCEDURE {name}");
        }
    }

    [Fact]
    public void ExecuteWithoutUser_reports_a_failed_call_in_ErrorMessage()
    {
        var response = Service().ExecuteWithoutUser(new() { Method = "REF.NoSuchProcedure" });
        Assert.False(string.IsNullOrEmpty(response.ErrorMessage));
        // A failed call is expected to come back with no tables and a non-empty ErrorMessage
        // rather than throw.
        Assert.Empty(response.Tables);
    }
}
