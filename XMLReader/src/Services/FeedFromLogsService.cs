/*
 * Pulls logged transactions from the REF database and turns each recent row into a queued API
 * resource. ReadLogsAndQueue runs the stored procedure REF.GetTransactionsFromV1 and walks up to
 * three result sets in a fixed order: root rows, then TGI rows, then task rows. Every row is
 * flattened into a column-name-to-string dictionary and its Timestamp is read as UTC. Rows newer
 * than the given start time are wrapped in a QueueElement and appended to the caller's list. Root
 * resources are built with the injected RootService, TGI and task resources with the TaskService,
 * and a row that fails to build is logged and skipped.
 */
using Microsoft.Data.SqlClient;
using Serilog;
using System.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using XMLReader.Database;
using XMLReader.Models;
using XMLReader.Models.Resources;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Configuration;

namespace XMLReader.Services

{
    /// <summary>
    /// Holds only injected dependencies and no per-call state, so each ReadLogsAndQueue call works
    /// on its own connection and writes only into the list it is given.
    /// </summary>
    public class FeedFromLogsService {
        /// <summary>
        /// Source of the "REF" connection string, read at the start of each call.
        /// </summary>
        private readonly IConfiguration _configuration;
        private readonly ILogger<FeedFromLogsService> _logger;

        /// <summary>
        /// Passed into every TGI and task resource built from the second and third result sets.
        /// </summary>
        private TaskService _taskService;
        /// <summary>
        /// Passed only into root resources built from the first result set.
        /// </summary>
        private RootService _rootService;

        public FeedFromLogsService(
            IConfiguration configuration,
            ILogger<FeedFromLogsService> logger,
            TaskService taskService,
            RootService rootService) {
            _configuration = configuration;
            _logger = logger;
            _taskService = taskService;
            _rootService = rootService;
        }

