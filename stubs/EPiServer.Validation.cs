/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the
 * registration of the forms engine's services, all singletons and each added only when absent.
 */
using EPiServer.Forms;
using EPiServer.Forms.Core.Data;
using EPiServer.Forms.Core.Feed.Internal;
using EPiServer.Forms.Core.Internal;
using EPiServer.Forms.Core.Internal.Autofill;
using EPiServer.Forms.Core.Internal.ExternalSystem;
using EPiServer.Forms.Core.Validation;
using EPiServer.Forms.Core.Validation.Internal;
using EPiServer.Framework.Localization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace EPiServer.Validation;

public static class FormsServiceCollectionExtensions
{
    public static IServiceCollection AddForms(this IServiceCollection services)
    {
        services.TryAddSingleton<ICurrentCultureContext, CurrentCultureContext>();
        services.TryAddSingleton<LocalizationService>();
        services.TryAddSingleton<IValidationService, ValidationService>();
        services.TryAddSingleton<FeedService>();
        services.TryAddSingleton<ExternalSystemService>();
        services.TryAddSingleton<IExternalFieldMappingService, ExternalFieldMappingService>();
        services.TryAddSingleton<AutofillService>();
        services.TryAddSingleton<FormBusinessService>();
        services.TryAddSingleton<FormDataRepository>();
        services.TryAddSingleton<IFormDataRepository>(sp => sp.GetRequiredService<FormDataRepository>());
        services.TryAddSingleton<DataSubmissionService>();
        services.TryAddSingleton<DataSubmissionHelper>();
        return services;
    }
}
