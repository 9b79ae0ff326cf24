/*
 * Tests WelsavanResolvedSettings' resolution rules on in-memory configuration, without building a
 * host: log file path, retained file count, Loki labels, Loki enablement and login, and the
 * project. Resolve builds options for "svc" and resolves them for the "Test" environment.
 */
using Microsoft.Extensions.Configuration;
using WELSAVAN.Core.ServiceDefaults;

namespace ServiceDefaults.Tests;

public class ResolvedSettingsTests
{
    private static IConfiguration Config(Dictionary<string, string?> settings) =>
        new ConfigurationBuilder().AddInMemoryCollection(settings).Build();

    private static WelsavanResolvedSettings Resolve(Dictionary<string, string?> settings,
        Action<WelsavanServiceOptions>? configure = null)
    {
        var options = new WelsavanServiceOptions("svc") { EntryAssembly = typeof(TestHost).Assembly };
        configure?.Invoke(options);
        return WelsavanResolvedSettings.Resolve(Config(settings), options, "Test");
    }

    /// <summary>
    /// Serilog:LogPath is preferred; one with an unresolved placeholder is skipped for LogFilePath;
    /// blank falls back to logs/svc-.log; relative paths are rooted at the executable's folder.
    /// </summary>
    [Theory]
    [InlineData("/var/log/ref/x-.log", null, "/var/log/ref/x-.log")]
    [InlineData("${UNSET_DIR}/x-.log", "/var/log/ref/y-.log", "/var/log/ref/y-.log")] // unresolved path skipped
    [InlineData("   ", null, "logs/svc-.log")]                                          // default, beside the exe
    [InlineData(null, "rel/z-.log", "rel/z-.log")]                                      // relative: beside the exe
    public void LogFilePath_TakesTheFirstUsablePath(string? logPath, string? logFilePath, string expected)
    {
        var path = WelsavanResolvedSettings.ResolveLogFilePath(
            Config(new() { ["Serilog:LogPath"] = logPath, ["Serilog:LogFilePath"] = logFilePath }), "svc");

        // GetFullPath keeps absolute paths as they are and roots relative ones at
        // AppContext.BaseDirectory, matching both kinds of expectation.
        Assert.Equal(Path.GetFullPath(expected, AppContext.BaseDirectory), path);
    }

    /// <summary>
    /// Zero and non-numeric values fall back to 14; a positive number is used as is.
    /// </summary>
    [Theory]
    [InlineData("5", 5)]
    [InlineData("0", 14)]
    [InlineData("abc", 14)]
    public void RetainedFileCountLimit_FallsBackTo14(string? configured, int expected) =>
        Assert.Equal(expected, WelsavanResolvedSettings.ResolveRetainedFileCountLimit(
            Config(new() { ["Serilog:RetainedFileCountLimit"] = configured })));

    /// <summary>
    /// Trace: project comes from Service:Project ("proj"), not the label. The configured
    /// Service_Name and App labels are dropped because those keys already exist regardless of case.
    /// The code extra "team" beats the configured "Team". The extra "version" is dropped because a
    /// fixed version exists. The blank label is dropped, and "Site" keeps its casing.
    /// </summary>
    [Fact]
    public void LokiLabels_FixedFirst_ThenApp_ThenCodeExtras_ThenConfigured_EachKeyOnce()
    {
        var settings = Resolve(new()
        {
            ["Service:Project"] = "proj",
            ["Serilog:LokiLabels:project"] = "label-proj",
            ["Serilog:LokiLabels:Service_Name"] = "other",
            ["Serilog:LokiLabels:App"] = "other",
            ["Serilog:LokiLabels:Team"] = "configured",
            ["Serilog:LokiLabels:Blank"] = " ",
            ["Serilog:LokiLabels:Site"] = "north",
        }, o =>
        {
            o.LegacyAppLabel = "legacy";
            o.ExtraLokiLabels["team"] = "code";
            o.ExtraLokiLabels["version"] = "9";
        });

        Assert.Equal(
            [
                "service_name=svc", "project=proj", $"machine_name={Environment.MachineName}", "environment=Test",
                $"version={settings.Info.Version}", "app=legacy", "team=code", "Site=north",
            ],
            settings.LokiLabels.Select(l => l.Key + "=" + l.Value));
    }

    /// <summary>
    /// Third row: "maybe" is not an explicit false, so Loki stays on, and a blank login resolves to
    /// null. Fourth row: a blank URL disables Loki even with "true".
    /// </summary>
    [Theory]
    [InlineData("http://127.0.0.1:3100", null, "u", true, "u")]
    [InlineData("http://127.0.0.1:3100", "false", "u", false, "u")]
    [InlineData("http://127.0.0.1:3100", "maybe", " ", true, null)] // only an explicit false disables; blank login is none
    [InlineData(" ", "true", null, false, null)]
    public void Loki_IsOnWhenAUrlIsSet_UnlessDisabled(string url, string? enable, string? login,
        bool enabled, string? expectedLogin)
    {
        var settings = Resolve(new()
        {
            ["Service:Project"] = "proj", ["Serilog:LokiUrl"] = url, ["Serilog:EnableLoki"] = enable,
            ["Serilog:LokiCredentials:Login"] = login,
        });

        Assert.Equal(enabled, settings.LokiEnabled);
        Assert.Equal(expectedLogin, settings.LokiLogin);
    }

    [Fact]
    public void Project_ComesFromServiceProject_ThenTheProjectLabel_ThenCode_ElseStartupFails()
    {
        // The project label is used when Service:Project is missing, ahead of the code value; a
        // blank Service:Project falls through to the code value; with nothing set, resolution
        // throws.
        Assert.Equal("label", Resolve(new() { ["Serilog:LokiLabels:Project"] = "label" }, o => o.Project = "code").Info.Project);
        Assert.Equal("code", Resolve(new() { ["Service:Project"] = " " }, o => o.Project = "code").Info.Project);
        Assert.Throws<InvalidOperationException>(() => Resolve(new()));
    }
}
