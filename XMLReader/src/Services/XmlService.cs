using System.Collections.Concurrent;
using System.Data;
using XMLReader.Models;

namespace XMLReader.Services
{
	/// <summary>
	/// Reads configured source folders and turns new XML files into queue elements; a folder that
	/// fails is reported in its result, not thrown.
	/// </summary>
	public class XmlService
	{
		/// <summary>
		/// With a one second delay per check, a locked file is waited on for about ten seconds
		/// before it is skipped.
		/// </summary>
		private const int MaxLockedFileChecks = 10;

		/// <summary>
		/// Files skipped because they stayed locked; the next read takes them again even when the
		/// window has moved past their write time.
		/// </summary>
		private readonly ConcurrentDictionary<string, bool> _lockedFiles = new();

		private readonly ILogger<XmlService> _logger;
		private readonly IConfiguration _configuration;
		private readonly RootService _rootService;

		public XmlService(ILogger<XmlService> log, IConfiguration configuration, RootService rootService)
		{
			_logger = log;
			_configuration = configuration;
			_rootService = rootService;
		}

		/// <summary>
		/// This function reads any files in 1 directory that were written after a timestamp and collects them as queue elements.
		/// </summary>
		/// <param name="fromUtc">The date and time after which the files were written</param>
		/// <param name="source">The XML source folder to read, identified by id, name and path</param>
		/// <returns>Information about the outcome of the read: whether the folder could be read and the new files that were found</returns>
		public async Task<XmlSourceReadResult> ReadFilesFromDirectory(DateTime fromUtc, XmlSourceFolder source)
		{
			var result = new XmlSourceReadResult
			{
				Source = source,
				IsReadable = true,
			};

			try
			{
				var directory = new DirectoryInfo(source.Path);
				// Only files written strictly after fromUtc are taken, so a file stamped exactly
				// at fromUtc is not picked up again. A file left locked in an earlier read is taken too.
				var files = directory.GetFiles("*.xml").Where(x => x.LastWriteTimeUtc > fromUtc || _lockedFiles.ContainsKey(x.FullName)).ToArray();

				foreach (var fileInfo in files)
				{
					var isUnlocked = await WaitUntilUnlocked(fileInfo);

					if (isUnlocked)
					{
						// Reading happens only after the lock check; a file that is locked again
						// by now throws here and marks the whole folder unreadable for this pass.
						var fileContents = File.ReadAllText(fileInfo.FullName);
						var timestampUtc = fileInfo.LastWriteTimeUtc;
						// The write time, not the read time, becomes the element timestamp.
						var xmlRes = new Models.Resources.XmlResource(timestampUtc, fileContents.Trim(), source.Id, _rootService, _logger);
						var queueElement = new QueueElement(timestampUtc, xmlRes);

						result.Elements.Add(queueElement);
						_lockedFiles.TryRemove(fileInfo.FullName, out _);

						_logger.LogDebug($"XML Sent on {timestampUtc} UTC - {fileInfo.Name} added to queue");
					}
					else
					{
						_lockedFiles[fileInfo.FullName] = true;
					}
				}
			}
			catch (Exception ex)
			{
				result.IsReadable = false;
				// Only a short category goes into the result; the full exception is written to the
				// log.
				result.Error = Sanitize(ex);

				_logger.LogError($"{ex} - {fromUtc} - {source.Path}");
			}

			return result;
		}

		/// <summary>
		/// Reads all configured XML source folders at the same time, adding the new xml files to the queue
		/// </summary>
		/// <param name="fromUtc">The date and time after which the files were written</param>
		/// <param name="queue">The queue to read files to</param>
		/// <returns>The outcome of reading each configured source folder</returns>
		public async Task<List<XmlSourceReadResult>> ReadFilesAndQueue(DateTime fromUtc, List<QueueElement> queue)
		{
			var folders = this.GetXmlsFolders();

			// Folders are read concurrently; results come back in the same order as the configured
			// folders.
			var sourceResults = await Task.WhenAll(folders.Select(source => ReadFilesFromDirectory(fromUtc, source)));

			// Elements are appended to the caller's queue only after every folder has finished, so
			// one slow folder delays all of them.
			foreach (var sourceResult in sourceResults)
				queue.AddRange(sourceResult.Elements);

			return sourceResults.ToList();
		}

		private async Task<bool> WaitUntilUnlocked(FileInfo fileInfo)
		{
			for (var check = 0; check < MaxLockedFileChecks; check++)
			{
				if (!FileIsLocked(fileInfo.FullName))
				{
					return true;
				}

				_logger.LogDebug("File " + fileInfo.Name + " is locked!");

				await Task.Delay(TimeSpan.FromSeconds(1));
			}

			// One last check after the final wait, so a file freed during the last delay is still
			// taken.
			if (FileIsLocked(fileInfo.FullName))
			{
				_logger.LogWarning($"File {fileInfo.Name} still locked after {MaxLockedFileChecks} checks, left for the next loop");
				return false;
			}

			return true;
		}

		private static bool FileIsLocked(string filePath)
		{
			// A missing file counts as unlocked, so a file deleted meanwhile fails later at read
			// time.
			if (!File.Exists(filePath)) return false;

			try
			{
				// Any failure to open for reading is treated as locked.
				using var _ = File.OpenRead(filePath);

				return false;
			}
			catch { }

			return true;
		}

		/// <summary>
		/// IOException is matched after DirectoryNotFoundException because the latter derives from
		/// it.
		/// </summary>
		private static string Sanitize(Exception exception) => exception switch
		{
			DirectoryNotFoundException => "Folder not found",
			UnauthorizedAccessException => "Access denied",
			IOException => "Folder could not be read",
			_ => "Folder check failed",
		};

		/// <summary>
		/// Retrieves XML source folders from Configuration.
		/// </summary>
		public List<XmlSourceFolder> GetXmlsFolders()
		{
			var folders = XmlSourceFolder.ReadFrom(_configuration);

			if (folders.Count == 0)
			{
				// Do NOT fall back to an empty path: leave the sources list empty so the queue can still drain.
				_logger.LogError(XmlSourceFolder.NotConfiguredMessage);
			}

			return folders;
		}
	}
}
