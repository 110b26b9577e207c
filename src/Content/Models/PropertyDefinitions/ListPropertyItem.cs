/*
 * The base of every list item schema. It stores the item's data type, fixed once a constructor
 * sets it, and an optional format string. It uses the same JsonPropertyOrder values, -100 and -96,
 * as Type and Format on ContentTypeProperty, so items and properties order these members alike.
 * Derived item classes either pass their fixed type to the first constructor or copy it from a
 * source item through the second.
 */
using System;
using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Defines the properties for an <see cref="IListPropertyItem"/>.
/// </summary>
internal abstract class ListPropertyItem : IListPropertyItem
{
    /// <summary>
    /// Gets the data type of the list item.
    /// </summary>
    /// <remarks>
    /// This will be the JSON object type of the property definition.
    /// </remarks>
    [SupportedPropertyDataType]
    [JsonPropertyOrder(-100)]
    public PropertyDataType Type { get; }

    /// <summary>
    /// Gets or sets the data format related to the list item value.
    /// </summary>
    /// <remarks>
    /// When specified, "type" must also be specified. If not specified, it is assumed to be a free text.
    /// E.g., "ddd MM/yyyy hh:mm:ss"
    /// </remarks>
    [JsonPropertyOrder(-96)]
    public string? Format { get; set; }

    /// <summary>
    /// Initializes a new instance of the list property type.
    /// </summary>
    /// <param name="type">The data type of the list item.</param>
    /// <param name="format">The data format related to the list item value.</param>
    public ListPropertyItem(PropertyDataType type, string? format = null)
    {
        // Type has no setter, so the two constructors are the only places it is assigned. A format
        // left out stays null.
        Type = type;
        Format = format;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ListPropertyItem"/> class using the specified source list property item.
    /// </summary>
    /// <param name="source">The list property item to be used as the data source.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="source"/> is <see langword="null" />.
    /// </exception>
    public ListPropertyItem(IListPropertyItem source)
    {
        // Derived copy constructors rely on this check, because it runs before their own bodies.
        ArgumentNullException.ThrowIfNull(source);

        // Copying Type from the source means a copy keeps the source's data type even if the class
        // building it would fix a different one.
        Type = source.Type;
        Format = source.Format;
    }
}
