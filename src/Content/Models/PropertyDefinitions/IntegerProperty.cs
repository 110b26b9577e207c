/*
 * Defines a single integer property with Type fixed to Integer. It has optional inclusive bounds,
 * and validation of Maximum is tied to Minimum through the GreaterThan attribute. An enumeration
 * of allowed values is written to JSON as enum. The copy constructor accepts any IIntegerProperty
 * but requires its enumeration to be the concrete settings class.
 */
using System;
using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IIntegerProperty"/> item.
/// </summary>
internal sealed class IntegerProperty : ContentTypeProperty, IIntegerProperty
{
    /// <summary>
    /// Gets or sets the minimum value for the number to be considered valid (inclusive).
    /// </summary>
    public int? Minimum { get; set; }

    /// <summary>
    /// Gets or sets the maximum value for the number to be considered valid (inclusive).
    /// </summary>
    [GreaterThan(nameof(Minimum))]
    public int? Maximum { get; set; }

    /// <summary>
    /// Gets or sets the value restrictions.
    /// </summary>
    [JsonPropertyName("enum")]
    public EnumerationSettings<int> Enumeration { get; set; }

    /// <summary>
    /// Returns the same EnumerationSettings&lt;int&gt; object, typed for IIntegerProperty readers.
    /// </summary>
    IEnumerationSettings<int> IIntegerProperty.Enumeration => Enumeration;

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerProperty"/> class.
    /// </summary>
    public IntegerProperty() : base(PropertyDataType.Integer)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerProperty"/> class using the specified source integer property.
    /// </summary>
    /// <param name="source">The integer property to be used as the data source.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="source"/> is <see langword="null" />.
    /// </exception>
    public IntegerProperty(IIntegerProperty source) : base(source)
    {
        // A null source has already been rejected by the base ContentTypeProperty constructor.
        ArgumentNullException.ThrowIfNull(source);

        // Bounds are copied as they are, without checking Minimum against Maximum.
        Minimum = source.Minimum;
        Maximum = source.Maximum;
        // The interface only promises IEnumerationSettings<int>. This cast requires the source to
        // hold an EnumerationSettings<int> and throws InvalidCastException for any other
        // implementation.
        Enumeration = (EnumerationSettings<int>)source.Enumeration;
    }
}
