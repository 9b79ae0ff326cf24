/*
 * Wraps a key-value message whose sending is delegated entirely to TaskService.PerformTask. The
 * timestamp is only carried for callers, and ToString flattens every entry into one log line.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using FeedFromV1.Services;
using Microsoft.Extensions.Logging;

namespace FeedFromV1.Models.Resources
{
    public class TaskApiResource : IMESFResource
    {
        private DateTime _timestampUtc;
        private Dictionary<String, Object> _message;
        private TaskService _taskService;
        private ILogger _logger;

        public TaskApiResource(Dictionary<string, dynamic> message, DateTime timestampUtc, TaskService taskService, ILogger logger)
        {
            _message = message;
            _taskService = taskService;
            _timestampUtc = timestampUtc;
            _logger = logger;
        }

        public DateTime GetTimestampUtc()
        {
            return _timestampUtc;
        }

        public async Task<APIResponse> SendRequest()
        {
            return await _taskService.PerformTask(_message);
        }

        public override string ToString()
        {
            // Needs a LogId key, else the indexer throws. The timestamp is formatted with the
            // current culture, and each entry is appended as Key=Value followed by a bar
            // separator, e.g. "A=1 | B=2 | ".
            string logMessage = String.Format("TASK {0} ", _message["LogId"]) + GetTimestampUtc().ToString() + " - ";
            foreach (KeyValuePair<String, Object> logAttribute in _message)
            {
                logMessage += logAttribute.Key + "=" + logAttribute.Value + " | ";
            }
            return logMessage;
        }
    }
}
