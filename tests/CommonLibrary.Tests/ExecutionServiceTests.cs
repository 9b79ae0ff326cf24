using Microsoft.Extensions.Configuration;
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
    public void ExecuteWithoutUser_reports_a_failed_call_in_ErrorMessage()
    {
        var response = Service().ExecuteWithoutUser(new() { Method = "REF.NoSuchProcedure" });
        Assert.False(string.IsNullOrEmpty(response.ErrorMessage));
        Assert.Empty(response.Tables);
    }
}