        public async Task ReadLogsAndQueue(DateTime StartTimeUtc, List<QueueElement> queue)
        {

            // A new connection per call; the outermost finally disposes it even if the command or
            // reader fails.
            var connection = new SqlConnection(_configuration.GetConnectionString("REF"));
            try
            {
                // SP parameter "@Start" is a datetime for the oldest log that is wanted
                var command = new SqlCommand("REF.GetTransactionsFromV1", connection);
                try
                {
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    command.Parameters.Add(new SqlParameter("@Start", StartTimeUtc));


                    // Execute the command.
                    connection.Open();
                    // Reading is synchronous; only the disposals below are awaited.
                    var reader = command.ExecuteReader();
                    try
                    {
                        // These debug markers split the log output by result set.
                        _logger.LogDebug("-------------------------------------FIRST TABLE ROOTS");
                        // Read all the rows
                        while (reader.Read())
                        {

                            // Column names become keys, so a result set with two columns of the
                            // same name makes Add throw; that throw is outside the per-row try and
                            // ends the whole call.
                            Dictionary<string, dynamic> record = new Dictionary<string, dynamic>();
                            for (int index = 0; index < reader.GetColumnSchema().Count; index++)
                            {
                                string ColumnName = reader.GetColumnSchema()[index].ColumnName;
                                // A DBNull value becomes an empty string through ToString.
                                // DateTime columns use the round-trip "o" format so the Timestamp
                                // text parses back to the same instant; a value from SQL with
                                // unspecified Kind carries no offset, which lets AssumeUniversal
                                // below treat it as UTC.
                                var value = reader[index] is DateTime dateValue ? dateValue.ToString("o", System.Globalization.CultureInfo.InvariantCulture) : reader[index].ToString();  // to get it in Sting format - otherwise it is an ojbect
                                record.Add(ColumnName, value!);
                            }


                            // check for logTime is a valid and convert to UTC
                            if (record.ContainsKey("Timestamp"))
                            {
                                // With AssumeUniversal, text without an offset is taken as UTC and
                                // returned as local time, so a 10:00 stamp comes back as 12:00 on
                                // a UTC+2 host and ToUniversalTime restores 10:00. Text with an
                                // offset keeps that offset, and the current culture decides how
                                // text that is not ISO is read.
                                bool isValidDateTime = DateTime.TryParse(record["Timestamp"], System.Globalization.DateTimeFormatInfo.CurrentInfo,
                                                                     System.Globalization.DateTimeStyles.AssumeUniversal, out DateTime logTime);

                                if (!isValidDateTime)
                                {
                                    _logger.LogInformation($"ROOT {record["LogId"]} {record["Timestamp"]} not recognized  ");
                                    // An unparseable timestamp drops just this row and moves on to
                                    // the next.
                                    continue;
                                }

                                DateTime logTimeUtc = logTime.ToUniversalTime();

                                // The check is strict, so a row stamped exactly at StartTimeUtc is
                                // left out. Root rows with no Timestamp column never reach here,
                                // and root rows at or before the cut-off are dropped without any
                                // log, unlike the other two tables.
                                if (logTimeUtc > StartTimeUtc)
                                {
                                    // Only resource construction and queueing are guarded, so a
                                    // bad field costs one row, not the whole read.
                                    try // do just this one in case of errors in parsing the fields 
                                    {
                                        // Build the Resource - converted from Dictionary to the Object where assigns fields by name
                                        RootApiResource rootApiResource = new RootApiResource(record, logTimeUtc, _rootService, _logger);
                                        // Build the Queue Element for the queue
                                        QueueElement queueElement = new QueueElement(logTimeUtc, rootApiResource);
                                        queue.Add(queueElement);
                                        _logger.LogDebug($"ROOT {record["LogId"]} Sent on {logTimeUtc} UTC - added to queue");

                                    }
                                    catch (Exception ex) // log the errors
                                    {
                                        _logger.LogError(ex, "adding to queue");
                                    }
                                }

                            }
                        }
                        _logger.LogDebug("-------------------------------------SECOND TABLE  TGIs");
                        // NextResult returns false when the procedure produced only the root set,
                        // and then the TGI section is skipped.
                        if (reader.NextResult()) // table is to TGI API
                        {
                            while (reader.Read())
                            {
                                Dictionary<string, dynamic> record = new Dictionary<string, dynamic>();
                                for (int index = 0; index < reader.GetColumnSchema().Count; index++)
                                {
                                    string ColumnName = reader.GetColumnSchema()[index].ColumnName;
                                    var value = reader[index] is DateTime dateValue ? dateValue.ToString("o", System.Globalization.CultureInfo.InvariantCulture) : reader[index].ToString();  // to get it in Sting format - otherwise it is an ojbect
                                    record.Add(ColumnName, value!);
                                }
                                // check for logTime is a valid and convert to UTC
                                bool isValidDateTime = DateTime.TryParse(record["Timestamp"], System.Globalization.DateTimeFormatInfo.CurrentInfo, System.Globalization.DateTimeStyles.AssumeUniversal,
                                                        out DateTime logTime);

                                // This table and the task table index Timestamp directly, so each
                                // of their rows is expected to carry that column; the skip log
                                // below also reads LogId.
                                if (!isValidDateTime)
                                {
                                    _logger.LogInformation($"ROOT {record["LogId"]} {record["Timestamp"]} not recognized  ");
                                    continue;
                                }

                                DateTime logTimeUtc = logTime.ToUniversalTime();

                                // Same strict cut-off as the root table, but rows at or before it
                                // are logged at debug level before being left out.
                                if (logTimeUtc > StartTimeUtc)
                                {
                                    // TGI resources take the TaskService, not the RootService.
                                    try // do just this one in case of errors in parsing the fields 
                                    {
                                        // Build the Resource - converted from Dictionary to the Object where assigns fields by name
                                        TgiApiResource tgiResource = new TgiApiResource(record, logTimeUtc, _taskService, _logger);
                                        // Build the Queue Element for the queue
                                        QueueElement queueElement = new QueueElement(logTimeUtc, tgiResource);

                                        queue.Add(queueElement);

                                        _logger.LogDebug($"TGI Sent on {logTimeUtc} UTC - added to queue");

                                    }
                                    catch (Exception ex) // log the errors
                                    {
                                        _logger.LogError(ex, "adding to queue 2nd TGI");

                                    }
                                }
                                else
                                {
                                    _logger.LogDebug($"TGI Sent on {logTimeUtc} UTC - NOT added to queue {StartTimeUtc} ");
                                }

                            }

                        }
                        _logger.LogDebug("------------------------------------- TABLE  3 Tasks");
                        // If there was no TGI set this also returns false, so the task section is
                        // skipped as well.
                        if (reader.NextResult()) // table is to Task API
                        {
                            while (reader.Read())
                            {
                                Dictionary<string, dynamic> record = new Dictionary<string, dynamic>();
                                for (int index = 0; index < reader.GetColumnSchema().Count; index++)
                                {
                                    string ColumnName = reader.GetColumnSchema()[index].ColumnName;
                                    var value = reader[index] is DateTime dateValue ? dateValue.ToString("o", System.Globalization.CultureInfo.InvariantCulture) : reader[index].ToString();  // to get it in Sting format - otherwise it is an ojbect
                                    record.Add(ColumnName, value!);
                                }
                                // check for logTime is a valid and convert to UTC
                                bool isValidDateTime = DateTime.TryParse(record["Timestamp"], System.Globalization.DateTimeFormatInfo.CurrentInfo, System.Globalization.DateTimeStyles.AssumeUniversal,
                                                        out DateTime logTime);

                                if (!isValidDateTime)
                                {
                                    _logger.LogInformation($"ROOT {record["LogId"]} {record["Timestamp"]} not recognized  ");
                                    continue;
                                }

                                DateTime logTimeUtc = logTime.ToUniversalTime();

                                // Task rows use the same filter and per-row error handling as TGI
                                // rows; only the resource type built differs.
                                if (logTimeUtc > StartTimeUtc)
                                {
                                    try // do just this one in case of errors in parsing the fields 
                                    {
                                        // Build the Resource - converted from Dictionary to the Object where assigns fields by name
                                        TaskApiResource taskResource = new TaskApiResource(record, logTimeUtc, _taskService, _logger);
                                        // Build the Queue Element for the queue
                                        QueueElement queueElement = new QueueElement(logTimeUtc, taskResource);

                                        //insert into the queue the QueueElement
                                        queue.Add(queueElement);

                                        _logger.LogDebug($"TASK Sent on {logTimeUtc} UTC - added to queue");

                                    }
                                    catch (Exception ex) // log the errors
                                    {
                                        _logger.LogError(ex, "Adding to Qqueue Tasks");

                                    }
                                }
                                else
                                {
                                    _logger.LogDebug($"TASK Sent on {logTimeUtc} UTC - NOT added to queue {StartTimeUtc} ");
                                }
                            }

                        }
                    }
                    finally
                    {
                        // The reader is disposed first, then the command, then the connection,
                        // each in its own finally so a failure at one stage still releases the
                        // outer objects.
                        await reader.DisposeAsync();
                    }
                }
                finally
                {
                    // Runs after the reader's finally, whether reading succeeded or not.
                    await command.DisposeAsync();
                }
            }
            finally
            {
                // Last to be released, once the command and reader are gone.
                await connection.DisposeAsync();
            }


        }
    }

}
