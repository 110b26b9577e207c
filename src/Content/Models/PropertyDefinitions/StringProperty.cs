/*
 * Defines a single string property with Type fixed to String on top of the shared
 * ContentTypeProperty fields. It adds optional minLength and maxLength limits, a
 * regular-expression Pattern checked by EcmaRegexPattern, and an enumeration of allowed values
 * written as enum. The limits are enforced only by the validation attributes: both must be
 * non-negative, and MaximumLength is tied to MinimumLength through GreaterThan.
 */
using System;
using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IStringProperty"/> item.
/// </summary>
internal sealed class StringProperty : ContentTypeProperty, IStringProperty
{
    /// <summary>
    /// Gets or sets an integer with a minimum value of 0 representing the minimum length of a string.
    /// </summary>
    [NonNegative]
    [JsonPropertyName("minLength")]
    public int? MinimumLength { get; set; }

    /// <summary>
    /// Gets or sets an integer with a minimum value of 0 representing the maximum length of a string.
    /// </summary>
    [NonNegative]
    [GreaterThan(nameof(MinimumLength))]
    [JsonPropertyName("maxLength")]
    public int? MaximumLength { get; set; }

    /// <summary>
    /// Gets or sets the string representing a regular expression to match against.
    /// </summary>
    [EcmaRegexPattern]
    public string? Pattern { get; set; }

    /// <summary>
    /// Gets or sets the value restrictions.
    /// </summary>
    [JsonPropertyName("enum")]
    public EnumerationSettings<string> Enumeration { get; set; }

    /// <summary>
    /// Returns the same EnumerationSettings&lt;string&gt; object, typed for IStringProperty
    /// readers.
    /// </summary>
    IEnumerationSettings<string> IStringProperty.Enumeration => Enumeration;

    /// <summary>
    /// Initializes a new instance of the <see cref="StringProperty"/> class.
    /// </summary>
    public StringProperty()
        : base(PropertyDataType.String)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StringProperty"/> class
    /// using the specified source string property.
    /// </summary>
    /// <param name="source">The string property to be used as the data source.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="source"/> is <see langword="null" />.
    /// </exception>
    public StringProperty(IStringProperty source)
        : base(source)
    {
        // The base ContentTypeProperty constructor runs first and has already rejected a null
        // source.
        ArgumentNullException.ThrowIfNull(source);

        // Copied without checks, so limits such as MinimumLength 8 with MaximumLength 2 carry over
        // unchanged.
        MinimumLength = source.MinimumLength;
        MaximumLength = source.MaximumLength;
        Pattern = source.Pattern;
        // The cast requires the source's enumeration to be an EnumerationSettings<string>. Any
        // other IEnumerationSettings<string> implementation throws InvalidCastException.
        Enumeration = (EnumerationSettings<string>)source.Enumeration;
    }
}
