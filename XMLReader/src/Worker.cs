/*
 * Runs a polling loop that reads XML files and, when enabled, log files into one shared in-memory
 * queue, and reports each XML source's read outcome. It then sends every queued event through its
 * own request in timestamp order. The constructor fixes the loop settings and the start of the
 * first time window. ExecuteAsync repeats read, sort, send, clear and wait until cancellation.
 * After each batch the window start moves to the latest event timestamp reached, so the next read
 * begins where the last batch left off.
 */
using System.Diagnostics;
using XMLReader.Models;
using XMLReader.Services;

namespace XMLReader
{
    public class Worker : BackgroundService
    {
        /// <summary>
        /// Created once and kept for the worker's lifetime; the scoped services are resolved from
        /// it because a hosted service lives as a singleton.
        /// </summary>
        private IServiceScope _scope;
        private readonly ILogger<Worker> _logger;
        private readonly IConfiguration _configuration;
        private readonly XmlService _xmlService;
        private readonly FeedFromLogsService _feedFromLogsService;
        private readonly RootService _rootService;
        /// <summary>
        /// The read services fill this during a batch; it is sorted, sent in order and cleared
        /// before the pause.
        /// </summary>
        private List<QueueElement> queue;
        private int _SecondsBetweenLoops = 60;
        /// <summary>
        /// Pause after each send; stays 0, meaning no pause, when the setting is missing or not an
        /// integer.
        /// </summary>
        private int _MillisecondsBetweenTransactions;
        private bool _processLadleTrackV1Logs;
        private DateTime _StartDatetimeUtc;

        public Worker(ILogger<Worker> logger, IConfiguration configuration, IServiceScopeFactory scopeFactory)
        {
            _scope = scopeFactory.CreateScope();
            _xmlService = _scope.ServiceProvider.GetRequiredService<XmlService>();
            _feedFromLogsService = _scope.ServiceProvider.GetRequiredService<FeedFromLogsService>();
            _rootService = _scope.ServiceProvider.GetRequiredService<RootService>();
            _logger = logger;
            _configuration = configuration;

            // TryParse writes 0 on failure, so the default of 60 is restored here; a missing
            // setting also lands here.
            if (!int.TryParse(_configuration.GetSection("APIConfig")["SecondsBetweenLoops"], out _SecondsBetweenLoops))
                _SecondsBetweenLoops = 60;
            _ = int.TryParse(_configuration.GetSection("APIConfig")["MillisecondsBetweenTransactions"], out _MillisecondsBetweenTransactions);
            // A missing or invalid value leaves log reading off.
            _ = bool.TryParse(_configuration.GetSection("APIConfig")["ProcessLadleTrackV1Logs"], out _processLadleTrackV1Logs);

            var arguments = Environment.GetCommandLineArgs();
            // Element 0 is the program path, so the first real argument is taken as the start
            // time; a date without zone information parses as local time, and ToUniversalTime
            // shifts it by the machine's offset.
            if (arguments.Count() > 1)
            {
                string StartDateTimeString = Environment.GetCommandLineArgs()[1];
                if (!DateTime.TryParse(StartDateTimeString, out _StartDatetimeUtc))
                {
                    _logger.LogWarning("Command Line passed argument Datetime " + StartDateTimeString + " could not be interpreted ");
                    _StartDatetimeUtc = DateTime.UtcNow;
                }
                else
                    _StartDatetimeUtc = _StartDatetimeUtc.ToUniversalTime();
            }
            else
            {
                _StartDatetimeUtc = DateTime.UtcNow;
            }

            _logger.LogInformation($"Starting at {_StartDatetimeUtc.ToLocalTime()} Local Time ");
            queue = new List<QueueElement>();
        }


