using System.Runtime.CompilerServices;
using Microsoft.Extensions.Configuration;
using ConfigurationManager = Microsoft.Extensions.Configuration.ConfigurationManager;

namespace WELSAVAN.Core.ServiceDefaults;

/// <summary>One <c>${NAME}</c> placeholder reference that could not be expanded, with the key that holds it.</summary>
public sealed record MissingConfigurationVariable(string Key, string VariableName)
{
    /// <summary>
    /// Both exception messages are built by joining these strings, so changing this text changes
    /// the startup error output.
    /// </summary>
    public override string ToString() => $"Configuration variable '{VariableName}' is not set (referenced by {Key})";
}

/// <summary>Startup failed because <c>${NAME}</c> configuration placeholders could not be resolved.</summary>
public sealed class MissingConfigurationVariablesException : Exception
{
    public MissingConfigurationVariablesException(IReadOnlyList<MissingConfigurationVariable> missing)
        : base(BuildMessage(missing))
    {
        // The list is kept as passed.
        Missing = missing;
    }

    /// <summary>Every unresolved reference with the configuration key it was found in.</summary>
    public IReadOnlyList<MissingConfigurationVariable> Missing { get; }

    /// <summary>One-line form of the message.</summary>
    internal string SingleLineMessage =>
        $"{Missing.Count} configuration variable reference(s) could not be resolved: {string.Join("; ", Missing)}";

    /// <summary>
    /// Multi-line form with one indented reference per line: a "2 configuration variable
    /// reference(s) could not be resolved:" header, then two "  Configuration variable ..." lines.
    /// </summary>
    private static string BuildMessage(IReadOnlyList<MissingConfigurationVariable> missing) =>
        $"{missing.Count} configuration variable reference(s) could not be resolved:{Environment.NewLine}" +
        string.Join(Environment.NewLine, missing.Select(m => $"  {m}"));
}
