/*
 * Wraps a keyed message and its timestamp so it can be queued and later sent through RootService,
 * which call being chosen by the message's Root value.
 */
using WELSAVANLogger;
using XMLReader.Services;

namespace XMLReader.Models.Resources
{
	public class RootApiResource : IMESFResource
	{
		private DateTime _timestampUtc;
		private Dictionary<string, object> _message;
		private RootService _rootService;
		private ILogger _logger;

		public RootApiResource(Dictionary<string, object> message, DateTime timestampUtc, RootService rootService, ILogger logger)
		{
			_message = message;
			_timestampUtc = timestampUtc;
			_rootService = rootService;
			_logger = logger;
		}

		public DateTime GetTimestampUtc() => _timestampUtc;

		/// <summary>
		/// Send a request depending on the Root type
		/// </summary>
		public async Task<APIResponse> SendRequest()
		{
			// A Root value containing EAF, such as "EAF2", creates a heat event; a missing Root
			// key or any other value falls through to a status change.
			if (_message.ContainsKey("Root") && _message["Root"].ToString().Contains("EAF"))
			{
				return await _rootService.CreateHeatEvent(_message);
			}

			return await _rootService.ChangeRootStatus(_message);
		}


		public override string ToString()
		{
			string output = $"ROOT {_message["LogId"]} {GetTimestampUtc()} - ";

			foreach (var item in _message)
			{
				output += item.Key + "=" + item.Value + " | ";
			}

			return output;
		}
	}
}
