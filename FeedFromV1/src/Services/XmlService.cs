/*
 * Scans configured folders for XML files written after a cutoff and turns each into a queue
 * element wrapping an XmlResource. ReadFilesAndQueue reads every folder concurrently and appends
 * the results to the caller's list in folder order. ReadFilesFromDirectory waits out locked files
 * before reading them. A failure inside one folder is logged and ends that folder's scan early
 * without affecting the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using FeedFromV1.Models;
using FeedFromV1.Models.Resources;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace FeedFromV1.Services
{
    public class XmlService
    {
        private readonly ILogger<XmlService> _logger;
        private readonly IConfiguration _configuration;
        private RootService _rootService;

        public XmlService(ILogger<XmlService> log, IConfiguration configuration, RootService rootService)
        {
            _logger = log;
            _configuration = configuration;
            _rootService = rootService;
        }

        public async Task<List<QueueElement>> ReadFilesFromDirectory(DateTime fromUtc, string directory)
        {
            List<QueueElement> elements = new List<QueueElement>();
            try
            {
                var dirInfo = new DirectoryInfo(directory);

                // The comparison is strict, so a file last written exactly at fromUtc is skipped.
                var files = dirInfo.GetFiles("*.xml").Where(x => x.LastWriteTimeUtc > fromUtc).ToArray();

                foreach (FileInfo fileInfo in files)
                {
                    // Polls once per second with no limit, so a file held open by a writer stalls
                    // this folder until it is released.
                    while (FileIsLocked(fileInfo.FullName))
                    {
                        Console.WriteLine("File " + fileInfo.Name + " is locked!");
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }

                    string content = File.ReadAllText(fileInfo.FullName);

                    DateTime timestampUtc = new DateTime();
                    timestampUtc = fileInfo.LastWriteTimeUtc;

                    // Re-checks the cutoff after any wait; files failing it are logged and left
                    // out.
                    if (timestampUtc > fromUtc)
                    {
                        QueueElement element = new QueueElement(timestampUtc, new XmlResource(timestampUtc, content.Trim(), _rootService, _logger));
                        elements.Add(element);
                        _logger.LogDebug($"XML Sent on {timestampUtc} UTC - {fileInfo.Name} added to queue");
                    }
                    else
                    {
                        _logger.LogWarning("File " + fileInfo.Name + " not included");
                    }
                }
            }
            catch (Exception e)
            {
                // Elements gathered before the failure are still returned, for instance when a
                // file disappears after listing and ReadAllText throws.
                _logger.LogError($"{e} - {fromUtc} - {directory}");
            }
            return elements;
        }

        public async Task ReadFilesAndQueue(DateTime fromUtc, List<QueueElement> queue)
        {
            List<string> xmlsDirs = this.GetXmlsFolders();
            List<QueueElement>[] elementsLists = await Task.WhenAll(xmlsDirs.Select(async directory => await this.ReadFilesFromDirectory(fromUtc, directory)));
            foreach (List<QueueElement> elementsList in elementsLists)
            {
                queue.AddRange(elementsList);
            }
        }


        /// <summary>
        /// Treats any failure to open for reading as locked; a missing file counts as unlocked.
        /// </summary>
        private static Boolean FileIsLocked(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return false;
            }

            try
            {
                using (File.OpenRead(filePath))
                {
                    return false;
                }
            }
            catch
            {
            }

            return true;
        }

        private List<string> GetXmlsFolders()
        {
            // Expects XML:SourceFolders to be a string array; each entry becomes one concurrently
            // scanned directory.
            return _configuration.GetSection("XML").GetSection("SourceFolders").Get<string[]>().ToList();
        }
    }
}
