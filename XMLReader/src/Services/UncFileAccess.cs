using XMLReader.Models;

namespace XMLReader.Services
{
	/// <summary>
	/// Access to the XML source folders, local or UNC shares (\\server\share\folder).
	/// </summary>
	public class UncFileAccess
	{
		/// <summary>
		/// Checked at start-up for each configured source: its path must be fully qualified (a drive,
		/// root or UNC path), since a relative path would depend on the service's working folder.
		/// Whether the folder can be read is reported per loop, not checked here.
		/// </summary>
		public static void Validate(XmlSourceFolder source)
		{
			if (!System.IO.Path.IsPathFullyQualified(source.Path))
				throw new InvalidOperationException($"XML source '{source.Id}': path '{source.Path}' is not a full local or UNC path.");
		}
	}
}
