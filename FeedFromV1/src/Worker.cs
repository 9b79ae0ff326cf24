/*
 * Runs the polling loop of a hosted service. Each pass gathers queue elements from XML files and,
 * when a setting allows it, from logs, passing both readers a start time. It then orders the
 * elements by timestamp and sends each one through its own request call. The start time comes from
 * the first command-line argument or the current UTC time, and after every pass it moves to the
 * latest timestamp sent before any call threw. Both readers come from one scope the worker creates
 * and keeps, and the shared queue list is filled, sorted, sent and cleared once per pass.
 */
using FeedFromV1.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System.Diagnostics;
using FeedFromV1.Models;
using Microsoft.Extensions.DependencyInjection;

namespace FeedFromV1
{
    public class Worker : BackgroundService
    {
        /// <summary>
        /// Stays open for the worker's lifetime, so the two scoped services resolved from it are
        /// reused by every pass.
        /// </summary>
        private readonly IServiceScope _scope;
        private readonly ILogger<Worker> _logger;
        private readonly IConfiguration _configuration;
        private XmlService _xmlService;
        private FeedFromLogsService _feedFromLogsService;

        /// <summary>
        /// The constructor restores 60 when the setting is missing or not an integer, since a
        /// failed TryParse leaves 0.
        /// </summary>
        private int _SecondsBetweenLoops = 60;
        /// <summary>
        /// A missing or unparseable value leaves 0, which makes the pause after each send end at
        /// once.
        /// </summary>
        private int _MillisecondsBetweenTransactions;
        /// <summary>
        /// A missing or unparseable value leaves false, so log reading runs only when the setting
        /// parses as true.
        /// </summary>
        private bool _processLadleTrackV1Logs;
        private DateTime _StartDatetimeUtc;
        /// <summary>
        /// Buffer that both readers append to; ExecuteAsync sorts, sends and clears it each pass.
        /// </summary>
        List<QueueElement> queue;

