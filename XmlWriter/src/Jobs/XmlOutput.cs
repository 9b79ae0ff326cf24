namespace XmlWriter.Jobs;

/// <summary>
/// One XML file one job wants written in a cycle.
/// </summary>
/// <param name="Folder">Folder to write into.</param>
/// <param name="FileName">One file name, no path.</param>
/// <param name="Content">File content, UTF-8.</param>
/// <param name="Context">Short note logged next to each write - what this output is.</param>
/// <param name="RewriteIfMissing">
/// Whether the file should be written again after it has disappeared from
/// disk although its content did not change. False for a file that is only
/// meant to exist while it is relevant (a <see cref="TundishCarAssignmentJob"/>
/// slot while a tundish is on it).
/// </param>
public record XmlOutput(
    string Folder,
    string FileName,
    string Content,
    string? Context = null,
    bool RewriteIfMissing = true);
