/*
 * Runs the stored procedure REF.GetTransactionsFromV1 from a start time and reads up to three
 * result sets in order: roots, then TGIs, then tasks. Each row becomes a dictionary of column
 * values as strings, and its Timestamp is parsed back into a UTC time. Rows newer than the start
 * time are wrapped in RootApiResource, TgiApiResource or TaskApiResource objects and appended to
 * the caller's list as QueueElements. Rows whose time can't be parsed, or whose resource fails to
 * build, are logged and skipped. The list is filled in result-set order, not sorted by time.
 */
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using FeedFromV1.Models;
using FeedFromV1.Models.Resources;
using FeedFromV1.Models.Root;
using Microsoft.Extensions.Logging;

namespace FeedFromV1.Services
{
    public class FeedFromLogsService
    {
        private readonly IConfiguration _configuration;
        private readonly ILogger<FeedFromLogsService> _logger;
        /// <summary>
        /// Handed to each resource's constructor: roots get _rootService, while TGIs and tasks both
        /// get _taskService.
        /// </summary>
        private TaskService _taskService;
        private RootService _rootService;

        public FeedFromLogsService(IConfiguration configuration, ILogger<FeedFromLogsService> logger, TaskService taskService, RootService rootService)
        {
            _configuration = configuration;
            _logger = logger;
            _taskService = taskService;
            _rootService = rootService;
        }

