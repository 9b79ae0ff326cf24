using System.Net;

namespace REF.Tests;

/// <summary>
/// [Authorize] needs a signed-in caller (401), the action's permission key is checked
/// against the token's keys (498), and a caller holding the key reaches the controller.
/// </summary>
public class AuthTests : IClassFixture<RefApi>
{
    private readonly RefApi _api;

    public AuthTests(RefApi api) => _api = api;

    [Fact]
    public async Task TokenWithTheKeyReachesTheController()
    {
        var response = await _api.ClientFor("tester", "Vendor.Index").GetAsync("/Vendor");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.StartsWith("[", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task TokenWithoutTheKeyGets498()
    {
        var response = await _api.ClientFor("tester", "Vendor.Create").GetAsync("/Vendor");

        Assert.Equal(498, (int)response.StatusCode);
        Assert.Contains("Vendor.Index", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task NoTokenGets401()
    {
        var response = await _api.CreateClient().GetAsync("/Vendor");

        Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
    }
}
