/*
 * Runs an endless polling cycle. It gathers events from XML source folders and, when enabled, from
 * LadleTrackV1 logs, then sends them one by one to the backend in timestamp order. The constructor
 * resolves the services once and reads loop timing, per-request delay, the log-reading switch and
 * an optional start time from the first command-line argument. Each cycle fills the shared queue,
 * reports each source folder's status, sorts and sends the queue, then clears it and moves the
 * start time to the newest timestamp sent before any send threw. Read and send failures are logged
 * and the loop goes on; only cancellation ends it.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System.Diagnostics;
using XMLReader.Models;
using XMLReader.Services;


namespace XMLReader
{

    public class Worker : BackgroundService
    {
        private readonly IServiceScope _scope;
        private readonly ILogger<Worker> _logger;
        private readonly IConfiguration _configuration;

        private XmlService _xmlService;
        private FeedFromLogsService _feedFromLogsService;
        private RootService _rootService;

        private int _SecondsBetweenLoops = 60;
        private int _MillisecondsBetweenTransactions;
        private bool _processLadleTrackV1Logs;

        private DateTime _StartDatetimeUtc;

        /// <summary>
        /// Shared buffer: the read services append to it, and ExecuteAsync sorts, sends and clears
        /// it each cycle.
        /// </summary>
        private List<QueueElement> queue;

        public Worker(
            ILogger<Worker> logger,
            IConfiguration configuration,
            IServiceScopeFactory scopeFactory)
        {
            // The scope is created once and kept for the worker's lifetime, so every cycle uses
            // the same service instances.
            _scope = scopeFactory.CreateScope();
            _xmlService = _scope.ServiceProvider.GetRequiredService<XmlService>();
            _feedFromLogsService = _scope.ServiceProvider.GetRequiredService<FeedFromLogsService>();
            _rootService = _scope.ServiceProvider.GetRequiredService<RootService>();
            _logger = logger;
            _configuration = configuration;


            // SecondsBetweenLoops keeps its default of 60 unless the setting parses. For the other
            // two settings a failed TryParse writes the type default, so a missing value means no
            // delay between requests and log reading turned off.
            if (int.TryParse(_configuration.GetSection("APIConfig")["SecondsBetweenLoops"], out var secondsBetweenLoops))
                _SecondsBetweenLoops = secondsBetweenLoops;
            int.TryParse(_configuration.GetSection("APIConfig")["MillisecondsBetweenTransactions"], out _MillisecondsBetweenTransactions);
            bool.TryParse(_configuration.GetSection("APIConfig")["ProcessLadleTrackV1Logs"], out _processLadleTrackV1Logs);

            // Element 0 is the program path, so element 1 is the first user argument, taken as the
            // time to start reading from; without it, or when it does not parse, reading starts
            // from now.
            if (Environment.GetCommandLineArgs().Count() > 1)
            {
                //Get the First argument

                string DateString = Environment.GetCommandLineArgs()[1];
                if (!DateTime.TryParse(DateString, out _StartDatetimeUtc))
                {
                    logger.LogWarning($"Command Line passed argument Datetime {DateString} could not be interpreted ");
                    _StartDatetimeUtc = DateTime.UtcNow;
                }
                else
                {
                    // A parsed value without an offset has an unspecified kind, which
                    // ToUniversalTime treats as local time.
                    _StartDatetimeUtc = _StartDatetimeUtc.ToUniversalTime();
                }
            }
            else
            {
                _StartDatetimeUtc = DateTime.UtcNow;
            }

            _logger.LogInformation($"Starting at {_StartDatetimeUtc.ToLocalTime()} Local Time ");

            queue = new List<QueueElement>();
        }

   
        // Reports the availability of each source folder to the backend. One failed report isn't
        // fatal, so it only logs a warning.
        private async Task ReportSourceStatus(List<XmlSourceReadResult> results)
        {
            foreach (var result in results)
            {
                try
                {
                    // The loop interval is sent along with each source's state.
                    var response = await _rootService.SendSourceStatus(
                        result.Source.Id,
                        result.Source.Name,
                        result.IsReadable,
                        result.Error,
                        _SecondsBetweenLoops);
                    if (!response.Success)
                        _logger.LogWarning($"Source status for {result.Source.Id} rejected: {response.StatusCode}");
                }
                catch (Exception e)
                {
                    _logger.LogWarning(e, $"Could not report status for source {result.Source.Id}");
                }
            }
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            var watch = new Stopwatch();
            DateTime StartDateTimeUtc = _StartDatetimeUtc;
            DateTime MaxElementDateTimeUtc = _StartDatetimeUtc;

            bool firstpass = true;


            // BackgroundService startup waits on ExecuteAsync until its first yielding await, so
            // yielding here lets the host finish starting before the first read.
            await Task.Yield();

            while (!stoppingToken.IsCancellationRequested)
            {

                if (firstpass)
                { 
                    _logger.LogInformation($"Start Batch {StartDateTimeUtc.ToLocalTime()}"); 
                }


                APIResponse response;

                try
                {
                    if (firstpass)
                    { 
                        _logger.LogInformation($"Reading Files from: {StartDateTimeUtc.ToLocalTime()}");
                    }
                    // XML reading and status reporting are caught separately from log reading, so
                    // a failure in one does not skip the other or the send phase.
                    var results = await _xmlService.ReadFilesAndQueue(StartDateTimeUtc, queue);
                    // Each source folder may be readable or fail independently - report
                    // each one's own state.
                    await ReportSourceStatus(results);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, $"Reading XML Files failed");
                }


                if (_processLadleTrackV1Logs)
                {
                    try
                    {
                        if (firstpass)
                        {
                            _logger.LogInformation($"Reading Logs from: {StartDateTimeUtc.ToLocalTime()}");
                        }
                        await _feedFromLogsService.ReadLogsAndQueue(StartDateTimeUtc, queue);
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, $"Reading Logs from LadleTrackV1 failed");
                    }
                }


                // Sort the events by time, to send them in chronological order.
                queue.Sort((QueueElement a, QueueElement b) => { return a.timestamp.CompareTo(b.timestamp); });


                if (firstpass)
                {
                    _logger.LogInformation($"--- Initial Batch Report ---");

                    // Groups the first batch by each resource's runtime type and logs count and
                    // time range per type; an empty queue logs only the header.
                    var eventTypes = queue.GroupBy(l => l.Resource.GetType().Name)
                        .Select(cl => new
                        {
                            EventType = cl.First().Resource.GetType().Name,
                            Quantity = cl.Count().ToString(),
                            StartTime = cl.MinBy(z => z.timestamp).timestamp,
                            EndTime = cl.MaxBy(z => z.timestamp).timestamp,
                        }).ToList();

                    foreach (var item in eventTypes)
                    {
                        _logger.LogInformation($"{item.EventType} = {item.Quantity} \t\t\t [{item.StartTime.ToLocalTime()}]-[{item.EndTime.ToLocalTime()}]");
                    }
                }
 


                // counter counts sends since the last progress line. sendFailed freezes the
                // watermark for the rest of the batch once a send throws, so the next cycle
                // rereads from before the failure.
                int counter = 0;
                bool sendFailed = false;

                watch.Start();

                foreach (var element in queue)
                {

                    try
                    {

                        // Sends go strictly one after another in sorted order; an unsuccessful
                        // response is only logged and, unlike a thrown exception, does not set
                        // sendFailed.
                        response = await element.Resource.SendRequest();
                        // Updated even when the response is unsuccessful, so a rejected event is
                        // not retried next cycle. It stops for the rest of the batch once a call throws.
                        if (!sendFailed && element.Resource.GetTimestampUtc() > MaxElementDateTimeUtc) MaxElementDateTimeUtc = element.Resource.GetTimestampUtc();
                        if (response.Success)
                        {
                            _logger.LogInformation($"{element.Resource}");
                            _logger.LogDebug($"--- {response.StatusCode} -  {response.Data}");
                        }
                        else
                        {
                            _logger.LogWarning($"{element.Resource}");
                            _logger.LogWarning($"--- {response.StatusCode} -  {response.Data}");
                        }
                    }
                    catch (HttpRequestException e)
                    {
                        _logger.LogWarning(e, $"{element.Resource}");
                        _logger.LogWarning(e, $"ERROR SENDING {element.Resource} ");
                        sendFailed = true;
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, $"ERROR SENDING {element.Resource} ");
                        sendFailed = true;
                    }


                    // Waits even after a failed send; on shutdown the token cancels the wait by
                    // throwing, which ends ExecuteAsync mid-batch without advancing the start
                    // time.
                    await Task.Delay(_MillisecondsBetweenTransactions, stoppingToken);

                    counter += 1;

                    // The stopwatch is never stopped between cycles, so the idle wait also counts
                    // toward this 10-second progress interval.
                    if (watch.ElapsedMilliseconds > 10000)
                    {
                        _logger.LogInformation($"Processed {counter} events. Last:{MaxElementDateTimeUtc.ToLocalTime()} ");
                        watch.Restart();
                        counter = 0;
                    }

                }

                firstpass = false;

                queue.Clear();

                // The next cycle reads from the newest timestamp recorded in this batch; if
                // nothing advanced it, the same start time is used again.
                StartDateTimeUtc = MaxElementDateTimeUtc;


                // Delay before next loop
                await Task.Delay(_SecondsBetweenLoops * 1000, stoppingToken);

            }
        }
    }
}
