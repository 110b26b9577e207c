/*
 * One test builds a provider from the stub CMS host plus two AddDalnonixFormsCore calls and checks
 * that the second call adds no duplicate registrations.
 */
using Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;
using Dalnonix.Cms.Forms.Core.DependencyInjection;
using EPiServer.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Dalnonix.Cms.Forms.Core.Tests;

// Job: registration through AddDalnonixFormsCore, safe to call twice.
public class RegistrationTests
{
    [Fact]
    public void AddDalnonixFormsCore_CalledTwice_ResolvesRepositoryWithEachConverterOnce()
    {
        using var provider = new ServiceCollection()
            .AddCmsHost(new Uri("http://localhost:5000/"), TestHost.EditorsRole)
            .AddDalnonixFormsCore()
            .AddDalnonixFormsCore()
            .BuildServiceProvider();

        Assert.IsType<DefaultFormRepository>(provider.GetRequiredService<IFormRepository>());
        var converters = provider.GetServices<IPropertyConverter>().ToList();
        // There are twenty-one converters, each of a different type, so the second call registered
        // none again.
        Assert.Equal(21, converters.Count);
        Assert.Equal(converters.Count, converters.Select(c => c.GetType()).Distinct().Count());
        foreach (var concrete in new[] { typeof(ContentAreaItemConverter), typeof(ContentReferenceConverter), typeof(JsonStringConverter), typeof(JsonListConverter), typeof(LinkCollectionConverter), typeof(LinkItemConverter), typeof(CollectionListConverter) })
        {
            // Resolving a converter by its own type gives the same instance that the
            // IPropertyConverter list holds.
            Assert.Same(provider.GetRequiredService(concrete), converters.Single(c => c.GetType() == concrete));
        }

        // The provider lists services in registration order, so DefaultPropertyConverter was
        // registered last.
        Assert.IsType<DefaultPropertyConverter>(converters[^1]);
    }
}
