/*
 * Registers the form add-on's services in the container, building on what AddForms registers.
 * Mappers, repositories and the converter resolver become singletons through TryAdd calls, so a
 * registration the host made earlier for the same service type is kept. Property converters are
 * gathered as a list of IPropertyConverter services whose order is the order of registration here,
 * with DefaultPropertyConverter added last. Seven converters are also registered under their own
 * concrete type and forwarded into that list, so they can be injected directly and still take part
 * in the list.
 */
using System;
using System.Linq;
using EPiServer.DependencyInjection;
using EPiServer.Web;
using EPiServer.Security;
using EPiServer.Validation;
using Dalnonix.Cms.Forms.Core.Content;
using Dalnonix.Cms.Forms.Core.Content.ModelMapping;
using Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Dalnonix.Cms.Forms.Core.DependencyInjection;

public static class DalnonixFormsCoreCollectionExtensions
{
    /// <summary>
    /// Can be called more than once, because every step adds a service only when it is not already
    /// present, so repeated calls leave one registration each.
    /// </summary>
    public static IServiceCollection AddDalnonixFormsCore(this IServiceCollection services)
    {
        ArgumentNullException.ThrowIfNull(services);

        services.AddForms();

        services.TryAddSingleton<FormMapper>();
        services.TryAddSingleton<PublicUrlResolver>();

        services.TryAddSingleton<FormSubmissionMapper>();
        services.TryAddSingleton<FormSubmissionService>();
        services.TryAddSingleton<FormSubmissionAdapter>();

        services.TryAddSingleton<InProcessContentRepository>();
        services.TryAddSingleton<ContentTypeMapper>();
        services.TryAddSingleton<ContentBaseTypeMapper>();
        services.TryAddSingleton<ContentItemMapper>();
        services.TryAddSingleton<ContentReferenceMapper>();
        services.TryAddSingleton<EPiContentRepository>();
        services.TryAddSingleton<PropertyDataMapper>();

        // These seven are registered before the converters below, so they come first when the
        // IPropertyConverter list is enumerated.
        services.TryAddConverterConcreteAndEnumerable<ContentAreaItemConverter>();
        services.TryAddConverterConcreteAndEnumerable<ContentReferenceConverter>();
        services.TryAddConverterConcreteAndEnumerable<JsonStringConverter>();
        services.TryAddConverterConcreteAndEnumerable<JsonListConverter>();
        services.TryAddConverterConcreteAndEnumerable<LinkCollectionConverter>();
        services.TryAddConverterConcreteAndEnumerable<LinkItemConverter>();
        services.TryAddConverterConcreteAndEnumerable<CollectionListConverter>();

        // TryAddEnumerable skips a pair of service type and implementation type that is already
        // listed, so each converter appears once even after repeated calls.
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IPropertyConverter, BlobConverter>());
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IPropertyConverter, BlockConverter>());
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IPropertyConverter, BooleanConverter>());
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IPropertyConverter, CategoryConverter>());
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IPropertyConverter, ContentAreaConverter>());
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IPropertyConverter, DateTimeConverter>());
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IPropertyConverter, FloatConverter>());
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IPropertyConverter, GuidConverter>());
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IPropertyConverter, LongStringConverter>());
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IPropertyConverter, NumberConverter>());
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IPropertyConverter, StringConverter>());
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IPropertyConverter, UrlConverter>());
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IPropertyConverter, XhtmlStringConverter>());

        // This should always be the default fallback, at the end of the list of converters.
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IPropertyConverter, DefaultPropertyConverter>());
        services.TryAddSingleton<PropertyConverterResolver>();

        services.TryAddSingleton<IFormRepository, DefaultFormRepository>();

        return services;
    }

    /// <summary>
    /// Adds TConverter as a singleton and forwards IPropertyConverter to that registration, so the
    /// converter can be resolved by its concrete type and also appears among the IPropertyConverter
    /// services.
    /// </summary>
    private static void TryAddConverterConcreteAndEnumerable<TConverter>(this IServiceCollection services)
        where TConverter : class, IPropertyConverter
    {
        // Only the concrete service type is checked, so if the host already registered TConverter,
        // neither the singleton nor the forward is added here.
        if (!services.Any(s => s.ServiceType == typeof(TConverter)))
        {
            services.AddSingleton<TConverter>();
            services.Forward<TConverter, IPropertyConverter>();
        }
    }
}
