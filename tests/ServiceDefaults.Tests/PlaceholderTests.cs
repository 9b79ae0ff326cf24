/*
 * Tests ${NAME} placeholder expansion in configuration values. It does this through TestHost's
 * AddDefaults with a dictionary as the variable resolver, and directly through
 * PlaceholderExpander.Expand with its list of unresolved names. It also checks that startup is
 * refused when names stay unresolved.
 */
using WELSAVAN.Core.ServiceDefaults;
using WELSAVAN.Core.ServiceDefaults.Configuration;

namespace ServiceDefaults.Tests;

public class PlaceholderTests
{
    [Fact]
    public void Placeholders_AreExpandedFromTheVariables_EscapesKeptLiteral()
    {
        using var host = new TestHost(new()
        {
            ["Service:Project"] = "proj",
            ["ConnectionStrings:Default"] = "Server=${REF_HOST},${REF_PORT};Database=REF",
            ["Text"] = "$${REF_HOST}",
        });
        // These variables become the resolver; expansion happens during AddDefaults, so the
        // expanded values are read straight from the builder's configuration.
        host.AddDefaults(variables: new() { ["REF_HOST"] = "127.0.0.1", ["REF_PORT"] = "1433" });

        Assert.Equal("Server=127.0.0.1,1433;Database=REF", host.Builder.Configuration["ConnectionStrings:Default"]);
        // "$$" escapes the dollar sign: the text becomes literal "${REF_HOST}" and is not
        // expanded.
        Assert.Equal("${REF_HOST}", host.Builder.Configuration["Text"]);
    }

    /// <summary>
    /// Trace of the third case: ${B} becomes "b", "1X" is not a valid name and stays as text, and
    /// $${A} becomes the literal ${A}, so nothing is reported.
    /// </summary>
    [Theory]
    [InlineData("${A}/${A}", "${A}/${A}", "A")]       // unset: text kept, reported once per value
    [InlineData("${EMPTY}", "${EMPTY}", "EMPTY")]       // an empty value counts as unset
    [InlineData("${B}-${1X}-$${A}", "b-${1X}-${A}", "")] // invalid names stay text, $$ escapes
    public void Expand_ReportsUnresolvedNames(string value, string expected, string missing)
    {
        // "EMPTY" maps to an empty string, which the second case shows is treated as unset.
        var vars = new Dictionary<string, string> { ["B"] = "b", ["EMPTY"] = "" };

        // GetValueOrDefault returns null for names not in the dictionary, which counts as
        // unresolved.
        var expanded = PlaceholderExpander.Expand(value, vars.GetValueOrDefault, out var unresolved);

        Assert.Equal(expected, expanded);
        Assert.Equal(missing, string.Join(",", unresolved));
    }

    [Fact]
    public void Startup_IsRefused_WithEveryUnresolvedPlaceholder_InOneExceptionAndOneLogLine()
    {
        using var host = new TestHost(new()
        {
            ["Service:Project"] = "proj",
            ["A"] = "${MISSING_ONE}",
            ["B:C"] = "${MISSING_TWO}/${MISSING_ONE}",
        });

        var error = Assert.Throws<MissingConfigurationVariablesException>(() => host.AddDefaults());

        // Entries follow key order, then order within each value. MISSING_ONE is reported once per
        // value that references it, under both A and B:C.
        Assert.Equal(["A:MISSING_ONE", "B:C:MISSING_TWO", "B:C:MISSING_ONE"],
            error.Missing.Select(m => m.Key + ":" + m.VariableName));
        var line = Assert.Single(host.LogLines());
        // One fatal line gathers all three references, starting with their count.
        Assert.Contains("[FTL] WELSAVAN.Core.ServiceDefaults Service svc failed to start: 3 configuration variable reference(s) could not be resolved: Configuration variable 'MISSING_ONE' is not set (referenced by A);", line);
    }
}
