/*
 * Converts nested block properties between EPiServer BlockData and the public content model. On
 * save, it takes the block the property already holds, or creates one for the content type. It
 * then maps each of the block's properties from the public value through the shared mapper. On
 * read, it loads the block's content type and maps every property that has a value.
 */
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.SpecializedProperties;
using Dalnonix.Cms.Forms.Core.Content.ModelMapping;
using Dalnonix.Cms.Forms.Core.Content.Models;
using System.Diagnostics.CodeAnalysis;
using IContentData = Dalnonix.Cms.Forms.Core.Content.Models.IContentData;
using ContentData = Dalnonix.Cms.Forms.Core.Content.Models.ContentData;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class BlockConverter : PropertyConverter<PropertyBlock, BlockData, IContentData>
{
    private readonly IContentTypeRepository _epiContentTypeRepository;
    private readonly IPropertyDefinitionRepository _epiPropertyDefinitionRepository;
    private readonly ContentTypeMapper _contentTypeMapper;

    private readonly IBlockPropertyFactory _epiBlockPropertyFactory;

    public BlockConverter(IContentTypeRepository epiContentTypeRepository, IPropertyDefinitionRepository epiPropertyDefinitionRepository, ContentTypeMapper contentTypeMapper, IBlockPropertyFactory epiBlockPropertyFactory)
    {
        _epiContentTypeRepository = epiContentTypeRepository;
        _epiPropertyDefinitionRepository = epiPropertyDefinitionRepository;
        _contentTypeMapper = contentTypeMapper;
        _epiBlockPropertyFactory = epiBlockPropertyFactory;
    }

    public override BlockData ToInternal(IContentData publicValue, PropertyMappingContext context)
    {
        BlockData? block = null;
        // A block property supplies its own block, or its content type when the block is empty.
        // Any other property, for example a list item, needs its definition's item type to create
        // a block.
        if (context.CurrentProperty is IPropertyBlock propertyBlock)
        {
            block = propertyBlock.Block ?? _epiBlockPropertyFactory.Create(_epiContentTypeRepository.Load(propertyBlock.ContentTypeID).GUID);
        }
        else
        {
            var definition = _epiPropertyDefinitionRepository.Load(context.CurrentProperty.PropertyDefinitionID);
            block = _epiBlockPropertyFactory.Create(definition.ItemTypeReference.GUID);
        }

        // Assign properties to block
        foreach (var epiBlockProperty in block.Property)
        {
            if (publicValue.Properties.TryGetValue(epiBlockProperty.Name, out var publicPropValue))
            {
                // The nested key joins names with dots, e.g. "Address.Street", for error
                // reporting.
                context.PropertyDataMapper.MapToInternal(publicPropValue, epiBlockProperty, context with
                {
                    Key = context.Key + "." + epiBlockProperty.Name,
                    CurrentProperty = epiBlockProperty
                });
            }
            else
            {
                context.PropertyDataMapper.ClearProperty(epiBlockProperty);
            }
        }

        return block;
    }

    public override IContentData ToPublic(BlockData block, PropertyMappingContext mappingContext)
    {
        var contentType = _epiContentTypeRepository.Load(block.ContentTypeID);
        var contentData = new ContentData(_contentTypeMapper.MapToPublic(contentType));
        // Properties with no value are left out of the public dictionary instead of being added as
        // nulls.
        foreach (var property in block.Property.Where(p => !p.IsNull))
        {
            // Only the language is passed on here. The property path in Key is not extended for
            // nested values on read.
            contentData.Properties.Add(property.Name, mappingContext.PropertyDataMapper.MapToPublic(property, mappingContext.CurrentLanguage));
        }

        return contentData;
    }
}
