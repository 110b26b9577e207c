/*
 * Describes the item schema for a list of strings, with the item type fixed to String. Each item
 * can carry optional length limits, written as minLength and maxLength, and a regular-expression
 * Pattern checked by EcmaRegexPattern. It also carries an enumeration of allowed values, written
 * as enum. The relation between the limits rests on the validation attributes: both lengths must
 * be non-negative, and MaximumLength is compared with MinimumLength through GreaterThan.
 */
using System;
using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IStringListItem"/> item.
/// </summary>
internal sealed class StringListItem : ListPropertyItem, IStringListItem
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
    /// Returns the same object as Enumeration, typed for IStringListItem readers.
    /// </summary>
    IEnumerationSettings<string> IStringListItem.Enumeration => Enumeration;

    /// <summary>
    /// Initializes a new instance of the <see cref="StringListItem"/> class.
    /// </summary>
    public StringListItem()
        : base(PropertyDataType.String)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StringListItem"/> class using the specified source string list item.
    /// </summary>
    /// <param name="source">The string list item to be used as the data source.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="source"/> is <see langword="null" />.
    /// </exception>
    public StringListItem(IStringListItem source)
        : base(source)
    {
        // The base ListPropertyItem constructor has already thrown for a null source before this
        // line runs.
        ArgumentNullException.ThrowIfNull(source);

        // Lengths and pattern are copied without validation, so a source with MinimumLength 5 and
        // MaximumLength 3 copies as is.
        MinimumLength = source.MinimumLength;
        MaximumLength = source.MaximumLength;
        Pattern = source.Pattern;
        // The interface exposes only IEnumerationSettings<string>. This cast throws
        // InvalidCastException unless the source holds an EnumerationSettings<string>.
        Enumeration = (EnumerationSettings<string>)source.Enumeration;
    }
}
