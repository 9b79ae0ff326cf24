/*
 * Decides for each output whether to write the file, remembering for each folder and file name
 * when it was last written, with which Context and content. WriteIfChanged skips a blank folder and
 * creates the folder if needed. It returns early when the Context matches the last write and the file
 * is still present (or gone, not to be rewritten, and its content unchanged), or when the destination
 * is known, present and byte-identical. Otherwise it writes
 * UTF-8 without a byte order mark and records the write. Every failure is logged and swallowed, so
 * one output never stops the others in the cycle.
 */
using System.Collections.Concurrent;
using System.Text;
using Microsoft.Extensions.Logging;
using XmlWriter.Jobs;

namespace XmlWriter.Helpers;

/// <summary>
/// Writes the per-cycle content of a job to its <see cref="XmlOutput"/>s,
/// rewriting only the ones whose content changed (compared byte for byte,
/// UTF-8). A file that no longer exists on disk is written again, unless its
/// output says not to (<see cref="XmlOutput.RewriteIfMissing"/>) and neither its Context nor its
/// content changed since the last write.
/// </summary>
public class XmlFileWriter
{
    /// <summary>
    /// A record, so two destinations with equal folder and file-name strings share one tracking
    /// entry. The string comparison is case-sensitive, so differently cased spellings of one path
    /// are tracked separately.
    /// </summary>
    private sealed record Destination(string Folder, string FileName)
    {
        public string Path => System.IO.Path.Combine(Folder, FileName);
    }

    private readonly ILogger _logger;

    /// <summary>
    /// Per destination (folder + file name): when it was last written, and the
    /// Context and content of that write. Only written from the worker's single job loop,
    /// but ConcurrentDictionary keeps the tracking safe if that ever changes.
    /// </summary>
    private readonly ConcurrentDictionary<Destination, (DateTime UtcTimeStamp, string? Context, string? Content)> _lastWritten = new();

    public XmlFileWriter(ILogger logger) => _logger = logger;

    /// <summary>Writes one output unless the file on disk is already up to date.</summary>
    public void WriteIfChanged(string jobName, XmlOutput output)
    {
        if (string.IsNullOrWhiteSpace(output.Folder))
        {
            _logger.LogError("{job}: skipping {fileName} - output folder is not configured", jobName, output.FileName);
            return;
        }

        try
        {
            // Make sure the folder exists before writing into it.
            Directory.CreateDirectory(output.Folder);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "{job}: cannot create {folder}", jobName, output.Folder);
            return;
        }

        var destination = new Destination(output.Folder, output.FileName);

        var path = destination.Path;
        var content = output.Content;
        // A destination counts as new when it has no entry, or when its recorded write time is
        // later than now, as after the system clock is set back. New destinations skip the byte
        // comparison below.
        var isNew = !_lastWritten.TryGetValue(destination, out var lastWritten) || lastWritten.UtcTimeStamp > DateTime.UtcNow;
        // A consumer may have deleted the file since the last cycle; a missing
        // file is written again when the output asks for it.
        var fileExists = FileExists(path);
        var context = output.Context;

        // The same context for a file that is still on disk (or gone, not to be rewritten, and with
        // the content last written) means nothing to do.
        if (context is not null && (fileExists || (!output.RewriteIfMissing && content == lastWritten.Content)) && context == lastWritten.Context)
        {
            _logger.LogDebug("{count}> {proc} duplicate context",
                isNew ? "New entry" : "Update", context);
            return;
        }

        if (!isNew && fileExists && FileContentEquals(path, content))
        {
            // Records the current Context when the stored entry has none, so later cycles with the
            // same Context return at the context check above.
            if (lastWritten.Context == null && context is not null) {
                _lastWritten[destination] = (lastWritten.UtcTimeStamp, context, lastWritten.Content);
            }
            _logger.LogDebug("{count}> {proc} no change",
                isNew ? "New entry" : "Update", context);
            return;
        }

        try
        {
            // UTF8Encoding(false) writes no byte order mark, which matches the bytes
            // FileContentEquals builds for its comparison.
            File.WriteAllText(path, content, new UTF8Encoding(false));
            _lastWritten[destination] = (DateTime.UtcNow, context, content);
            _logger.LogInformation("{count}> {proc}", isNew ? "New entry" : "Update", context);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "{job}: cannot write {path}", jobName, path);
        }
    }

    private static bool FileContentEquals(string path, string content)
    {
        try
        {
            var existing = File.ReadAllBytes(path);
            var expected = new UTF8Encoding(false).GetBytes(content);
            return existing.AsSpan().SequenceEqual(expected);
        }
        catch
        {
            // Unreadable file - treat as changed and let WriteAllText decide.
            return false;
        }
    }

    /// <summary>
    /// Whether the file is present and not empty - an empty or unreadable
    /// file counts as "not there", so it gets written again.
    /// </summary>
    private static bool FileExists(string path)
    {
        try
        {
            return File.Exists(path) && File.ReadAllBytes(path).Length > 0;
        }
        catch
        {
            return false;
        }
    }
}
