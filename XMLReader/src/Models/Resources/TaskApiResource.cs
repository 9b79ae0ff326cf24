/*
 * Wraps a keyed message and its timestamp for the queue; sending forwards the whole message to
 * TaskService.PerformTask, and ToString renders a TASK line of every key=value pair.
 */
using WELSAVANLogger;
using XMLReader.Services;

namespace XMLReader.Models.Resources
{
	public class TaskApiResource : IMESFResource
	{
		private DateTime _timestampUtc;
		private Dictionary<string, object> _message;
		private TaskService _taskService;
		private ILogger _logger;

		public TaskApiResource(Dictionary<string, object> message, DateTime timestampUtc, TaskService taskService, ILogger logger)
		{
			_message = message;
			_taskService = taskService;
			_timestampUtc = timestampUtc;
			_logger = logger;
		}

		public DateTime GetTimestampUtc() => _timestampUtc;

		/// <summary>
		/// Send the task request
		/// </summary>
		public async Task<APIResponse> SendRequest()
		{
			return await _taskService.PerformTask(_message);
		}


		public override string ToString()
		{
			// The message must hold a LogId key, or this indexer throws; pairs follow in
			// dictionary enumeration order, each ending with " | ".
			string output = $"TASK {_message["LogId"]} {GetTimestampUtc()} - ";

			foreach (var item in _message)
			{
				output += item.Key + "=" + item.Value + " | ";
			}

			return output;
		}
	}
}
