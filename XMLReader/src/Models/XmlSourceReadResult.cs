namespace XMLReader.Models
{
	/// <summary>
	/// The outcome of trying to read new xml files from one configured source folder.
	///
	/// A folder that cannot be read is reported here, instead of being left as an exception,
	/// so the other source folders are still read.
	/// </summary>
	public class XmlSourceReadResult
	{
		/// <summary>
		/// Always set by the reader; null! only silences the nullable warning.
		/// </summary>
		public XmlSourceFolder Source { get; set; } = null!;
		public bool IsReadable { get; set; }
		public string? Error { get; set; }
		/// <summary>
		/// Empty when the folder is unreadable or has no new files.
		/// </summary>
		public List<QueueElement> Elements { get; set; } = new();
	}
}
