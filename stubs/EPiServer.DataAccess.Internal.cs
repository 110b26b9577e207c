/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the
 * stored form of a JSON property, which is its JSON text.
 */
using EPiServer.Core;

namespace EPiServer.DataAccess.Internal;

public class PropertyDataRecord
{
    public string? LongString { get; set; }
}

public class PropertyValueConverterContext
{
}

public class PropertyValueConverter
{
    public PropertyDataRecord GetValue(PropertyData property, PropertyValueConverterContext context) => new() { LongString = property.Value as string };

    public void SetValue(PropertyData property, PropertyDataRecord record, PropertyValueConverterContext context) => property.Value = record.LongString;
}

public class PropertyValueConverterFactory
{
    private readonly PropertyValueConverter _converter = new();

    public PropertyValueConverter Get(Type propertyType) => _converter;
}
