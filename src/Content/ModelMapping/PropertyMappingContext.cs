using EPiServer.Core;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping;

/// <summary>
/// Used to provide context to the model mapper
/// This includes a property path used for error reporting
/// as well as a reference to the current mapper, so we can resolve new converters as we go
/// </summary>
/// <param name="Key">Current property path</param>
/// <param name="CurrentLanguage">Language code of the language to render the content in</param>
/// <param name="SkipValidation">Skip validation of content - Should only be set to true when mapping properties to internal on save</param>
/// <param name="CurrentProperty">The current property data</param>
/// <param name="PropertyDataMapper">The current mapper builder</param>
internal record struct PropertyMappingContext(string Key, string CurrentLanguage, bool SkipValidation, PropertyData CurrentProperty, PropertyDataMapper PropertyDataMapper);