        /// <summary>
        /// Reports sources one at a time and only logs a rejected or throwing report, so one bad
        /// source does not stop the others; the loop interval travels with each status.
        /// </summary>
        private async Task ReportSourceStatus(List<XmlSourceReadResult> results)
        {
            foreach (var result in results)
            {
                try
                {
                    var response = await _rootService.SendSourceStatus(
                        result.Source.Id, result.Source.Name, result.IsReadable, result.Error, _SecondsBetweenLoops);
                    if (!response.Success)
                        _logger.LogWarning($"Source status for {result.Source.Id} rejected: {response.StatusCode}");
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Could not report status for source " + result.Source.Id);
                }
            }
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // Yields so the host's start call returns before the first batch's synchronous work
            // runs.
            await Task.Yield();
            Stopwatch watch = new();

            DateTime startDateTimeUtc = _StartDatetimeUtc;
            // Highest event timestamp reached in this batch; on an empty batch it stays at the
            // window start, so the next read repeats that start.
            DateTime maxElementDateTimeUtc = startDateTimeUtc;
            // Only the first batch logs its start, the read start times and the per-type summary.
            bool initialBatch = true;
            while (!stoppingToken.IsCancellationRequested)
            {
                if (initialBatch)
                    _logger.LogInformation("Start Batch " + startDateTimeUtc.ToLocalTime());

                try
                {
                    if (initialBatch)
                        _logger.LogInformation("Reading Files from: " + startDateTimeUtc.ToLocalTime());
                    // If this throws, status reporting is skipped, but the batch still goes on to
                    // the logs and sends whatever the queue holds.
                    var readResults = await _xmlService.ReadFilesAndQueue(startDateTimeUtc, queue);
                    await ReportSourceStatus(readResults);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Reading XML Files failed");
                }

                if (_processLadleTrackV1Logs)
                {
                    try
                    {
                        if (initialBatch)
                            _logger.LogInformation("Reading Logs from: " + startDateTimeUtc.ToLocalTime());
                        await _feedFromLogsService.ReadLogsAndQueue(startDateTimeUtc, queue);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Reading Logs from LadleTrackV1 failed");
                    }
                }
                // Puts XML and log events into one time order, so the window advance follows time;
                // List.Sort is unstable, so events with equal timestamps have no fixed order.
                queue.Sort((a, b) => a.timestamp.CompareTo(b.timestamp));

                if (initialBatch)
                {
                    // Groups by the runtime type name of each resource; for example, three events
                    // of one type from 10:00 to 10:20 give one line with quantity 3 and that
                    // range.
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


                APIResponse apiResult;
                int counter = 0;
                // Local to the batch, so a throw freezes the window only until the next loop.
                bool sendFailed = false;
                // The stopwatch is never stopped, so time spent in the pause between batches
                // counts toward the next 10-second progress report.
                watch.Start();

                foreach (QueueElement element in queue)
                {
                    try
                    {
                        apiResult = await element.Resource.SendRequest();
                        // The window also advances after a rejected post, so that event is not
                        // read again next loop. It stops advancing for the rest of the batch once a call throws.
                        if (!sendFailed && element.Resource.GetTimestampUtc() > maxElementDateTimeUtc)
                            maxElementDateTimeUtc = element.Resource.GetTimestampUtc();

                        if (apiResult.Success)
                        {
                            _logger.LogInformation($"{element.Resource}");
                            _logger.LogDebug($"--- {apiResult.StatusCode} -  {apiResult.Data}");
                        }
                        else
                        {
                            _logger.LogWarning($"{element.Resource}");
                            _logger.LogWarning($"--- {apiResult.StatusCode} -  {apiResult.Data}");
                        }
                    }
                    catch (HttpRequestException ex)
                    {
                        _logger.LogWarning(ex,$"{element.Resource}");
                        _logger.LogWarning(ex, $"ERROR SENDING {element.Resource} ");
                        // With sorted events at 10:00, 10:05 and 10:10 and a throw on 10:05, the
                        // window stays at 10:00 even if 10:10 succeeds, and the next batch reads
                        // again from 10:00.
                        sendFailed = true;
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, $"ERROR SENDING {element.Resource} ");
                        sendFailed = true;
                    }
                   
                    // Cancellation during this pause throws outside the try, which ends
                    // ExecuteAsync and leaves the rest of the queue unsent.
                    await Task.Delay(_MillisecondsBetweenTransactions, stoppingToken);
                    counter++;
                    // Logs progress at most about every 10 seconds, then restarts the count.
                    if (watch.ElapsedMilliseconds > (10 * 1000))
                    {
                        _logger.LogInformation($"Processed {counter} events. Last:{maxElementDateTimeUtc.ToLocalTime()} ");
                        watch.Restart();
                        counter = 0;
                    }
                }
                initialBatch = false;
                // Clearing ensures the next batch holds only freshly read events.
                queue.Clear();
                startDateTimeUtc = maxElementDateTimeUtc;
                // The loop pause also observes cancellation, so shutdown does not wait out the
                // full interval.
                await Task.Delay(_SecondsBetweenLoops * 1000, stoppingToken);
            }
        }
    }
}