        public Worker(ILogger<Worker> logger, IConfiguration configuration, IServiceScopeFactory scopeFactory)
        {
            _scope = scopeFactory.CreateScope();
            _xmlService = _scope.ServiceProvider.GetRequiredService<XmlService>();
            _feedFromLogsService = _scope.ServiceProvider.GetRequiredService<FeedFromLogsService>();

            _logger = logger;
            _configuration = configuration;

            if (!int.TryParse(_configuration.GetSection("APIConfig")["SecondsBetweenLoops"], out _SecondsBetweenLoops))
            {
                _SecondsBetweenLoops = 60;
            }
            int.TryParse(_configuration.GetSection("APIConfig")["MillisecondsBetweenTransactions"], out _MillisecondsBetweenTransactions);

            bool.TryParse(_configuration.GetSection("APIConfig")["ProcessLadleTrackV1Logs"], out _processLadleTrackV1Logs);


            // Index 0 holds the program path, so a count above 1 means a user argument exists and
            // index 1 is the first one.
            if (Environment.GetCommandLineArgs().Count() > 1)
            {
                string argDate = Environment.GetCommandLineArgs()[1];

                if (!DateTime.TryParse(argDate, out _StartDatetimeUtc))
                {
                    _logger.LogWarning("Command Line passed argument Datetime " + argDate + " could not be interpreted ");
                    _StartDatetimeUtc = DateTime.UtcNow;
                }
                else
                {
                    // A parsed value is taken as local time, or adjusted to local if it carries an
                    // offset, and then converted to UTC.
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

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {

            // Yielding lets the host's start call return before any loop work runs, so startup is
            // not held up.
            await Task.Yield();
            Stopwatch watch = new Stopwatch();

            // startDateTimeUtc is the bound handed to the readers each pass. maxElementDateTimeUtc
            // tracks the newest timestamp sent and becomes the next pass's bound.
            DateTime startDateTimeUtc = this._StartDatetimeUtc;
            DateTime maxElementDateTimeUtc = startDateTimeUtc;

            // Only the first pass writes the start messages and the per-type summary.
            bool initialBatch = true;


            while (!stoppingToken.IsCancellationRequested)
            {
                if (initialBatch == true)
                {                    
                    _logger.LogInformation($"Start Batch {startDateTimeUtc.ToLocalTime()}");
                }

                try
                {
                    if (initialBatch == true)
                    {
                        _logger.LogInformation($"Reading Files from: {startDateTimeUtc.ToLocalTime()}");
                    }
                    // A reader failure is logged and the pass goes on with whatever the queue
                    // holds, so the other source and the sends still run.
                    await _xmlService.ReadFilesAndQueue(startDateTimeUtc, queue);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Reading XML Files failed");
                }

                if (_processLadleTrackV1Logs)
                {
                    try
                    {
                        if (initialBatch == true)
                        {
                            _logger.LogInformation($"Reading Logs from: {startDateTimeUtc.ToLocalTime()}");
                        }
                        await _feedFromLogsService.ReadLogsAndQueue(startDateTimeUtc, queue);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Reading Logs from LadleTrackV1 failed");
                    }
                }

                // Orders events in time across both sources. List.Sort is not stable, so elements
                // with equal timestamps may come out in any order.
                queue.Sort((a, b) =>
                {
                    return a.timestamp.CompareTo(b.timestamp);
                });

                if (initialBatch == true)
                {
                    // Groups by each resource's runtime type name and reports count and time
                    // range. For example, one type at 10:00, 10:05 and 10:02 logs quantity 3 with
                    // range 10:00 to 10:05. Groups are never empty, so MinBy and MaxBy always
                    // return an element.
                    var grouping =   queue.GroupBy(l => l.Resource.GetType().Name)
                                .Select(cl => new
                                {
                                    EventType = cl.First().Resource.GetType().Name,
                                    Quantity = cl.Count().ToString(),
                                    StartTime = cl.MinBy(z=>z.timestamp).timestamp,
                                    EndTime = cl.MaxBy(z => z.timestamp).timestamp
                                })
                                .ToList();

                    foreach (var item in grouping)
                    {
                        _logger.LogInformation($"{item.EventType} = {item.Quantity} \t\t\t [{item.StartTime.ToLocalTime()}]-[{item.EndTime.ToLocalTime()}]");
                    }                    
                }

                // Counts sends since the last progress report, not since the pass began.
                int counter = 0; // Log counter
                // Example: elements at 10:00, 10:01 and 10:02 where the 10:01 call throws. The
                // maximum stays 10:00 for the rest of the pass, and the next pass starts at 10:00.
                // A response with Success false does not set this flag, so the bound still moves
                // past it.
                bool sendFailed = false;


                // The stopwatch is only restarted when a report is written, so the first report of
                // a pass can include time spent waiting between passes.
                watch.Start();
                foreach (var element in queue)
                {
                    
                    try
                    {

                        var response = await element.Resource.SendRequest();

                        // Get latest timestamp from elements sent; it stops advancing for the
                        // rest of the batch once a call throws, so that event is read again.
                        if (!sendFailed && element.Resource.GetTimestampUtc() > maxElementDateTimeUtc)
                        {
                            maxElementDateTimeUtc = element.Resource.GetTimestampUtc();
                        }

                        // Success only picks the log level; neither branch touches the bound or
                        // the failure flag.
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
                    catch (HttpRequestException ex)
                    {
                        _logger.LogWarning(ex, $"{element.Resource}");
                        _logger.LogWarning(ex, $"ERROR SENDING {element.Resource} ");
                        sendFailed = true;
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, $"ERROR SENDING {element.Resource} ");
                        sendFailed = true;
                    }
                    
                    // Spaces out requests. The token makes the delay throw on shutdown, and since
                    // it sits outside the try, that ends ExecuteAsync.
                    await Task.Delay(_MillisecondsBetweenTransactions, stoppingToken);


                    counter++;
                    // After more than 10 seconds, the count and newest sent timestamp are
                    // reported, then both the count and the timer are reset.
                    if (watch.ElapsedMilliseconds > 10000)
                    {
                        _logger.LogInformation($"Processed {counter} events. Last:{maxElementDateTimeUtc.ToLocalTime()} ");
                        watch.Restart();
                        counter = 0;
                    }

                }

                initialBatch = false;
                // No element carries over, so anything to be resent must be read again from the
                // new start time. When the pass sent nothing, the bound stays the same.
                queue.Clear();

                // Update start datetime search criteria to latest value in this batch
                startDateTimeUtc = maxElementDateTimeUtc;

                // Seconds are turned into milliseconds, for example 60 becomes 60000. Cancellation
                // during this wait throws and ends the loop.
                await Task.Delay(_SecondsBetweenLoops * 1000, stoppingToken);
            }

        }


    }
}
