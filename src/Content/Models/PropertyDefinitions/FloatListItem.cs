/*
 * Describes the item schema for a list of floating-point numbers, with the item type fixed to
 * Float. Each item can carry inclusive minimum and maximum bounds and an enumeration of allowed
 * values, written to JSON as enum. It implements no separate read-only interface, so
 * FloatListProperty uses this class as both its writable and its read-only item type.
 */
using System;
using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents a float list item.
/// </summary>
internal sealed class FloatListItem : ListPropertyItem
{
    /// <summary>
    /// Gets or sets the minimum value for the number to be considered valid (inclusive).
    /// </summary>
    public double? Minimum { get; set; }

    /// <summary>
    /// Gets or sets the maximum value for the number to be considered valid (inclusive).
    /// </summary>
    public double? Maximum { get; set; }

    /// <summary>
    /// Gets or sets the value restrictions.
    /// </summary>
    [JsonPropertyName("enum")]
    public EnumerationSettings<double> Enumeration { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatListItem"/> class.
    /// </summary>
    public FloatListItem()
        : base(PropertyDataType.Float)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatListItem"/> class using the specified source float list item.
    /// </summary>
    /// <param name="source">The float list item to be used as the data source.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="source"/> is <see langword="null" />.
    /// </exception>
    public FloatListItem(FloatListItem source)
        : base(source)
    {
        // The base ListPropertyItem constructor has already thrown for a null source by the time
        // this runs.
        ArgumentNullException.ThrowIfNull(source);

        // Nullable bounds copy across as they are: a source with no Maximum gives an item with no
        // Maximum, and no ordering check is made between the two.
        Minimum = source.Minimum;
        Maximum = source.Maximum;
        // The source is the concrete class, so its Enumeration value is assigned directly with no
        // cast.
        Enumeration = source.Enumeration;
    }
}
