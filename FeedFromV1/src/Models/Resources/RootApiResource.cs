/*
 * Wraps one key-value message and, when sent, routes it to one of two RootService calls depending
 * on its Root value. The timestamp is carried for the queue, and ToString renders the message for
 * logs.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using FeedFromV1.Services;
using Microsoft.Extensions.Logging;

namespace FeedFromV1.Models.Resources
{
    public class RootApiResource : IMESFResource
    {
        private DateTime _timestampUtc;
        private Dictionary<String, Object> _message;
        private RootService _rootService;
        private ILogger _logger;

        public RootApiResource(Dictionary<string, dynamic> message, DateTime timestampUtc, RootService rootService, ILogger logger)
        {
            _message = message;
            _timestampUtc = timestampUtc;
            _rootService = rootService;
            _logger = logger;
        }

        public DateTime GetTimestampUtc()
        {
            return _timestampUtc;
        }

        public async Task<APIResponse> SendRequest()
        {
           
            // A Root value containing EAF, such as "EAF2", creates a heat event; a missing Root
            // key or any other value changes root status. ContainsKey runs first so a missing key
            // never reaches the indexer.
            var shouldBeHeat = _message.ContainsKey("Root") && _message["Root"].ToString().Contains("EAF");

            return shouldBeHeat
                ? await _rootService.CreateHeatEvent(_message)
                : await _rootService.ChangeRootStatus(_message);
        }

        public override string ToString()
        {
            // Requires a LogId key; the indexer throws without one.
            string logMessage = String.Format("ROOT {0} ", _message["LogId"]) + GetTimestampUtc().ToString() + " - ";
            foreach (KeyValuePair<String, Object> logAttribute in _message)
            {
                logMessage += logAttribute.Key + "=" + logAttribute.Value + " | ";
            }
            return logMessage;
        }
    }
}
