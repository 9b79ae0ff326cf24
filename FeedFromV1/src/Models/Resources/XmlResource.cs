/*
 * Holds the text of one XML file and its last-write time, and on sending hands the raw string to
 * RootService.SendXML without parsing it here.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using FeedFromV1.Services;
using Microsoft.Extensions.Logging;

namespace FeedFromV1.Models.Resources
{
    public class XmlResource : IMESFResource
    {
        private string _xmlContent;
        private DateTime _timestampUtc;
        RootService _rootService;
        private ILogger _logger;

        public XmlResource(DateTime timestampUtc, string xmlContent, RootService rootService, ILogger logger)
        {
            _timestampUtc = timestampUtc;
            _xmlContent = xmlContent;
            _rootService = rootService;
            _logger = logger;
        }

        public DateTime GetTimestampUtc()
        {
            return _timestampUtc;
        }

        public async Task<APIResponse> SendRequest()
        {
            return await _rootService.SendXML(_xmlContent);
        }

        public override string ToString()
        {
            // Logs the whole XML content inline, so a long file produces an equally long log line.
            return $"XML        {GetTimestampUtc()} {_xmlContent}";
        }
    }
}
