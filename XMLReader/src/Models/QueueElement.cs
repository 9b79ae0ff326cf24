/*
 * Holds one queued resource with a timestamp; XmlService sets both from the same file write time.
 */
using WELSAVANLogger;
using XMLReader.Models.Resources;

namespace XMLReader.Models
{
	public class QueueElement
	{
		public DateTime timestamp { get; set; }
		public IMESFResource Resource { get; set; }

		public QueueElement(DateTime timestamp, IMESFResource resource)
		{
			this.timestamp = timestamp;
			Resource = resource;
		}
	}
}
