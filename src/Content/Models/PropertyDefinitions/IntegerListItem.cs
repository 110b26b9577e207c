/*
 * Describes the item schema for a list of integers, with the item type fixed to Integer. Each item
 * can carry optional inclusive bounds and an enumeration of allowed values, written to JSON as
 * enum. Writers work with the concrete EnumerationSettings<int>, while IIntegerListItem readers
 * receive the same object through its interface type.
 */
using System;
using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IIntegerListItem"/> item.
/// </summary>
internal sealed class IntegerListItem : ListPropertyItem, IIntegerListItem
{
    /// <summary>
    /// Gets or sets the minimum value for the number to be considered valid (inclusive).
    /// </summary>
    public int? Minimum { get; set; }

    /// <summary>
    /// Gets or sets the maximum value for the number to be considered valid (inclusive).
    /// </summary>
    public int? Maximum { get; set; }

    /// <summary>
    /// Gets or sets the value restrictions.
    /// </summary>
    [JsonPropertyName("enum")]
    public EnumerationSettings<int> Enumeration { get; set; }

    /// <summary>
    /// Returns the very object stored in Enumeration, only typed as the interface.
    /// </summary>
    IEnumerationSettings<int> IIntegerListItem.Enumeration => Enumeration;

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerListItem"/> class.
    /// </summary>
    public IntegerListItem()
        : base(PropertyDataType.Integer)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerListItem"/> class using the specified source integer list item.
    /// </summary>
    /// <param name="source">The integer list item to be used as the data source.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="source"/> is <see langword="null" />.
    /// </exception>
    public IntegerListItem(IntegerListItem source)
        : base(source)
    {
        // The base constructor, which runs first, already throws for a null source.
        ArgumentNullException.ThrowIfNull(source);

        // The bounds are copied unchanged and without comparing them, so a source with Minimum 10
        // and Maximum 5 yields the same pair.
        Minimum = source.Minimum;
        Maximum = source.Maximum;
        // The source is the concrete IntegerListItem, so Enumeration is assigned directly.
        // IntegerProperty, whose copy constructor takes the interface, has to cast instead.
        Enumeration = source.Enumeration;
    }
}
