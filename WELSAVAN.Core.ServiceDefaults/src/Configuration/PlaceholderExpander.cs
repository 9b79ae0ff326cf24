using System.Text.RegularExpressions;

namespace WELSAVAN.Core.ServiceDefaults.Configuration;

/// <summary>
/// Variable-expansion engine. Supports <c>${word}</c> (expanded via the resolver) and <c>$${word}</c> (escape,
/// emitted as the literal <c>${word}</c>). An unknown or empty <c>${word}</c> stays as the original reference and is
/// reported through <c>missing</c>, so callers can fail loudly without silently expanding a placeholder to empty.
/// </summary>
internal static partial class PlaceholderExpander
{
    /// <summary>
    /// Group 1 marks the $$ escape and group 2 is the name. Names must start with a letter or
    /// underscore, so "${1X}" or "${A-B}" stay as text and are never reported.
    /// </summary>
    [GeneratedRegex(@"\$(\$)?\{([A-Za-z_][A-Za-z0-9_]*)\}", RegexOptions.CultureInvariant)]
    private static partial Regex TokenRegex();

    /// <summary>
    /// The ordinal Contains check skips the regex for values without "${".
    /// </summary>
    public static bool HasTokens(string? value) =>
        !string.IsNullOrEmpty(value) && value.Contains("${", StringComparison.Ordinal) && TokenRegex().IsMatch(value);

    public static string Expand(string value, Func<string, string?> resolver, out IReadOnlyList<string> missing)
    {
        List<string>? missingList = null;
        var expanded = TokenRegex().Replace(value, match =>
        {
            var name = match.Groups[2].Value;
            if (match.Groups[1].Success)
            {
                // "$${HOME}" becomes the literal "${HOME}" and is never resolved.
                return "${" + name + "}";
            }

            var replacement = resolver(name);
            // An empty value counts as missing, the same as an unset one.
            if (!string.IsNullOrEmpty(replacement))
            {
                return replacement;
            }

            missingList ??= new List<string>();
            // Each name is reported once per value, so "${A}/${A}" with A unset gives ["A"].
            if (!missingList.Contains(name, StringComparer.Ordinal))
            {
                missingList.Add(name);
            }

            // The unresolved token keeps its original text.
            return match.Value;
        });

        missing = missingList ?? (IReadOnlyList<string>)Array.Empty<string>();
        return expanded;
    }
}
