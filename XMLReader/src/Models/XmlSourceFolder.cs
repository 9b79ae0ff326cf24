using Microsoft.Extensions.Configuration;

namespace XMLReader.Models
{
	/// <summary>
	/// An XML source folder configured under XML:SourceFolders, identified by a stable id.
	///
	/// Identifying the folder by id (and not by path) avoids hard coding paths that change
	/// between environments.
	/// </summary>
	public class XmlSourceFolder
	{
		/// <summary>
		/// Logged when no usable folder is configured.
		/// </summary>
		public const string NotConfiguredMessage = "No XML source folders configured. XML:SourceFolders must be a list of objects with id, name and path. The old format, a list of plain paths, binds to nothing and is no longer supported. Check appsettings.json on this machine.";

		public string? Id { get; set; }
		public string? Name { get; set; }
		public string? Path { get; set; }

		public static List<XmlSourceFolder> ReadFrom(IConfiguration configuration)
		{
			// Binds to an array of objects; entries that are plain strings bind to nothing.
			var folders = configuration.GetSection("XML").GetSection("SourceFolders").Get<XmlSourceFolder[]>();

			// Entries without a path are dropped; an empty id falls back to the path, and an empty
			// name to the id, then the path.
			return (folders ?? Array.Empty<XmlSourceFolder>())
				.Where(x => x is not null && !string.IsNullOrWhiteSpace(x.Path))
				.Select(x => new XmlSourceFolder
				{
					Id = string.IsNullOrWhiteSpace(x.Id) ? x.Path : x.Id,
					Name = string.IsNullOrWhiteSpace(x.Name) ? (string.IsNullOrWhiteSpace(x.Id) ? x.Path : x.Id) : x.Name,
					Path = x.Path,
				})
				.ToList();
		}
	}
}