        /// <summary>
        /// Appends to the given queue without clearing it, so queue must not be null. StartTimeUtc
        /// should hold a UTC value, because DateTime comparison ignores Kind and the row times it
        /// is compared with are UTC.
        /// </summary>
        public async Task ReadLogsAndQueue(DateTime StartTimeUtc, List<QueueElement> queue)
        {

            // The connection string is read under the name "REF". The connection and command are
            // disposed when this block ends.
            await using (SqlConnection connection = new SqlConnection(_configuration.GetConnectionString("REF")))
            await using (SqlCommand command = new SqlCommand("REF.GetTransactionsFromV1", connection))
            {
                // stored procedure to be executed
                command.CommandType = CommandType.StoredProcedure;

                // Stored procedure parameter
                command.Parameters.Add(new SqlParameter("@Start", StartTimeUtc));

                // Open the Database Connection
                connection.Open();
                // All three result sets come from this one reader, so they must be read in order
                // with NextResult between them.
                await using (SqlDataReader reader = command.ExecuteReader())
                {
                    _logger.LogDebug("-------------------------------------FIRST TABLE ROOTS");
                    while (reader.Read()) // First is the root!!
                    {
                        var record = new Dictionary<string, dynamic>();
                        for (int i = 0; i < reader.GetColumnSchema().Count; i++)
                        {
                            var columnName = reader.GetColumnSchema()[i].ColumnName;
                            // DateTime columns are written in the round-trip "o" format so the
                            // later parse keeps full precision. A NULL value becomes an empty
                            // string through DBNull's ToString, and an empty Timestamp then fails
                            // to parse.
                            var value = reader[i] is DateTime dateValue ? dateValue.ToString("o", System.Globalization.CultureInfo.InvariantCulture) : reader[i].ToString();
                            // Add throws if two columns share a name. That throw is outside the
                            // try below, so it ends the whole method.
                            record.Add(columnName, value);
                        }
                        // Only root rows are checked for a Timestamp column. A root row without
                        // one is dropped with no log entry.
                        if (record.ContainsKey("Timestamp"))
                        {
                            var LogTimeStr = record["Timestamp"];
                            bool parsed = DateTime.TryParse(LogTimeStr, System.Globalization.DateTimeFormatInfo.CurrentInfo,
                       System.Globalization.DateTimeStyles.AssumeUniversal, out DateTime result);
                            if (!parsed)
                            {
                                _logger.LogInformation($"ROOT {record["LogId"]} {record["Timestamp"]} not recognized  ");
                                continue;
                            }
                            var LogTime = result.ToUniversalTime();

                            // The test is strictly greater, so a row stamped exactly at
                            // StartTimeUtc is not queued. Passing the last queued time as the next
                            // start therefore does not add that row again.
                            if (LogTime > StartTimeUtc)
                            {
                                try
                                {
                                    // A resource constructor that throws costs only this row; the
                                    // catch logs it and the loop goes on.
                                    var root = new RootApiResource(record, LogTime, _rootService, _logger);
                                    var qe = new QueueElement(LogTime, root);
                                    queue.Add(qe);
                                    _logger.LogDebug($"ROOT {record["LogId"]} Sent on {LogTime} UTC - added to queue");

                                }
                                catch (Exception ex)
                                {
                                    _logger.LogError(ex, "adding to queue");
                                }
                            }
                        }
                    }

                    _logger.LogDebug("-------------------------------------SECOND TABLE  TGIs");
                    // If the procedure returns only the root set, NextResult is false and the TGI
                    // and task sections both do nothing.
                    if (reader.NextResult())
                    {
                        while (reader.Read()) // Second is the TGI
                        {
                            var record = new Dictionary<string, dynamic>();
                            for (int i = 0; i < reader.GetColumnSchema().Count; i++)
                            {
                                var columnName = reader.GetColumnSchema()[i].ColumnName;
                                var value = reader[i] is DateTime dateValue ? dateValue.ToString("o", System.Globalization.CultureInfo.InvariantCulture) : reader[i].ToString();
                                record.Add(columnName, value);
                            }

                            // Unlike the root set, TGI rows must have a Timestamp column. A
                            // missing one throws KeyNotFoundException outside the try and ends the
                            // method.
                            var LogTimeStr = record["Timestamp"];
                            bool parsed = DateTime.TryParse(LogTimeStr, System.Globalization.DateTimeFormatInfo.CurrentInfo,
                       System.Globalization.DateTimeStyles.AssumeUniversal, out DateTime result);
                            if (!parsed)
                            {
                                _logger.LogInformation($"ROOT {record["LogId"]} {record["Timestamp"]} not recognized  ");
                                continue;
                            }

                            var LogTime = result.ToUniversalTime();
                            // TGI and task rows that fail the time check are logged at debug
                            // level. Root rows that fail it are skipped without a log entry.
                            if (LogTime > StartTimeUtc)
                            {
                                try
                                {
                                    var tgiResource = new TgiApiResource(record, LogTime, _taskService, _logger);
                                    var qe = new QueueElement(LogTime, tgiResource);
                                    queue.Add(qe);
                                    _logger.LogDebug($"TGI Sent on {LogTime} UTC - added to queue");
                                }
                                catch (Exception ex)
                                {
                                    _logger.LogError(ex, "adding to queue 2nd TGI");
                                }
                            }
                            else
                                _logger.LogDebug($"TGI Sent on {LogTime} UTC - NOT added to queue {StartTimeUtc} ");
                        }

                    }

                    _logger.LogDebug("------------------------------------- TABLE  3 Tasks");
                    // Reached only after the TGI set; if there is no third set, no tasks are
                    // added.
                    if (reader.NextResult())
                    {
                        while (reader.Read()) // THird is the tasks
                        {
                            var record = new Dictionary<string, dynamic>();
                            for (int i = 0; i < reader.GetColumnSchema().Count; i++)
                            {
                                var columnName = reader.GetColumnSchema()[i].ColumnName;
                                var value = reader[i] is DateTime dateValue ? dateValue.ToString("o", System.Globalization.CultureInfo.InvariantCulture) : reader[i].ToString();
                                record.Add(columnName, value);
                            }

                            // As with TGIs, a missing Timestamp column throws here and stops the
                            // method.
                            var LogTimeStr = record["Timestamp"];
                            bool parsed = DateTime.TryParse(LogTimeStr, System.Globalization.DateTimeFormatInfo.CurrentInfo,
                       System.Globalization.DateTimeStyles.AssumeUniversal, out DateTime result);
                            if (!parsed)
                            {
                                _logger.LogInformation($"ROOT {record["LogId"]} {record["Timestamp"]} not recognized  ");
                                continue;
                            }

                            var LogTime = result.ToUniversalTime();
                            if (LogTime > StartTimeUtc)
                            {
                                try
                                {
                                    // Task resources share _taskService with TGI resources.
                                    var taskResource = new TaskApiResource(record, LogTime, _taskService, _logger);
                                    var qe = new QueueElement(LogTime, taskResource);
                                    queue.Add(qe);
                                    _logger.LogDebug($"TASK Sent on {LogTime} UTC - added to queue");
                                }
                                catch (Exception ex)
                                {
                                    _logger.LogError(ex, "Adding to Qqueue Tasks");
                                }
                            }
                            else
                                _logger.LogDebug($"TASK Sent on {LogTime} UTC - NOT added to queue {StartTimeUtc} ");
                        }
                    }
                }
            }
        }
    }
}
