using Microsoft.Extensions.Configuration;

namespace WELSAVAN.Core.ServiceDefaults.Configuration;

/// <summary>Exposes the built provider so the lifecycle service can validate placeholders and revalidate after reloads.</summary>
internal sealed class PlaceholderConfigurationSource : IConfigurationSource
{
    private readonly Func<string, string?> _resolver;

    public PlaceholderConfigurationSource(Func<string, string?> resolver) => _resolver = resolver;

    public PlaceholderConfigurationProvider? Provider { get; private set; }

    public IConfigurationProvider Build(IConfigurationBuilder builder)
    {
        // ConfigurationManager is both the builder and the root; the provider reads the other providers through it.
        if (builder is not IConfigurationRoot root)
        {
            throw new InvalidOperationException("PlaceholderConfigurationSource requires a builder that is also an IConfigurationRoot (ConfigurationManager).");
        }

        // If Build runs again, the previous provider is disposed so its reload subscription stops,
        // and Provider always refers to the newest instance.
        Provider?.Dispose();
        Provider = new PlaceholderConfigurationProvider(root, _resolver);
        return Provider;
    }
}
