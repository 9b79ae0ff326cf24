using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using WELSAVAN.Core.ServiceDefaults;

// The defaults set Serilog's global Log.Logger, which the placeholder provider's reload check writes to: tests
// that each build a host run one at a time, so no test's log file gets another's lines.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ServiceDefaults.Tests;

/// <summary>A host builder in its own folder (appsettings.json, logs/), the way XmlWriter and XMLReader build theirs.</summary>
internal sealed class TestHost : IDisposable
{
    public string Folder { get; } = Directory.CreateTempSubdirectory("svcdefaults-").FullName;
    public string LogFolder => Path.Combine(Folder, "logs");
    public HostApplicationBuilder Builder { get; }

    public TestHost(Dictionary<string, string?> settings)
    {
        File.WriteAllText(Path.Combine(Folder, "appsettings.json"), "{}");
        Builder = Host.CreateEmptyApplicationBuilder(new HostApplicationBuilderSettings
        {
            ContentRootPath = Folder, EnvironmentName = "Test",
        });
        settings.TryAdd("Serilog:LogPath", Path.Combine(LogFolder, "svc-.log"));
        Builder.Configuration.AddInMemoryCollection(settings);
    }

    public HostApplicationBuilder AddDefaults(Action<WelsavanServiceOptions>? configure = null,
        Dictionary<string, string>? variables = null) =>
        Builder.AddWelsavanServiceDefaults("svc", o =>
        {
            o.RegisterWindowsService = false;
            o.EntryAssembly = typeof(TestHost).Assembly;
            o.VariableResolver = name => variables?.GetValueOrDefault(name);
            configure?.Invoke(o);
        });

    /// <summary>Every line of the rolling log file(s) written so far.</summary>
    public string[] LogLines() => Directory.Exists(LogFolder)
        ? Directory.GetFiles(LogFolder).SelectMany(File.ReadAllLines).ToArray()
        : [];

    public void Dispose() => Directory.Delete(Folder, true);
}
