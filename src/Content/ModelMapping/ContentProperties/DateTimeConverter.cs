/*
 * Converts date properties between the stored DateTime and a public DateTimeOffset; incoming
 * values outside the range the data layer can store are rejected, and accepted values are
 * normalised to UTC.
 */
using EPiServer.Data;
using Dalnonix.Cms.Forms.Core;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class DateTimeConverter : PropertyConverter<EPiServer.Core.PropertyDate, DateTime, DateTimeOffset>
{
    /// <summary>
    /// Both range bounds are taken as UTC instants.
    /// </summary>
    private static readonly DateTimeOffset DateTimeMin = new(EPiServer.Data.DateTimeConverter.MinValue, TimeSpan.Zero);
    private static readonly DateTimeOffset DateTimeMax = new(EPiServer.Data.DateTimeConverter.MaxValue, TimeSpan.Zero);

    public override DateTime GetInternalValue(EPiServer.Core.PropertyDate propertyData, PropertyMappingContext context)
    {
        // A property with no date reads as default(DateTime), which is DateTime.MinValue.
        return propertyData.Date!.GetValueOrDefault();
    }

    public override void SetInternalValue(EPiServer.Core.PropertyDate propertyData, DateTime internalValue)
    {
        propertyData.Date = internalValue;
    }

    public override DateTime ToInternal(DateTimeOffset publicValue, PropertyMappingContext mappingContext)
    {
        // DateTimeOffset comparisons use the UTC instant, so the input's offset does not affect
        // the range check.
        if (publicValue < DateTimeMin || publicValue > DateTimeMax)
        {
            throw new InvalidModelException(
                $"DateTime properties must be between '{DateTimeMin:O}' and '{DateTimeMax:O}'.",
                mappingContext.Key);
        }
        // The stored value is the UTC instant with DateTimeKind.Utc; for example, 10:00 at offset
        // +02:00 is stored as 08:00.
        return publicValue.UtcDateTime;
    }

    public override DateTimeOffset ToPublic(DateTime internalValue, PropertyMappingContext mappingContext)
    {
        return internalValue.ToTimeStamp();
    }
}
