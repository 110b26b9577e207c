/*
 * Converts one item of a content area between the CMS's ContentAreaItem and the public
 * IContentComponent. An item is either an inline block, built from a content type and property
 * values, or a link to existing content. ToInternal takes the inline path when ContentType is set
 * and the reference path otherwise, then copies segments, segmentation group and display option.
 * ToPublic rebuilds the component from InlineBlock, ContentLink, ContentGuid, AllowedRoles and
 * RenderSettings. Reference handling is delegated to ContentReferenceConverter, and each inline
 * block property goes through the context's PropertyDataMapper with a dotted key path for error
 * messages. Segments are visitor group names in public and visitor group IDs in storage.
 */
using EPiServer.Core;
using EPiServer.Core.Html.StringParsing;
using EPiServer.DataAbstraction;
using EPiServer.Personalization.VisitorGroups;
using EPiServer.SpecializedProperties;
using Dalnonix.Cms.Forms.Core.Content.Models;
using System.Linq;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties
{
    internal class ContentAreaItemConverter(
        IVisitorGroupRepository visitorGroupRepository,
        ContentTypeMapper contentTypeMapper,
        IContentTypeRepository epiContentTypeRepository,
        ContentReferenceConverter contentReferenceConverter,
        IBlockPropertyFactory epiBlockPropertyFactory) : PropertyConverter<PropertyContentAreaItem, ContentAreaItem, IContentComponent>
    {
        private readonly IVisitorGroupRepository _visitorGroupRepository = visitorGroupRepository;
        private readonly ContentTypeMapper _contentTypeMapper = contentTypeMapper;
        private readonly IContentTypeRepository _epiContentTypeRepository = epiContentTypeRepository;
        private readonly ContentReferenceConverter _contentReferenceConverter = contentReferenceConverter;
        private readonly IBlockPropertyFactory _epiBlockPropertyFactory = epiBlockPropertyFactory;

        /// <summary>
        /// Render-settings key that holds an inline block's public Name, because a ContentAreaItem
        /// has no name field of its own; ToInternal writes it and ToPublic reads it back.
        /// </summary>
        private static readonly string InlineBlockName = "data-inlineblockname";
        /// <summary>
        /// Shared result for Segments when an item has no AllowedRoles.
        /// </summary>
        private static readonly IList<string> EmptySegments = [];

        public override ContentAreaItem? GetInternalValue(PropertyContentAreaItem propertyData, PropertyMappingContext context)
        {
            return propertyData.Item;
        }

        public override void SetInternalValue(PropertyContentAreaItem propertyData, ContentAreaItem? internalValue)
        {
            propertyData.Item = internalValue;
        }

        public override ContentAreaItem ToInternal(IContentComponent contentComponent, PropertyMappingContext context)
        {
            ContentAreaItem result = new();
            // ContentType takes precedence: when both ContentType and Reference are set, the
            // reference is ignored and an inline block is built.
            if (!string.IsNullOrEmpty(contentComponent.ContentType))
            {
                result.InlineBlock = CreateInlineBlock(contentComponent, context);
                if (!string.IsNullOrEmpty(contentComponent.Name))
                {
                    // The name is stored only when non-empty, so a missing key reads back as an
                    // empty Name in ToPublic.
                    result.RenderSettings[InlineBlockName] = contentComponent.Name;
                }
            }
            else if (!Forms.Core.Content.Models.ContentReference.IsNullOrEmpty(contentComponent.Reference))
            {
                if (!string.IsNullOrEmpty(contentComponent.Name))
                {
                    // ToPublic reads a name only for inline blocks, so a name on a reference could
                    // not be returned; it is rejected under the key path '<key>.name'.
                    throw new InvalidModelException("It is not supported to assign 'Name' for a referenced content component.", $"{context.Key}.name");
                }

                // Reference errors get a '.reference' suffix, so key 'area[1]' is reported as
                // 'area[1].reference'.
                PropertyMappingContext referenceContext = context with { Key = context.Key + ".reference" };
                // Validate rejects a Locale or Version before any mapping happens.
                Forms.Core.Content.Models.ContentReference reference = _contentReferenceConverter.Validate(contentComponent.Reference, referenceContext);
                result.ContentLink = _contentReferenceConverter.MapContentReferenceToInternal(reference, referenceContext);
                // If no usable ContentLink came back but the key parses as a GUID, the GUID is
                // kept in ContentGuid so the item still identifies its content.
                if (EPiServer.Core.ContentReference.IsNullOrEmpty(result.ContentLink) &&
                    ContentKey.TryParseToGuid(reference.Key, out Guid guid))
                {
                    result.ContentGuid = guid;
                }
            }

            // Segments, group and display option apply to inline and referenced items alike.
            AssignAreaItemSettings(contentComponent, result);
            // Reached with nothing set when neither ContentType nor Reference was supplied, or
            // when the reference gave no link and its key was not a GUID; the error uses the
            // component's own key, or an empty string if the key is null.
            if (result.InlineBlock == null &&
                result.ContentGuid == Guid.Empty &&
                EPiServer.Core.ContentReference.IsNullOrEmpty(result.ContentLink))
            {
                throw new InvalidModelException(
                    "A content component must have either 'reference' or 'contentType' and 'properties' set to a non null instance.",
                    context.Key ?? "");
            }

            return result;
        }

        private BlockData CreateInlineBlock(IContentComponent contentComponent, PropertyMappingContext context)
        {
            EPiServer.DataAbstraction.ContentType contentType = LoadBlockType(contentComponent, context);
            // The factory creates a block instance of the loaded type, keyed by the type's GUID;
            // when Content is null, the block keeps whatever values the factory gave it.
            BlockData result = _epiBlockPropertyFactory.Create(contentType.GUID);
            if (contentComponent.Content != null)
            {
                // A properties object with no entries, or with only null values, is rejected
                // rather than producing an empty block.
                if (!contentComponent.Content.Properties.Any(p => p.Value != null))
                {
                    throw new InvalidModelException("A content component must have at least one non null valued property.", context.Key);
                }

                // Property errors are reported as '<key>.properties.<PropertyName>'.
                AssignBlockData(contentComponent.Content, context with { Key = context.Key + ".properties" }, result);
            }

            return result;
        }

        private void AssignAreaItemSettings(IContentComponent contentComponent, ContentAreaItem contentAreaItem)
        {
            // Each public segment is a visitor group name translated to its ID string; a name with
            // no matching group is stored unchanged.
            if (contentComponent.Segments.Any())
            {
                contentAreaItem.AllowedRoles = contentComponent.Segments.Select(s => MapVisitorGroupToInternal(s)).ToArray();
            }

            // Empty strings set nothing, so on a freshly created item the group and display option
            // stay unset.
            if (!string.IsNullOrEmpty(contentComponent.SegmentationGroup))
            {
                contentAreaItem.ContentGroup = contentComponent.SegmentationGroup;
            }

            if (!string.IsNullOrEmpty(contentComponent.DisplayOption))
            {
                contentAreaItem.RenderSettings[ContentFragment.ContentDisplayOptionAttributeName] = contentComponent.DisplayOption;
            }
        }

        private EPiServer.DataAbstraction.ContentType LoadBlockType(IContentComponent contentComponent, PropertyMappingContext context)
        {
            // Types listed in SystemComponentTypes.PublicComponents are refused as inline blocks,
            // and this raises InvalidOperationException rather than InvalidModelException.
            if (SystemComponentTypes.PublicComponents.ContainsKey(contentComponent.ContentType))
            {
                throw new InvalidOperationException($"ContentType '{contentComponent.ContentType}' specified for property '{context.Key}' is not allowed for a content component");
            }

            // The public key is mapped to the repository's key; an unknown type becomes a model
            // error on '<key>.contentType'.
            return _epiContentTypeRepository.Load(ContentTypeMapper.MapKeyToInternal(contentComponent.ContentType)) ??
                throw new InvalidModelException(
                    "Unable to find a content type '" + contentComponent.ContentType + "'. Please ensure that the provided content type key matches an existing content type.",
                    context.Key + ".contentType");
        }

        private void AssignBlockData(object? publicValue, PropertyMappingContext context, BlockData block)
        {
            // The properties must be a public IContentData, otherwise InvalidModelException is
            // thrown.
            Forms.Core.Content.Models.IContentData content = CastAndValidate<Forms.Core.Content.Models.IContentData>(context, publicValue);

            // The block's own properties act as the schema: public entries with no matching block
            // property are ignored, and block properties missing from the public data are cleared.
            // For example, public {Heading, Foo} against a block with Heading and Body maps
            // Heading, clears Body and drops Foo.
            foreach (PropertyData property in block.Property)
            {
                if (content.Properties.TryGetValue(property.Name, out object? propertyValue))
                {
                    context.PropertyDataMapper.MapToInternal(propertyValue, property, context with { Key = context.Key + "." + property.Name });
                }
                else
                {
                    context.PropertyDataMapper.ClearProperty(property);
                }
            }
        }

        public override IContentComponent ToPublic(ContentAreaItem contentAreaItem, PropertyMappingContext mappingContext)
        {
            // A null RenderSettings dictionary, a missing key or a null value all give an empty
            // DisplayOption.
            string displayOption = contentAreaItem.RenderSettings != null && contentAreaItem.RenderSettings.TryGetValue(ContentFragment.ContentDisplayOptionAttributeName, out string? contentDisplayOption) ? contentDisplayOption ?? string.Empty : string.Empty;

            // An item without an inline block is treated as a reference;
            // MapContentReferenceToPublic prefers ContentLink and falls back to ContentGuid.
            if (contentAreaItem.InlineBlock == null)
            {
                // contentAreaItem has a reference to a content
                return new ContentComponent
                {
                    DisplayOption = displayOption,
                    SegmentationGroup = contentAreaItem.ContentGroup ?? string.Empty,
                    Segments = contentAreaItem.AllowedRoles == null ? EmptySegments : [.. contentAreaItem.AllowedRoles.Select(MapVisitorGroupToPublic)],
                    Reference = _contentReferenceConverter.MapContentReferenceToPublic(contentAreaItem.ContentLink, contentAreaItem.ContentGuid)
                };
            }

            // The block's content type is loaded by numeric ID and mapped to its public form, and
            // the result is assumed non-null.
            IContentType contentType = _contentTypeMapper.MapToPublic(_epiContentTypeRepository.Load(contentAreaItem.InlineBlock.ContentTypeID))!;
            string name = contentAreaItem.RenderSettings != null && contentAreaItem.RenderSettings.TryGetValue(InlineBlockName, out string? inlineBlockName) ? inlineBlockName ?? string.Empty : string.Empty;

            Forms.Core.Content.Models.ContentData contentData = new(contentType);
            // Null properties are left out, which mirrors ToInternal clearing block properties
            // that the public data lacks, so a round trip keeps the same set of values.
            foreach (PropertyData property in contentAreaItem.InlineBlock.Property.Where(p => !p.IsNull))
            {
                contentData.Properties.Add(property.Name, mappingContext.PropertyDataMapper.MapToPublic(property, mappingContext.CurrentLanguage));
            }

            return new ContentComponent
            {
                Name = name,
                DisplayOption = displayOption,
                SegmentationGroup = contentAreaItem.ContentGroup ?? string.Empty,
                Segments = contentAreaItem.AllowedRoles == null ? EmptySegments : [.. contentAreaItem.AllowedRoles.Select(MapVisitorGroupToPublic)],
                Content = contentData
            };
        }

        // Helper method to map visitor group ID to name
        private string MapVisitorGroupToPublic(string visitorGroupStringId)
        {
            // A stored role that parses as a GUID and matches a loaded group comes back as the
            // group's name; anything else, such as an unknown ID or a name stored as a fallback,
            // is returned exactly as stored.
            return Guid.TryParse(visitorGroupStringId, out var visitorGroupId) ? _visitorGroupRepository.Load(visitorGroupId)?.Name ?? visitorGroupStringId : visitorGroupStringId;
        }

        // Helper method to map visitor group name to ID
        private string MapVisitorGroupToInternal(string visitorGroupName)
        {
            // Load all visitor groups and find the one with the matching name
            var allVisitorGroups = _visitorGroupRepository.List();
            // The name match ignores case and the first match wins; the full list is fetched once
            // for every segment mapped.
            var visitorGroup = allVisitorGroups.FirstOrDefault(g => g.Name.Equals(visitorGroupName, StringComparison.OrdinalIgnoreCase));

            // If found, return its ID; otherwise return the original string
            return visitorGroup?.Id.ToString() ?? visitorGroupName;
        }

    }
}
