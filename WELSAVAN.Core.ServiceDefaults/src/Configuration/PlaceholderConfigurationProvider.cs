using System.Collections.Concurrent;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using Serilog;

namespace WELSAVAN.Core.ServiceDefaults.Configuration;

/// <summary>
/// Expands <c>${VAR_NAME}</c> placeholders in configuration values against an explicit variable source
/// (environment variables by default) — with no file loader underneath.
///
/// Values from every provider registered before this one are expanded; sources added after it are not
/// (see <see cref="FindPlaceholdersInLaterProviders"/>).
/// </summary>
internal sealed class PlaceholderConfigurationProvider : IConfigurationProvider, IDisposable
{
    private readonly IConfigurationRoot _root;
    private readonly Func<string, string?> _resolver;
    private IDisposable? _reloadSubscription;

    // Last-known-good expansion per key, written whenever every token of a value resolves.
    private readonly ConcurrentDictionary<string, string> _lastGood = new(StringComparer.OrdinalIgnoreCase);
    private readonly ConfigurationReloadToken _reloadToken = new();

    public PlaceholderConfigurationProvider(IConfigurationRoot root, Func<string, string?> resolver)
    {
        _root = root;
        _resolver = resolver;
    }

    /// <summary>
    /// No data is loaded here; each call re-subscribes to the root's reloads.
    /// </summary>
    public void Load() => SubscribeToUnderlyingChanges();

    public bool TryGet(string key, out string? value)
    {
        value = null;
        // Only providers before this one are read, newest first, so the raw value is the one the
        // root would return without this provider.
        var raw = GetRawValue(EarlierProviders(), key);
        if (!PlaceholderExpander.HasTokens(raw))
        {
            // Returning false for plain values lets the root fall through to the earlier providers
            // unchanged.
            return false;
        }

        var expanded = PlaceholderExpander.Expand(raw!, _resolver, out var missing);

        // Current environment wins on every read: a value with every token resolved is used as-is and cached as
        // last-known-good.
        if (missing.Count == 0)
        {
            _lastGood[key] = expanded;
            value = expanded;
            return true;
        }

        // Otherwise the last-known-good value is used; without one the lookup falls through to the earlier providers.
        if (_lastGood.TryGetValue(key, out var lastGood))
        {
            value = lastGood;
            return true;
        }

        // The root then falls through to the earlier providers, which return the literal ${VAR}
        // text.
        return false;
    }

    public void Set(string key, string value)
    {
        // Key/value persistence is not supported; intentionally a no-op (never persist resolved placeholder values).
    }

    public IChangeToken GetReloadToken() => _reloadToken;

    // Pure value transformer: contributes no keys of its own.
    public IEnumerable<string> GetChildKeys(IEnumerable<string> earlierKeys, string? parentPath) => earlierKeys;

    /// <summary>Expands every placeholder held by the earlier providers and returns the references that are still
    /// unresolved, caching each fully-resolved value as last-known-good. Names are the bare variable names
    /// (e.g. "LOKI_USER"), never the ${...} syntax; keys keep their ":" configuration spelling.</summary>
    public IReadOnlyList<MissingConfigurationVariable> Validate()
    {
        var earlier = EarlierProviders();
        var missing = new List<MissingConfigurationVariable>();

        // A value that references several unset variables yields one entry per variable under the
        // same key.
        foreach (var key in EnumerateKeys(earlier, parentPath: null))
        {
            var raw = GetRawValue(earlier, key);
            if (!PlaceholderExpander.HasTokens(raw))
            {
                continue;
            }

            var expanded = PlaceholderExpander.Expand(raw!, _resolver, out var unresolved);
            if (unresolved.Count == 0)
            {
                // Caching here lets a later TryGet fall back to this value if the variable
                // disappears.
                _lastGood[key] = expanded;
                continue;
            }

            foreach (var name in unresolved)
            {
                missing.Add(new MissingConfigurationVariable(key, name));
            }
        }

        return missing;
    }

    /// <summary>Keys holding ${...} placeholders in providers registered after this one; those values are not
    /// expanded.</summary>
    public IReadOnlyList<string> FindPlaceholdersInLaterProviders()
    {
        // Everything after this provider in registration order. If this provider is not in the
        // root, SkipWhile consumes all providers and nothing is reported.
        var later = _root.Providers.SkipWhile(p => !ReferenceEquals(p, this)).Skip(1).ToList();
        if (later.Count == 0)
        {
            return Array.Empty<string>();
        }

        var left = new List<string>();
        foreach (var key in EnumerateKeys(later, parentPath: null))
        {
            // Any later provider counts, even one whose value a still later source overrides.
            if (later.Any(p => p.TryGet(key, out var value) && PlaceholderExpander.HasTokens(value)))
            {
                left.Add(key);
            }
        }

        return left;
    }

    public void Dispose() => _reloadSubscription?.Dispose();

    /// <summary>Re-expands the placeholders after the underlying configuration reloads; a variable that is now
    /// missing keeps its last good value and is reported.</summary>
    private void OnUnderlyingReload()
    {
        try
        {
            // Validate also refreshes the last-known-good cache, so keys with missing variables
            // keep their cached value.
            foreach (var miss in Validate())
            {
                Log.Logger.Error("Configuration variable {VariableName:l} is not set (referenced by {ConfigurationKey:l}); keeping the previous value",
                   miss.VariableName, miss.Key);
            }
        }
        catch (Exception ex)
        {
            // Never let a callback exception escape the change-token loop (it would silence all future reload checks).
            Log.Logger.Error(ex, "Failed to re-expand configuration placeholders after a reload");
        }
    }

    /// <summary>Re-validates the placeholders whenever the underlying configuration root reloads.</summary>
    private void SubscribeToUnderlyingChanges()
    {
        // Disposing first keeps a repeated Load from stacking subscriptions and logging each
        // reload more than once.
        _reloadSubscription?.Dispose();
        // The producer is called again after every reload because a change token fires only once.
        _reloadSubscription = ChangeToken.OnChange(() => _root.GetReloadToken(), () => OnUnderlyingReload());
    }

    /// <summary>
    /// Computed on each call so the result follows the root's current provider list.
    /// </summary>
    private List<IConfigurationProvider> EarlierProviders() =>
        _root.Providers.TakeWhile(p => !ReferenceEquals(p, this)).ToList();

    private static string? GetRawValue(List<IConfigurationProvider> providers, string key)
    {
        // Walked back to front because later providers win, matching the root's own precedence.
        for (var i = providers.Count - 1; i >= 0; i--)
        {
            if (providers[i].TryGet(key, out var value))
            {
                return value;
            }
        }

        return null;
    }

    /// <summary>Full recursive key enumeration (parent-path ":" convention) across every provider, de-duplicated
    /// per level.</summary>
    private static IEnumerable<string> EnumerateKeys(IReadOnlyCollection<IConfigurationProvider> providers, string? parentPath)
    {
        // Chaining GetChildKeys through every provider mirrors how the root builds child keys.
        // Distinct drops a key reported by several providers.
        var childKeys = providers
            .Aggregate(Enumerable.Empty<string>(), (seed, p) => p.GetChildKeys(seed, parentPath))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();

        foreach (var childKey in childKeys)
        {
            var path = parentPath is null ? childKey : ConfigurationPath.Combine(parentPath, childKey);
            yield return path;

            foreach (var nested in EnumerateKeys(providers, path))
            {
                yield return nested;
            }
        }
    }
}
