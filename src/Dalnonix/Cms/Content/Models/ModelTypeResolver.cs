/*
 * Maps a content type property to the .NET type its value takes. A property that is not a
 * ContentTypeProperty gets read-only interface types, and any other property gets mutable concrete
 * types. A list property wraps the type resolved for its items.
 */
using System;
using System.Collections.Generic;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;
using Dalnonix.Cms.Forms.Core.Content.Models;

namespace Dalnonix.Cms.Content.Models
{
  internal static class ModelTypeResolver
  {
    public static Type Resolve(IContentTypeProperty contentTypeProperty)
    {
      // This is true for every implementation other than ContentTypeProperty and its subclasses.
      // The same flag then picks the read-only collection and the read-only element type.
      var isReadOnly = contentTypeProperty is not ContentTypeProperty;

      if (contentTypeProperty is IListProperty listProperty)
      {
        var elementType = Resolve(listProperty.Items.Type, isReadOnly);

        // For example, a list of Content items that is not a ContentTypeProperty resolves to
        // IReadOnlyList<IContentComponent>, while a ContentTypeProperty list resolves to
        // IList<ContentComponent>.
        return isReadOnly
          ? typeof(IReadOnlyList<>).MakeGenericType(elementType)
          : typeof(IList<>).MakeGenericType(elementType);
      }

      return Resolve(contentTypeProperty.Type, isReadOnly);
    }

    public static Type Resolve(PropertyDataType type, bool isReadOnly)
    {
      // Binary and Url both map to Uri, and any data type not listed falls back to object.
      return type.ToString().ToLowerInvariant() switch
      {
        PropertyDataTypeKey.Lowered.Boolean => typeof(bool),
        PropertyDataTypeKey.Lowered.Binary => typeof(Uri),
        PropertyDataTypeKey.Lowered.String => typeof(string),
        PropertyDataTypeKey.Lowered.ContentReference => typeof(ContentReference),
        PropertyDataTypeKey.Lowered.DateTime => typeof(DateTimeOffset),
        PropertyDataTypeKey.Lowered.Float => typeof(double),
        PropertyDataTypeKey.Lowered.Integer => typeof(int),
        PropertyDataTypeKey.Lowered.Url => typeof(Uri),
        PropertyDataTypeKey.Lowered.Content => isReadOnly ? typeof(IContentComponent) : typeof(ContentComponent),
        PropertyDataTypeKey.Lowered.Component => isReadOnly ? typeof(IContentData) : typeof(ContentData),
        _ => typeof(object),
      };
    }
  }
}
