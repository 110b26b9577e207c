/*
 * Maps list properties element by element through the converter that the shared mapper resolves
 * for the element type. On save, each public entry gets an indexed error key. On read, the
 * converted values are put into a new typed list.
 */
using Dalnonix.Cms.Forms.Core.Content.Models;
using System.Collections;
using EPiServer.Core;
using IContentData = Dalnonix.Cms.Forms.Core.Content.Models.IContentData;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class CollectionListConverter : PropertyConverter<PropertyCollection, IList, IList>
{
    public override IList GetInternalValue(PropertyCollection propertyData, PropertyMappingContext context)
    {
        return propertyData.ListValues;
    }

    public override IList ToInternal(IList list, PropertyMappingContext context)
    {
        // The item type comes from the property's declared value type. When no IList<T> is found,
        // the public list is returned as it is and no entries are converted.
        var itemType = GetGenericCollectionType(context.CurrentProperty.PropertyValueType);
        if (itemType is null)
        {
            return list;
        }

        return MapToInternalList(context, itemType, list);
    }

    public override IList ToPublic(IList listValues, PropertyMappingContext mappingContext)
    {
        // Needs at least one entry: the converter is chosen from the first entry's runtime type
        // and then used for all entries.
        var converter = mappingContext.PropertyDataMapper.ResolveValueConverter(listValues[0].GetType());

        var publicValues = listValues
            .OfType<object>()
            .Select(o => converter.ToPublic(o, mappingContext))
            .ToArray();

        var publicValueType = publicValues.First().GetType();
        // Block results are stored in a List<IContentData>, so entries built from different
        // content types fit one list. Other results use the first result's exact type.
        var listType = publicValueType.IsAssignableTo(typeof(IContentData)) ? typeof(IContentData) : publicValueType;

        var newList = (Activator.CreateInstance(typeof(List<>).MakeGenericType(listType)) as IList)!;

        foreach (var publicValue in publicValues)
        {
            newList.Add(publicValue);
        }

        return newList;
    }

    /// <summary>
    /// Returns T only when the given type is, or implements, a constructed IList&lt;T&gt;.
    /// Otherwise it returns null.
    /// </summary>
    private static Type? GetGenericCollectionType(Type? listType)
    {
        // A list class such as List<Foo> implements IList<Foo> rather than deriving from it
        listType = listType?.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>)) ?? listType;
        // The loop then keeps IList<Foo> itself, and ends at null when no IList<T> was found
        while (listType is not null && !(listType.IsGenericType && listType.GetGenericTypeDefinition() == typeof(IList<>)))
        {
            listType = listType.BaseType;
        }
        if (listType is null || !listType.IsGenericType)
        {
            return null;
        }

        return listType.GetGenericArguments().First();
    }

    private IList MapToInternalList(PropertyMappingContext context, Type itemType, object publicValue)
    {
        var list = (Activator.CreateInstance(typeof(List<>)
                                            .MakeGenericType(itemType)) as IList)!;

        var publicIList = CastAndValidate<IList>(context, publicValue);

        var valueConverter = context.PropertyDataMapper.ResolveValueConverter(itemType);
        for (var i = 0; i < publicIList.Count; i++)
        {
            // Example: key "Options" gives "Options[2]" for the third entry, so nested errors
            // point to the entry.
            var newContext = context with { Key = $"{context.Key}[{i}]" };
            // A null entry fails the whole mapping with the indexed key instead of being skipped.
            var value = publicIList[i] ?? throw new InvalidModelException("Null entries are not allowed in list properties", newContext.Key);

            list.Add(valueConverter.ToInternal(value, newContext));
        }
        return list;
    }
}
