/*
 * Builds the host, registers the scoped stored-procedure service, then checks and registers the
 * configured jobs before the host is built and run. Both job option sets are read from
 * configuration first. When a section is missing, a default options object stands in; it is
 * enabled by default, so it fails validation unless the job is switched off. Problems from all
 * enabled jobs are gathered, logged and thrown together, so startup stops. Each enabled job then
 * becomes its own hosted worker, and the workers share the scope factory.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using WELSAVAN.Core.API.Services;
using WELSAVAN.Core.ServiceDefaults;
using XmlWriter.Jobs;

namespace XmlWriter;

public static class Program
{
    public static void Main(string[] args)
    {
        var builder = Host.CreateApplicationBuilder(args);
        builder.AddWelsavanServiceDefaults("xml-writer", o =>
        {
            o.WindowsServiceName = "XmlWriter";
            o.LegacyAppLabel = "xml-writer";
        });

        // Registered as scoped, so each worker cycle resolves a fresh instance from the scope it
        // creates.
        builder.Services.AddScoped<ExecutionProcedureService>();
        AddJobs(builder.Services, builder.Configuration);

        var host = builder.Build();
        host.Run();
    }

    /// <summary>
    /// Registers one background worker per enabled job. A job decides whether
    /// a cycle produces one fixed file or several files (one per slot) - the
    /// worker handles both the same way. Disabled jobs are skipped.
    /// </summary>
    private static void AddJobs(IServiceCollection services, IConfiguration configuration)
    {
        var ladleStatusOptions =
            configuration.GetSection(LadleStatusOptions.Section).Get<LadleStatusOptions>()
            ?? new LadleStatusOptions();
        var tundishCarOptions =
            configuration.GetSection(TundishCarAssignmentOptions.Section).Get<TundishCarAssignmentOptions>()
            ?? new TundishCarAssignmentOptions();

        // Every misconfigured enabled job is reported together, rather than the host
        // dying on the first one and making us re-run to see the rest.
        var problems = new List<string>();
        // Validate is a lazy iterator, and AddRange runs it to the end, so every message from that
        // job is collected.
        if (ladleStatusOptions.Enabled) problems.AddRange(ladleStatusOptions.Validate());
        if (tundishCarOptions.Enabled) problems.AddRange(tundishCarOptions.Validate());
        if (problems.Count > 0)
        {
            var report = "Invalid XmlWriter configuration in appsettings:" + Environment.NewLine
                         + string.Join(Environment.NewLine, problems.Select(p => " - " + p));
            // The host never got built, so it cannot log for us - write straight to
            // the logger and throw, which stops startup.
            Serilog.Log.Fatal("{Error:l}", report);
            Serilog.Log.CloseAndFlush();
            throw new InvalidOperationException(report);
        }

        if (ladleStatusOptions.Enabled) AddJob(services, new LadleStatusJob(ladleStatusOptions));
        if (tundishCarOptions.Enabled) AddJob(services, new TundishCarAssignmentJob(tundishCarOptions));
    }

    private static void AddJob(IServiceCollection services, IXmlJob job)
    {
        // The job is created once in AddJobs and captured here, so each worker keeps the same job
        // and options for the host's lifetime. Two enabled jobs give two independent loops.
        services.AddSingleton<IHostedService>(sp => new XmlJobWorker(
            job,
            sp.GetRequiredService<IServiceScopeFactory>(),
            sp.GetRequiredService<ILogger<XmlJobWorker>>()));
    }
}
