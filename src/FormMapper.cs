/*
 * Turns stored form container and form element content items into front-end models, and back
 * again. MapFormContainer checks that the item is a form container, copies its properties with
 * content links turned into public URLs, drops internal Forms settings and adds localized
 * messages. MapFormElements maps only items whose model type is a form element. It builds
 * validator lists, option items from manual input or data feeds, readable action and combination
 * names and autofill suggestions, then rewrites each condition's field reference from a content ID
 * to an element key. MapFormToInternal loads the stored container block by key and locale and
 * rebuilds its runtime Form for submission.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Web;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.Forms.Core;
using EPiServer.Forms.Core.Feed.Internal;
using EPiServer.Forms.Core.Internal;
using EPiServer.Forms.Core.Internal.Autofill;
using EPiServer.Forms.Core.Internal.Dependency;
using EPiServer.Forms.Core.Internal.ExternalSystem;
using EPiServer.Forms.Core.Models;
using EPiServer.Forms.Core.Validation;
using EPiServer.Forms.Core.Validation.Internal;
using EPiServer.Forms.EditView.Internal;
using EPiServer.Forms.Helpers.Internal;
using EPiServer.Forms.Implementation;
using EPiServer.Forms.Implementation.Elements;
using EPiServer.Forms.Implementation.Elements.BaseClasses;
using EPiServer.Forms.Implementation.Extentions;
using EPiServer.Forms.Implementation.Validation;
using EPiServer.Forms.UI.SelectionFactory;
using EPiServer.Framework.Localization;
using EPiServer.Web;
using Dalnonix.Cms.Forms.Core.Content.Models;
using Dalnonix.Cms.Forms.Core.Internal;
using Dalnonix.Cms.Forms.Core.Model;
using Dalnonix.Cms.Forms.Core.Model.Common;
using FormElement = Dalnonix.Cms.Forms.Core.Model.FormElement;
using IContentData = Dalnonix.Cms.Forms.Core.Content.Models.IContentData;
using ContentData = Dalnonix.Cms.Forms.Core.Content.Models.ContentData;
using OptionItem = Dalnonix.Cms.Forms.Core.Model.Common.OptionItem;
using ContentReference = EPiServer.Core.ContentReference;

namespace Dalnonix.Cms.Forms.Core;

internal sealed class FormMapper
{
    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reading; used for Conditions and
    /// ValidatorMessages JSON.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);
    /// <summary>
    /// Container settings that MapFormContainer strips from the output after all properties have
    /// been copied.
    /// </summary>
    internal static readonly string[] EpiFormsInternalProperties =
    [
        "PartialSubmissionRetentionPeriod", "FinalizedSubmissionRetentionPeriod", "AllowExposingDataFeeds",
        "SendEmailAfterSubmissionActor", "CallWebhookAfterSubmissionActor"
    ];

    /// <summary>
    /// Case-insensitive reading lets option JSON parse whether it came from the element's Items
    /// property or from the feed list serialized in MapFeedItems with default property names.
    /// </summary>
    private static readonly JsonSerializerOptions OptionItemJsonOptions =
        new() { PropertyNameCaseInsensitive = true };

    private readonly LocalizationService _epiLocalizationService;
    private readonly IExternalFieldMappingService _epiForms_ExternalFieldMappingService;
    private readonly ExternalSystemService _epiForms_ExternalSystemService;
    private readonly AutofillService _epiForms_AutofillService;
    private readonly FormBusinessService _epiForms_FormBusinessService;
    private readonly IPermanentLinkMapper _epiPermanentLinkMapper;
    private readonly FeedService _epiForms_FeedService;
    private readonly IContentTypeRepository _epiContentTypeRepository;
    private readonly IContentRepository _epiContentRepository;
    private readonly PublicUrlResolver _publicUrlResolver;
    private readonly IValidationService _validationService;

    public FormMapper(IPermanentLinkMapper epiPermanentLinkMapper, IValidationService validationService,
        LocalizationService localizationService,
        ExternalSystemService externalSystemService, IExternalFieldMappingService externalFieldMappingService,
        AutofillService autofillService,
        FormBusinessService formBusinessService, FeedService feedService, IContentTypeRepository epiContentTypeRepository,
        IContentRepository epiContentRepository, PublicUrlResolver publicUrlResolver)
    {
        _epiPermanentLinkMapper = epiPermanentLinkMapper;
        _validationService = validationService;
        _epiLocalizationService = localizationService;
        _epiForms_ExternalSystemService = externalSystemService;
        _epiForms_ExternalFieldMappingService = externalFieldMappingService;
        _epiForms_AutofillService = autofillService;
        _epiForms_FormBusinessService = formBusinessService;
        _epiForms_FeedService = feedService;
        _epiContentTypeRepository = epiContentTypeRepository;
        _epiContentRepository = epiContentRepository;
        _publicUrlResolver = publicUrlResolver;
    }

    /// <summary>
    /// Throws InvalidOperationException before any mapping if the item's model type is not a form
    /// container. The internal settings are removed only after TryMapFormContainerProperties has
    /// copied every property, so they never reach the result.
    /// </summary>
    public FormContainer MapFormContainer(IContentItem formItem)
    {
        ThrowIfInvalidFormsType(formItem);
        var form = new FormContainer { Key = formItem.Key, Locale = formItem.Locale };
        TryMapFormContainerProperties(form, formItem);
        foreach (var property in EpiFormsInternalProperties)
            form.Properties.Remove(property);

        MapFormLocalization(form, form.Locale);
        return form;
    }

    /// <summary>
    /// Adds the three error messages only when the locale parses to a culture; for an unknown
    /// locale the Localizations dictionary stays unchanged.
    /// </summary>
    private void MapFormLocalization(FormContainer form, string language)
    {
        if (CommonHelpers.TryGetCulture(language, out var culture))
        {
            form.Localizations.Add("AllowAnonymousSubmissionErrorMessage",
                _epiLocalizationService.GetStringByCulture("/episerver/forms/messages/formsubmission/requirelogin",
                    culture));
            form.Localizations.Add("AllowMultipleSubmissionErrorMessage",
                _epiLocalizationService.GetStringByCulture("/episerver/forms/messages/formsubmission/denymultisubmit",
                    culture));
            form.Localizations.Add("MalformstepconfigruationErrorMessage",
                _epiLocalizationService.GetStringByCulture("/episerver/forms/viewmode/malformstepconfigruation", culture));
        }
    }

    /// <summary>
    /// Items whose model type is not a form element are skipped. Conditions are mapped only after
    /// the whole list is built, because a condition can point at any element in the list, including
    /// one that comes later.
    /// </summary>
    public IEnumerable<FormElement> MapFormElements(IList<IContentItem> elementItems, string formKey, string locale)
    {
        var result = new List<FormElement>();
        foreach (var element in elementItems)
        {
            if (!IsEpiFormsType<IElementBlock>(element.ContentType) ||
                !TryMapFormElementProperties(element, formKey, out var formElement, locale)) continue;
            MapFormElementLocalization(formElement, element.Locale);
            result.Add(formElement);
        }

        MapFormConditions(result);
        return result;
    }

    /// <summary>
    /// The switch compares the element's content type name with the class names exactly, so any
    /// other content type name gets no localized labels. Nothing is added when the locale does not
    /// parse to a culture.
    /// </summary>
    private void MapFormElementLocalization(FormElement formElement, string language)
    {
        if (CommonHelpers.TryGetCulture(language, out var culture))
            switch (formElement.ContentType)
            {
                case nameof(CaptchaElementBlock):
                    formElement.Localizations.Add("RefreshButtonLabel",
                        _epiLocalizationService.GetStringByCulture("/episerver/forms/viewmode/refreshcaptcha", culture));
                    formElement.Localizations.Add("Label",
                        _epiLocalizationService.GetStringByCulture("/episerver/forms/viewmode/captchalabel", culture));
                    break;
                case nameof(ResetButtonElementBlock):
                    formElement.Localizations.Add("Label",
                        _epiLocalizationService.GetStringByCulture("/episerver/forms/viewmode/reset", culture));
                    break;
                case nameof(SubmitButtonElementBlock):
                    formElement.Localizations.Add("Label",
                        _epiLocalizationService.GetStringByCulture("/episerver/forms/viewmode/submit", culture));
                    break;
                case nameof(FormStepBlock):
                    formElement.Localizations.Add("PreviousButtonLabel",
                        _epiLocalizationService.GetStringByCulture(
                            "/episerver/forms/viewmode/stepnavigation/previous", culture));
                    formElement.Localizations.Add("NextButtonLabel",
                        _epiLocalizationService.GetStringByCulture("/episerver/forms/viewmode/stepnavigation/next", culture));
                    formElement.Localizations.Add("PageButtonLabel",
                        _epiLocalizationService.GetStringByCulture("/episerver/forms/viewmode/stepnavigation/page", culture));
                    break;
                case nameof(SelectionElementBlock):
                    // A missing or unparsable AllowMultiSelect counts as single select. For
                    // example, "True" picks the selectoptions key and "False" or "yes" picks
                    // selectanoption.
                    var isMultiSelect = false;
                    if (formElement.Properties.TryGetValue("AllowMultiSelect", out _) &&
                        formElement.Properties["AllowMultiSelect"]?.ToString() is { } stringValue &&
                        bool.TryParse(stringValue, out var allowMultiSelect)) isMultiSelect = allowMultiSelect;

                    var key =
                        $"/episerver/forms/viewmode/selection/{(isMultiSelect ? "selectoptions" : "selectanoption")}";
                    formElement.Localizations.Add("SelectionDefaultPlaceholder",
                        _epiLocalizationService.GetStringByCulture(key, culture));
                    break;
            }
    }

    /// <summary>
    /// Each element's Conditions JSON names its field as a content reference. The reference's
    /// numeric ID is looked up in the ID-to-key map, and the field is replaced by the element key.
    /// Conditions whose reference parses but points outside this form are filtered out. Conditions
    /// whose field does not parse are kept unchanged. A blank or null Conditions value leaves the
    /// property as it was.
    /// </summary>
    private void MapFormConditions(List<FormElement> formElements)
    {
        var contentReferenceMapping = GetFormElementContentReferenceMappingWithGuid(formElements);

        foreach (var formElement in formElements)
        {
            if (!formElement.Properties.TryGetValue("Conditions", out var conditionProperty) ||
                conditionProperty == null) continue;
            var conditionString = conditionProperty.ToString();
            if (string.IsNullOrWhiteSpace(conditionString)) continue;
            var conditions = JsonSerializer.Deserialize<IEnumerable<Condition>>(conditionString, JsonOptions);
            if (conditions == null) continue;
            // Each removal wraps the sequence in another lazy Where. The stored result is filtered
            // when it is enumerated, while the foreach itself walks the originally deserialized
            // sequence.
            foreach (var condition in conditions)
                if (condition != null && ContentReference.TryParse(condition.Field, out var field))
                    if (!contentReferenceMapping.ContainsKey(field.ID))
                        conditions = conditions.Where(c => c != condition);
                    else
                        condition.Field = contentReferenceMapping[field.ID];

            // The stored value may be an unevaluated filtered sequence rather than a list.
            formElement.Properties["Conditions"] = conditions;
        }
    }

    /// <summary>
    ///     This function constructs a dictionary that maps the numeric ID of ContentReference
    ///     to the GUID (Key) of FormElement
    /// </summary>
    private Dictionary<int, string> GetFormElementContentReferenceMappingWithGuid(List<FormElement> formElements)
    {
        // Every element key must parse as a GUID, or Guid.Parse throws. Two elements that resolve
        // to the same content ID would make Add throw.
        var dictionary = new Dictionary<int, string>();
        foreach (var formElement in formElements)
        {
            var permanentLinkMap = _epiPermanentLinkMapper.Find(Guid.Parse(formElement.Key));
            dictionary.Add(permanentLinkMap.ContentReference.ID, formElement.Key);
        }

        return dictionary;
    }

    private void ThrowIfInvalidFormsType(IContentItem contentItem)
    {
        if (!IsEpiFormsType<IFormContainerBlock>(contentItem.ContentType))
            throw new InvalidOperationException("Content Key '" + contentItem.Key + "' is not Form container type");
    }

    /// <summary>
    /// Resolves the content type by name through the repository and checks its model class against
    /// T, so subclasses of T also match.
    /// </summary>
    private bool IsEpiFormsType<T>(string contentType)
    {
        var modelType = _epiContentTypeRepository.Load(contentType).ModelType;
        return typeof(T).IsAssignableFrom(modelType);
    }

    /// <summary>
    /// Keys that need translation are routed to dedicated mappers and everything else is copied as
    /// is. The method returns true on every path, so MapFormElements filters only by content type.
    /// </summary>
    private bool TryMapFormElementProperties(IContentItem contentElement, string formKey, out FormElement formElement,
        string locale)
    {
        formElement = new FormElement
        {
            Key = contentElement.Key,
            Locale = contentElement.Locale,
            ContentType = contentElement.ContentType,
            DisplayName = contentElement.DisplayName
        };
        var formElementContentType = _epiContentTypeRepository.Load(contentElement.ContentType).ModelType;
        // A missing Validators key and a null value both end up as an empty string, which
        // MapDefaultValidatorType may then fill with implicit validators.
        var validatorString = contentElement.Properties.ContainsKey("Validators")
            ? contentElement.Properties["Validators"]?.ToString()
            : string.Empty;
        MapValidatorProperty(formElement, formElementContentType, contentElement.Properties, "Validators",
            validatorString ?? string.Empty);
        // Items are written by MapFeedItems here, never by the loop below, so an element that is
        // not a choice type gets no Items entry.
        MapFeedItems(formElement, formElementContentType, contentElement, locale);

        foreach (var property in contentElement.Properties)
        {
            // These keys are already handled by MapValidatorProperty and MapFeedItems; skipping
            // them keeps their raw values out of the result.
            if (property.Key is "ValidatorMessages" or "Validators" or "Feed" or "Items") continue;
            if (property.Key == "SatisfiedAction")
            {
                var satisfiedActionValue = property.Value?.ToString();
                if (!string.IsNullOrWhiteSpace(satisfiedActionValue))
                    MapSatisfiedActionProperty(formElement, property.Key, satisfiedActionValue);
            }
            else if (property.Key == "ConditionCombination")
            {
                // A non-numeric value drops the property entirely instead of copying the raw
                // value.
                if (int.TryParse(property.Value?.ToString(), out var conditionCombinationValue))
                    MapConditionCombinationProperty(formElement, property.Key, conditionCombinationValue);
            }
            else if (property.Key is ("AttachedContentLink" or "Image" or "RedirectToPage"))
            {
                // A value that is not a Uri becomes null and is mapped to an empty link string.
                var value = property.Value as Uri;
                MapLinkProperty(formElement, property.Key, value, locale);
            }
            else if (property.Key == "ParagraphText")
            {
                var stringValue = property.Value?.ToString();
                if (!string.IsNullOrWhiteSpace(stringValue))
                    formElement.Properties.Add(property.Key, GetParagraphTextLink(stringValue, locale));
            }
            else if (property.Key == "AutoComplete")
            {
                if (int.TryParse(property.Value?.ToString(), out var autoComplete))
                    MapAutocompleteProperty(formElement, property.Key, autoComplete);
            }
            else if (property.Key == "Forms_ExternalSystemsFieldMappings")
            {
                var stringValue = property.Value?.ToString();
                if (!string.IsNullOrWhiteSpace(stringValue))
                    MapExternalSystemProperty(formElement, property.Key, stringValue, formKey, contentElement.Locale);
            }
            else if (property.Key == "DependCondition")
            {
                // A null value is written as the name of Operation.NotApplicable. Enum.GetName
                // returns null for a value outside the enum.
                formElement.Properties.Add(property.Key, Enum.GetName(typeof(Operation), property.Value ?? Operation.NotApplicable));
            }
            else
            {
                formElement.Properties.Add(property.Key, property.Value);
            }
        }

        return true;
    }

    /// <summary>
    /// Applies only to selection, choice and image choice elements. Image link items take priority
    /// and end the method. Otherwise a named data feed replaces the manual Items JSON, unless the
    /// feed value is the manual-input marker or the feed service finds no feed. For example, a feed
    /// pair with key "Red" and value "r" becomes Caption "Red", Value "r".
    /// </summary>
    private void MapFeedItems(FormElement formElement, Type formElementContentType, IContentItem contentElement,
        string locale)
    {
        if (typeof(SelectionElementBlock).IsAssignableFrom(formElementContentType)
            || typeof(ChoiceElementBlock).IsAssignableFrom(formElementContentType)
            || typeof(ImageChoiceElementBlock).IsAssignableFrom(formElementContentType))
        {
            const string feedKey = nameof(SelectionElementBlock.Feed);
            const string itemsKey = nameof(SelectionElementBlock.Items);
            contentElement.Properties.TryGetValue(itemsKey, out var epiItemsValue);
            contentElement.Properties.TryGetValue(feedKey, out var epiFeedValue);

            // Items stored as a list of content data are image links, so feed
            // handling is skipped for them.
            if (epiItemsValue is IList<IContentData> linkItems)
            {
                MapImageLinkItemsProperty(formElement, itemsKey, linkItems, locale);
                return;
            }

            var itemsString = epiItemsValue?.ToString();
            var feedString = epiFeedValue?.ToString();

            if (!string.IsNullOrWhiteSpace(feedString) && feedString != "FormsFeed_UseManualInput" &&
                _epiForms_FeedService.GetFeed(feedString) is { } currentFeed)
                itemsString = JsonSerializer.Serialize(currentFeed.LoadItems()
                    .Select(item => new OptionItem { Caption = item.Key, Value = item.Value }).ToList());

            // When both the manual items and the feed are empty, no Items property is added.
            if (!string.IsNullOrWhiteSpace(itemsString)) MapOptionItemProperty(formElement, itemsKey, itemsString);
        }
    }

    /// <summary>
    /// RedirectToPage becomes a public URL, or an empty string when the value is not a Uri. A blank
    /// SubmitSuccessMessage is not copied, so the localized default below takes its place. The
    /// default is also skipped when the locale is not a known culture.
    /// </summary>
    private void TryMapFormContainerProperties(FormContainer form, IContentItem formItem)
    {
        foreach (var property in formItem.Properties)
            if (property.Key == "RedirectToPage")
            {
                var value = property.Value as Uri;
                form.Properties.Add(property.Key, GetLink(value, formItem.Locale));
            }
            else if (property.Key == "SubmitSuccessMessage")
            {
                var submitMessage = property.Value?.ToString();
                if (!string.IsNullOrWhiteSpace(submitMessage))
                    form.Properties.Add(property.Key, GetParagraphTextLink(submitMessage, formItem.Locale));
            }
            else
            {
                form.Properties.Add(property.Key, property.Value);
            }

        if (!form.Properties.ContainsKey("SubmitSuccessMessage") &&
            CommonHelpers.TryGetCulture(formItem.Locale, out var culture))
            form.Properties.Add("SubmitSuccessMessage",
                _epiLocalizationService.GetStringByCulture("/episerver/forms/messages/formsubmission/submitsuccess",
                    culture));
    }

    private string GetParagraphTextLink(string paragraphText, string locale)
    {
        var pattern = @"(?:href|src)=""(cms://content/[^""]+)""";
        return Regex.Replace(paragraphText, pattern, match =>
        {
            var uri = new Uri(match.Groups[1].Value);
            return match.Groups[0].Value.Replace(match.Groups[1].Value, GetLink(uri, locale));
        });
    }

    /// <summary>
    /// Each item's Title, Text and Target fall back to an empty string. Url is empty when the key
    /// is missing or its value is not a Uri; otherwise the URI path, with slashes removed, is
    /// resolved as a content GUID to a public URL for the locale.
    /// </summary>
    private void MapImageLinkItemsProperty(FormElement formElement, string key,
        IList<IContentData> linkItems, string locale)
    {
        var linkItemsJsonModel = new List<LinkItem>();
        foreach (var linkItem in linkItems.Cast<ContentData>())
        {
            var url = "";
            if (linkItem.Properties.ContainsKey("Url"))
            {
                var urlValue = linkItem.Properties["Url"] as Uri;
                url = GetLink(urlValue, locale);

                if (urlValue != null)
                    url = _publicUrlResolver.GetPublicUrl(new Guid(urlValue.AbsolutePath.Replace("/", "")), locale ?? "");
            }

            var linkItemJsonModel = new LinkItem
            {
                Title = GetPropertyByName(linkItem.Properties, "Title"),
                Text = GetPropertyByName(linkItem.Properties, "Text"),
                Target = GetPropertyByName(linkItem.Properties, "Target"),
                Url = url ?? ""
            };
            linkItemsJsonModel.Add(linkItemJsonModel);
        }

        formElement.Properties.Add(key, linkItemsJsonModel);
    }

    private string GetLink(Uri? uri, string locale)
    {
        if (uri == null) return "";

        return _publicUrlResolver.GetPublicUrl(new Guid(uri.AbsolutePath.Replace("/", "")), locale ?? "");
    }

    /// <summary>
    /// Returns an empty string for a missing key, a null value or whitespace text, so callers never
    /// receive null.
    /// </summary>
    private string GetPropertyByName(ContentPropertyDictionary properties, string propertyKey)
    {
        if (properties.ContainsKey(propertyKey))
        {
            var propertyValue = properties[propertyKey];
            if (propertyValue == null) return "";

            var stringValue = propertyValue.ToString();
            if (string.IsNullOrWhiteSpace(stringValue)) return "";

            return stringValue;
        }

        return "";
    }

    /// <summary>
    /// Deserialize returns null for the JSON literal null, and that null is stored as the property
    /// value.
    /// </summary>
    private void MapOptionItemProperty(FormElement formElement, string key, string stringValue)
    {
        var optionItems = JsonSerializer.Deserialize<List<OptionItem>>(stringValue, OptionItemJsonOptions);
        formElement.Properties.Add(key, optionItems);
    }

    /// <summary>
    /// A stored show or hide action type name is translated into that action's client-side name.
    /// Any other type name is passed through unchanged.
    /// </summary>
    private void MapSatisfiedActionProperty(FormElement formElement, string key, string value)
    {
        if (value == typeof(ShowAction).FullName)
        {
            formElement.Properties.Add(key, new ShowAction().ClientsideAction);
        }
        else if (value == typeof(HideAction).FullName)
        {
            formElement.Properties.Add(key, new HideAction().ClientsideAction);
        }
        else
        {
            formElement.Properties.Add(key, value);
        }
    }

    /// <summary>
    /// The stored integer becomes the enum member name. An undefined number such as 7 turns into
    /// the string "7", because Enum.ToString falls back to the numeric value.
    /// </summary>
    private void MapConditionCombinationProperty(FormElement formElement, string key, int value)
    {
        ConditionCombination selectedCombination = (ConditionCombination)value;
        formElement.Properties.Add(key, selectedCombination.ToString());
    }

    private void MapLinkProperty(FormElement formElement, string propertyKey, Uri? uri, string locale)
    {
        formElement.Properties.Add(propertyKey, GetLink(uri, locale));
    }

    private void MapAutocompleteProperty(FormElement formElement, string propertyKey, int autoComplete)
    {
        formElement.Properties.Add(propertyKey, AutoCompleteSelectionFactory.GetStringValue(autoComplete));
    }

    /// <summary>
    /// Reads the first field mapping to choose a system and datasource. Only mappings of that
    /// datasource's owning system are used. The form block is loaded by form key and language, and
    /// the element block with a matching content GUID is found inside it. Suggestions are added
    /// only when both the datasource and the element are found; otherwise the property is left out.
    /// The form key and element key must be GUIDs, or Guid.Parse throws.
    /// </summary>
    private void MapExternalSystemProperty(FormElement formElement, string propertyKey, string externalSystemKey,
        string formKey, string formLanguage)
    {
        var suggestions = Enumerable.Empty<string>();
        var firstEntryRemoteFieldInfo =
            RemoteFieldInfo.FromStringToArray(externalSystemKey).FirstOrDefault();
        if (firstEntryRemoteFieldInfo == null)
            return;
        var selectedDatasource = _epiForms_ExternalFieldMappingService.GetDatasource(
                firstEntryRemoteFieldInfo.SystemId,
                firstEntryRemoteFieldInfo.DatasourceId);

        if (selectedDatasource != null)
        {
            var _ = _epiForms_ExternalSystemService.GetAllExternalSystems()
                .FirstOrDefault(s => s.Id == firstEntryRemoteFieldInfo.SystemId);

            var mappedItems = RemoteFieldInfo.FromStringToArray(externalSystemKey)
                .Where(mi => mi.SystemId == selectedDatasource.OwnerSystem.Id);
            var formBlock = FormsExtensions.GetFormBlock(new FormIdentity
            {
                Guid = Guid.Parse(formKey),
                Language = formLanguage
            });
            var formElementBlock = _epiForms_FormBusinessService.GetAllInnerFormElementBlocks(formBlock)
                .FirstOrDefault(x => ((IContent)x).ContentGuid == Guid.Parse(formElement.Key));

            if (formElementBlock != null)
            {
                suggestions = _epiForms_AutofillService.GetSuggestedValues(selectedDatasource, mappedItems,
                    formElementBlock, formBlock, null);
                formElement.Properties.Add(propertyKey, suggestions);
            }
        }
    }

    /// <summary>
    /// Builds the validator list from the stored type string plus any implicit validators for the
    /// element type. Each validator gets a model built against an object that carries the element's
    /// custom messages. When the ValidatorMessages key is present with a null value, the method
    /// returns before adding Validators, so that element gets no Validators entry.
    /// </summary>
    private void MapValidatorProperty(FormElement formElement, Type formElementContentType,
        IContentPropertyDictionary elementProperties, string propertyKey, string validatorString)
    {
        validatorString = MapDefaultValidatorType(validatorString, formElementContentType);
        var validators = _validationService.CreateValidatorListFromRawString(validatorString);
        const string propertyKeyForValidatorMessage = "ValidatorMessages";
        var validatorMessages = new List<ValidatorMessage>();

        if (elementProperties.TryGetValue(propertyKeyForValidatorMessage, out var propertyForValidatorMessage))
        {
            if (propertyForValidatorMessage == null) return;
            var validatorMessagesString = propertyForValidatorMessage.ToString();
            if (!string.IsNullOrWhiteSpace(validatorMessagesString))
                validatorMessages = JsonSerializer.Deserialize<List<ValidatorMessage>>(validatorMessagesString,
                    JsonOptions);
        }

        IElementValidatable elementValidatable = new ElementValidatableWithCustomMessage
        {
            ValidatorMessages = validatorMessages ?? new List<ValidatorMessage>()
        };

        // File validators read FileTypes and FileSize from the object passed to
        // BuildValidationModel, so a file upload block carrying those settings is used instead. A
        // size that does not parse as an integer becomes 0.
        if (typeof(FileUploadElementBlock).IsAssignableFrom(formElementContentType))
        {
            elementProperties.TryGetValue(nameof(FileUploadElementBlock.FileTypes), out var fileTypes);
            elementProperties.TryGetValue(nameof(FileUploadElementBlock.FileSize), out var maxFileSize);
            elementValidatable = new FileUploadElementBlock
            {
                ValidatorMessages = validatorMessages ?? new List<ValidatorMessage>(),
                FileTypes = fileTypes?.ToString() ?? "",
                FileSize = maxFileSize is not null && int.TryParse(maxFileSize.ToString(), out var fileSize) ? fileSize : 0
            };
        }

        // Type holds the short class name, not the full name used in the raw validator string.
        var validatorList = validators.Select(v =>
        {
            var type = v.GetType();

            var validatorItem = new ValidatorItem
            {
                Type = type.Name,
                Description = v.Description,
                Model = v.BuildValidationModel(elementValidatable)
            };

            return validatorItem;
        }).ToList();
        formElement.Properties.Add(propertyKey, validatorList);
    }

    /// <summary>
    /// Appends the validator implied by the element type, joined with the "|||" separator. For
    /// example, a number element with "X" becomes "X|||" plus the NumericValidator full name, and
    /// with an empty string it becomes just that name. Other element types return the input
    /// unchanged.
    /// </summary>
    private string MapDefaultValidatorType(string validatorTypes, Type formElementContentType)
    {
        if (typeof(NumberElementBlock).IsAssignableFrom(formElementContentType))
        {
            var numericType = typeof(NumericValidator).FullName ?? string.Empty;
            validatorTypes = string.IsNullOrWhiteSpace(validatorTypes)
                ? numericType
                : validatorTypes + "|||" + numericType;
        }
        else if (typeof(CaptchaElementBlock).IsAssignableFrom(formElementContentType))
        {
            var captchaType = typeof(CaptchaValidator).FullName ?? string.Empty;
            validatorTypes = string.IsNullOrWhiteSpace(validatorTypes)
                ? captchaType
                : validatorTypes + "|||" + captchaType;
        }
        else if (typeof(FileUploadElementBlock).IsAssignableFrom(formElementContentType))
        {
            const string separator = "|||";
            var fileUploadTypes = string.Join(separator, [
                typeof(AllowedExtensionsValidator).FullName,
                typeof(MaxFileSizeValidator).FullName
            ]);
            validatorTypes = string.IsNullOrWhiteSpace(validatorTypes)
                ? fileUploadTypes
                : validatorTypes + separator + fileUploadTypes;
        }
        else if (typeof(UrlElementBlock).IsAssignableFrom(formElementContentType))
        {
            // A URL element gets the built-in URL validator only when it has no regular-expression
            // validator with a non-blank .NET pattern, so a custom pattern stands in its place.
            var validators = _validationService.CreateValidatorListFromRawString(validatorTypes);

            var regExValidator = validators.FirstOrDefault(v =>
                typeof(RegularExpressionValidator) == v.GetType());
            var regExValidatorModel =
                regExValidator?.Model as RegularExpressionValidationModel;

            if (regExValidator == null ||
                regExValidatorModel == null ||
                string.IsNullOrWhiteSpace(regExValidatorModel.DotNetPattern))
            {
                var urlType = typeof(UrlValidator).FullName ?? string.Empty;
                validatorTypes = string.IsNullOrWhiteSpace(validatorTypes)
                    ? urlType
                    : validatorTypes + "|||" + urlType;
            }
        }

        return validatorTypes;
    }

    /// <summary>
    /// Returns null for a null container, a key that is not a GUID or a block that cannot be loaded
    /// in that culture. An unknown culture name makes the CultureInfo constructor throw.
    /// AllowAnonymousSubmission is true only when the property parses as true. The loaded block's
    /// steps and elements are rebuilt into the new Form, and that Form is attached to the returned
    /// block.
    /// </summary>
    public FormContainerBlock? MapFormToInternal(FormContainer? formContainer)
    {
        if (formContainer == null || !Guid.TryParse(formContainer.Key, out var formContainerKey)) return null;
        var permanentLinkMap = _epiPermanentLinkMapper.Find(formContainerKey);
        var formContentReference = permanentLinkMap.ContentReference;
        var cultureInfo = new CultureInfo(formContainer.Locale);
        if (!_epiContentRepository.TryGet<FormContainerBlock>(formContentReference, cultureInfo,
                out var formBlock))
            return null;

        var form = new Form(new Guid(formContainer.Key)) { Language = formContainer.Locale };
        form.AllowAnonymousSubmission = formContainer.Properties.TryGetValue("AllowAnonymousSubmission",
                                            out var allowAnonymousSubmissionValue) &&
                                        bool.TryParse(
                                            allowAnonymousSubmissionValue != null
                                                ? allowAnonymousSubmissionValue.ToString()
                                                : string.Empty, out var allowAnonymousSubmission) &&
                                        allowAnonymousSubmission;

        _epiForms_FormBusinessService.BuildStepsAndElements(ref form, formBlock, false);
        formBlock.Form = form;
        return formBlock;
    }
}
