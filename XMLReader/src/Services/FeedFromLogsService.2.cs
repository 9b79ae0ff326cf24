/*
 * Reads change records since a given UTC instant from the REF.GetTransactionsFromV1 stored
 * procedure and appends queue entries to a list owned by the caller. The procedure can return up
 * to three result sets, read in order: roots, then TGIs, then tasks. Each row becomes a dictionary
 * of column name to string, and its Timestamp is parsed as UTC. Rows strictly newer than the start
 * are wrapped in the matching API resource and added to the list as a QueueElement. A row whose
 * resource fails to build is logged and skipped, and reading goes on.
 */
using Microsoft.Data.SqlClient;
using XMLReader.Models;
using XMLReader.Models.Resources;

namespace XMLReader.Services
{
    public class FeedFromLogsService
    {
        private readonly IConfiguration _configuration;
        private readonly ILogger<FeedFromLogsService> _logger;
        /// <summary>
        /// Given to the TGI and task resources; _rootService goes only to root resources.
        /// </summary>
        private TaskService _taskService;
        private RootService _rootService;
        /// <summary>
        /// Only stores the injected dependencies; no database work happens until ReadLogsAndQueue
        /// runs.
        /// </summary>
        public FeedFromLogsService(IConfiguration configuration, ILogger<FeedFromLogsService> logger, TaskService taskService, RootService rootService ) { 
        
            _configuration = configuration;
            _logger = logger;
            _taskService = taskService;
            _rootService = rootService;
       

        }
        /// <summary>
        /// Appends to queue in reader order, set by set, and never sorts it or removes entries. The
        /// same StartTimeUtc is sent to the procedure and used again below to drop rows at or
        /// before it.
        /// </summary>
        public async Task ReadLogsAndQueue(DateTime StartTimeUtc, List<QueueElement> queue)
        {
            string ConnectionString = _configuration.GetConnectionString("REF");
            // The connection, command and reader are declared with await using, so they are
            // disposed in reverse order when the method ends.
            await using SqlConnection connection = new SqlConnection(ConnectionString);
            {
                await using SqlCommand command = new SqlCommand("REF.GetTransactionsFromV1", connection);
                {
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    command.Parameters.Add(new SqlParameter("@Start", StartTimeUtc));
                    // The connection must be open before ExecuteReader, which throws on a closed
                    // connection.
                    connection.Open();
                    await using (SqlDataReader reader = command.ExecuteReader())
                    {


                        // First result set: root records.
                        _logger.LogDebug("-------------------------------------FIRST TABLE ROOTS");
                        while (reader.Read())
                        {
                            // A new dictionary is built for each row, and every value stored is a
                            // string. DBNull cells become empty strings through ToString. A
                            // duplicate column name makes Add throw ArgumentException.
                            Dictionary<string, dynamic> row = new Dictionary<string, dynamic>();
                            for (int colNum = 0; colNum < reader.GetColumnSchema().Count; colNum++)
                            {
                                var columnName = reader.GetColumnSchema()[colNum].ColumnName;
                                // DateTime cells are written in the round-trip "o" format. An
                                // Unspecified-kind value then has no offset, so the parse below
                                // treats it as UTC.
                                var cellValue = reader[colNum] is DateTime dateValue ? dateValue.ToString("o", System.Globalization.CultureInfo.InvariantCulture) : reader[colNum].ToString();
                                row.Add(columnName, cellValue);
                            }

                            // Only this first set checks for the Timestamp column. The later sets
                            // read row["Timestamp"] directly, so there the column must exist.
                            if (row.ContainsKey("Timestamp"))
                            {

                                {

                                    // With AssumeUniversal, a string without an offset is read as
                                    // UTC. TryParse then returns the value in local time, which is
                                    // why it is converted back with ToUniversalTime.
                                    bool success = DateTime.TryParse(row["Timestamp"], System.Globalization.DateTimeFormatInfo.CurrentInfo, System.Globalization.DateTimeStyles.AssumeUniversal, out DateTime ParsedDate);
                                    if (!success)
                                    {
                                        // This message reads row["LogId"], so an unparsable
                                        // timestamp also needs a LogId column.
                                        _logger.LogInformation($"ROOT {row["LogId"]} {row["Timestamp"]} not recognized  ");
                                    }
                                    else
                                    {
                                        DateTime utcDate = ParsedDate.ToUniversalTime();
                                        // Strictly greater, so a row stamped exactly at
                                        // StartTimeUtc is skipped. DateTime comparison looks at
                                        // ticks, not Kind, so StartTimeUtc is compared as if it
                                        // were UTC.
                                        if (utcDate > StartTimeUtc)
                                            try
                                            {


                                                // If the resource constructor throws, the catch
                                                // below logs the error and drops only this row; the
                                                // read loop continues.
                                                RootApiResource rootApiResource = new RootApiResource(row, utcDate, _rootService, _logger);

                                                // The entry carries the UTC timestamp, so a consumer
                                                // can order entries from different sets by time.
                                                QueueElement queueElement = new QueueElement(utcDate, rootApiResource);
                                                queue.Add(queueElement);
                                                _logger.LogDebug($"ROOT {row["LogId"]} Sent on {utcDate} UTC - added to queue");
                                            }
                                            catch (Exception e)
                                            {
                                                _logger.LogError(e, "adding to queue");

                                            }
                                    }
                                }
                            }

                        }


                        _logger.LogDebug("-------------------------------------SECOND TABLE  TGIs");
                        // NextResult moves to the TGI set. If there is none, this block is
                        // skipped, and the third NextResult also returns false, so nothing more is
                        // read.
                        if (reader.NextResult())
                        {
                            while (reader.Read())
                            {
                                // Converts each row to strings the same way as the first set.
                                Dictionary<string, dynamic> row = new Dictionary<string, dynamic>();
                                for (int colNum = 0; colNum < reader.GetColumnSchema().Count; colNum++)
                                {
                                    var columnName = reader.GetColumnSchema()[colNum].ColumnName;
                                    var cellValue = reader[colNum] is DateTime dateValue ? dateValue.ToString("o", System.Globalization.CultureInfo.InvariantCulture) : reader[colNum].ToString();
                                    row.Add(columnName, cellValue);
                                }
                                {

                                    // Unlike the first set, this one does not check for Timestamp
                                    // before parsing it.
                                    bool success = DateTime.TryParse(row["Timestamp"], System.Globalization.DateTimeFormatInfo.CurrentInfo, System.Globalization.DateTimeStyles.AssumeUniversal, out DateTime ParsedDate);
                                    if (!success)
                                    {
                                        _logger.LogInformation($"ROOT {row["LogId"]} {row["Timestamp"]} not recognized  ");
                                    }
                                    else
                                    {


                                        // Same local-to-UTC step as in the root set.
                                        DateTime utcDate = ParsedDate.ToUniversalTime();
                                        if (utcDate > StartTimeUtc)
                                            try
                                            {

                                                // TGI resources are built with the task service, not
                                                // the root service.
                                                TgiApiResource tgiApiResource = new TgiApiResource(row, utcDate, _taskService, _logger);

                                                QueueElement queueElement = new QueueElement(utcDate, tgiApiResource);

                                                queue.Add(queueElement);
                                                _logger.LogDebug($"TGI Sent on {utcDate} UTC - added to queue");
                                            }
                                            catch (Exception e)
                                            {
                                                _logger.LogError(e, "adding to queue 2nd TGI");

                                            }
                                        else
                                            _logger.LogDebug ($"TGI Sent on {utcDate} UTC - NOT added to queue {StartTimeUtc} ");

                                    }
                                }
                            }
                        }



                        _logger.LogDebug("------------------------------------- TABLE  3 Tasks");

                        // Third result set: task records, read only after the TGI set has been
                        // used up.
                        if (reader.NextResult())
                        {
                            while (reader.Read())
                            {
                                Dictionary<string, dynamic> row = new Dictionary<string, dynamic>();
                                for (int colNum = 0; colNum < reader.GetColumnSchema().Count; colNum++)
                                {
                                    var columnName = reader.GetColumnSchema()[colNum].ColumnName;
                                    var cellValue = reader[colNum] is DateTime dateValue ? dateValue.ToString("o", System.Globalization.CultureInfo.InvariantCulture) : reader[colNum].ToString();
                                    row.Add(columnName, cellValue);
                                }
                                {

                                    // Parsed and filtered by the same rules as the other two sets.
                                    bool success = DateTime.TryParse(row["Timestamp"], System.Globalization.DateTimeFormatInfo.CurrentInfo, System.Globalization.DateTimeStyles.AssumeUniversal, out DateTime ParsedDate);
                                    if (!success)
                                    {
                                        _logger.LogInformation($"ROOT {row["LogId"]} {row["Timestamp"]} not recognized  ");
                                    }
                                    else
                                    {


                                        DateTime utcDate = ParsedDate.ToUniversalTime();
                                        if (utcDate > StartTimeUtc)
                                            try
                                            {

                                                // Task resources get the same task service as the
                                                // TGI resources.
                                                TaskApiResource taskApiResource = new TaskApiResource(row, utcDate, _taskService, _logger);

                                                QueueElement queueElement = new QueueElement(utcDate, taskApiResource);




                                                // Reaching this line means the constructor
                                                // succeeded; a failure is handled by the catch below
                                                // and the row is dropped.
                                                queue.Add(queueElement);
                                                _logger.LogDebug($"TASK Sent on {utcDate} UTC - added to queue");
                                            }
                                            catch (Exception e)
                                            {
                                                _logger.LogError(e, "Adding to Qqueue Tasks");

                                            }
                                        else
                                            _logger.LogDebug($"TASK Sent on {utcDate} UTC - NOT added to queue {StartTimeUtc} ");

                                    }
                                }
                            }
                        }

                    }
                }
            }

        }
}
}
