/*
 * Defines a single floating-point property. ContentTypeProperty supplies the shared fields with
 * Type fixed to Float. This class adds inclusive Minimum and Maximum bounds and an enumeration of
 * allowed values, written to JSON as enum. IFloatProperty readers see that enumeration through its
 * interface type.
 */
using System;
using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IFloatProperty"/> item.
/// </summary>
internal sealed class FloatProperty : ContentTypeProperty, IFloatProperty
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
    /// Returns the same object as Enumeration, typed as IEnumerationSettings&lt;double&gt; for
    /// interface readers.
    /// </summary>
    IEnumerationSettings<double> IFloatProperty.Enumeration => Enumeration;

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatProperty"/> class.
    /// </summary>
    public FloatProperty()
        : base(PropertyDataType.Float)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatProperty"/> class using the specified source float property.
    /// </summary>
    /// <param name="source">The float property to be used as the data source.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="source"/> is <see langword="null" />.
    /// </exception>
    public FloatProperty(FloatProperty source)
        : base(source)
    {
        // A null source is already rejected by the base constructor, which runs before this body.
        ArgumentNullException.ThrowIfNull(source);

        // Both bounds are copied unchanged, nulls included; nothing here compares them with each
        // other.
        Minimum = source.Minimum;
        Maximum = source.Maximum;
        // The copy constructor takes the concrete FloatProperty, so the enumeration needs no cast,
        // unlike the interface-based copies.
        Enumeration = source.Enumeration;
    }
}
