/*
 * Runs one job in a loop until the host stops. Each cycle opens a DI scope, resolves the
 * stored-procedure service, asks the job for its outputs and passes each one to this worker's
 * XmlFileWriter, then waits the job's interval. The writer is created in the constructor, so its
 * change tracking lasts for the worker's lifetime and is never shared between jobs.
 */
using WELSAVAN.Core.API.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using XmlWriter.Helpers;
using XmlWriter.Jobs;

namespace XmlWriter;

/// <summary>
/// Drives one <see cref="IXmlJob"/>: run it on a fixed schedule, build its XML
/// output(s) against WELSAVAN.Core, and hand each one to the file writer - with
/// nothing written at all when no output came back.
///
/// If a cycle fails, the worker logs an error and keeps trying on the next
/// cycle. It never throws out of the background loop and never blocks the host.
/// </summary>
public class XmlJobWorker : BackgroundService
{
    private readonly IXmlJob _job;
    private readonly IServiceScopeFactory _scopeFactory;
    private readonly ILogger<XmlJobWorker> _logger;
    private readonly XmlFileWriter _writer;

    public XmlJobWorker(IXmlJob job, IServiceScopeFactory scopeFactory, ILogger<XmlJobWorker> logger)
    {
        _job = job;
        _scopeFactory = scopeFactory;
        _logger = logger;
        _writer = new XmlFileWriter(logger);
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // Yield first so the host finishes starting before this job's first
        // cycle runs.
        await Task.Yield();

        _logger.LogInformation("{job} configured: every {seconds} s", _job.Name, _job.Interval.TotalSeconds);

        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                // The scope is disposed at the end of the try block, so the service instance never
                // outlives one cycle, even when Build throws.
                using var scope = _scopeFactory.CreateScope();
                var service = scope.ServiceProvider.GetRequiredService<ExecutionProcedureService>();

                // A null result means the job publishes nothing this cycle. An empty list also
                // writes nothing.
                var outputs = _job.Build(service, _logger);
                if (outputs is not null)
                {
                    foreach (var output in outputs)
                        _writer.WriteIfChanged(_job.Name, output);
                }
            }
            catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
            {
                break; // host is shutting down
            }
            catch (Exception ex) // one failed cycle must never stop the loop
            {
                _logger.LogError(ex, "{job} cycle failed", _job.Name);
            }

            try
            {
                // The wait starts after the cycle's own work, so cycles begin roughly Interval
                // plus run time apart. Cancellation during the wait ends the loop.
                await Task.Delay(_job.Interval, stoppingToken);
            }
            catch (OperationCanceledException)
            {
                break;
            }
        }
    }
}
