/*
 * Carries the trimmed contents of one XML file, its write time and its source folder id; sending
 * passes contents and id to RootService.SendXML.
 */
using WELSAVANLogger;

namespace XMLReader.Models.Resources
{
	public class XmlResource : IMESFResource
	{
		private string _xmlContent;
		private DateTime _timestampUtc;
		private string _sourceId;
		private Services.RootService _rootService;
		private ILogger _logger;

		public XmlResource(DateTime timestampUtc, string xmlContent, string sourceId, Services.RootService rootService, ILogger logger)
		{
			_timestampUtc = timestampUtc;
			_xmlContent = xmlContent;
			_sourceId = sourceId;
			_rootService = rootService;
			_logger = logger;
		}

		public DateTime GetTimestampUtc() => _timestampUtc;

		public async Task<APIResponse> SendRequest()
		{
			return await _rootService.SendXML(_xmlContent, _sourceId);
		}

		/// <summary>
		/// Only the timestamp and contents are printed; the source id is left out of this line.
		/// </summary>
		public override string ToString() => $"XML        {GetTimestampUtc()} {_xmlContent}";
	}
}
