/*
 * Queues a keyed message with its timestamp; sending hands the message to TaskService.CreateTGIs,
 * and ToString renders it as a TGI line of key=value pairs.
 */
using WELSAVANLogger;
using XMLReader.Services;

namespace XMLReader.Models.Resources
{
	public class TgiApiResource : IMESFResource
	{
		private DateTime _timestampUtc;
		private Dictionary<string, object> _message;
		private TaskService _taskService;
		private ILogger _logger;

		public TgiApiResource(Dictionary<string, object> message, DateTime timestampUtc, TaskService taskService, ILogger logger)
		{
			_message = message;
			_taskService = taskService;
			_timestampUtc = timestampUtc;
			_logger = logger;
		}

		public DateTime GetTimestampUtc() => _timestampUtc;

		/// <summary>
		/// Send the request that creates the TGIs
		/// </summary>
		public async Task<APIResponse> SendRequest()
		{
			return await _taskService.CreateTGIs(_message);
		}


		public override string ToString()
		{
			// LogId must be present in the message; otherwise the indexer throws before any pairs
			// are appended.
			string output = $"TGI {_message["LogId"]} {GetTimestampUtc()} - ";

			foreach (var item in _message)
			{
				output += item.Key + "=" + item.Value + " | ";
			}

			return output;
		}
	}
}
