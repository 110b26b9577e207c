/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: service
 * registration, and AddCmsHost, which registers what a CMS host registers before it calls
 * AddDalnonixFormsCore: the content store, content types, permanent links, URLs of the one site
 * at siteUrl, access rights (editing for signed-in users in editorsRole), the request, logging
 * and the services that keep no data here. All are singletons.
 */
using EPiServer.Applications;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAccess.Internal;
using EPiServer.Framework.Blobs;
using EPiServer.HtmlParsing;
using EPiServer.Personalization.VisitorGroups;
using EPiServer.Security;
using EPiServer.Web;
using EPiServer.Web.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.DependencyInjection;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Adds TForward as another way to get the TService singleton, next to any earlier TForward.
    /// </summary>
    public static IServiceCollection Forward<TService, TForward>(this IServiceCollection services)
        where TService : class
        where TForward : class
    {
        return services.AddSingleton(sp => (TForward)(object)sp.GetRequiredService<TService>());
    }

    public static IServiceCollection AddCmsHost(this IServiceCollection services, Uri siteUrl, string editorsRole)
    {
        services.AddLogging();
        services.AddHttpContextAccessor();
        services.AddSingleton<InMemoryContentTypeRepository>();
        services.Forward<InMemoryContentTypeRepository, IContentTypeRepository>();
        services.AddSingleton<InMemoryContentRepository>();
        services.Forward<InMemoryContentRepository, IContentRepository>();
        services.Forward<InMemoryContentRepository, IContentLoader>();
        services.Forward<InMemoryContentRepository, IPermanentLinkMapper>();
        services.AddSingleton<IContentAccessEvaluator>(sp => new ContentAccessEvaluator(sp.GetRequiredService<IHttpContextAccessor>(), editorsRole));
        services.AddSingleton<IUrlResolver>(sp => new UrlResolver(sp.GetRequiredService<InMemoryContentRepository>(), siteUrl));
        services.AddSingleton<IApplicationResolver>(new ApplicationResolver(siteUrl));
        services.AddSingleton<IParentRestoreRepository, ParentRestoreRepository>();
        services.AddSingleton<ContentAssetHelper>();
        services.AddSingleton<IVisitorGroupRepository, VisitorGroupRepository>();
        services.AddSingleton<IBlockPropertyFactory, BlockPropertyFactory>();
        services.AddSingleton<IPropertyDefinitionRepository, PropertyDefinitionRepository>();
        services.AddSingleton<PropertyValueConverterFactory>();
        services.AddSingleton<IBlobFactory, BlobFactory>();
        services.AddSingleton<ILinkAttributeMatch, LinkAttributeMatch>();
        return services;
    }
}
