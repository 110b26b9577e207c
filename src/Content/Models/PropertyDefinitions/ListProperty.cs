/*
 * Builds list properties in three layers. IListProperty<T> exposes typed items. The non-generic
 * ListProperty fixes the property Type to Array and stores the item schema plus the minItems and
 * maxItems limits. ListProperty<TWritable, TReadOnly> hides Items with a typed view for each
 * concrete list class. The item schema always lives in the one base Items storage: the generic
 * property reads it by casting and writes it through to the base. For example, new
 * IntegerListProperty() creates a fresh IntegerListItem, giving Type array and Items.Type integer.
 */
using System;
using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.Models.Json;
using Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Defines the properties and methods for an <see cref="IListProperty"/>.
/// </summary>
/// <remarks>
/// This interface is used to enable the usage of the <see cref="PropertyDataType.Array"/> property.
/// </remarks>
/// <typeparam name="T">The list item type.</typeparam>
internal interface IListProperty<out T> : IListProperty
    where T : IListPropertyItem
{
    /// <summary>
    /// Gets the schema used to describe the list items.
    /// </summary>
    new T Items { get; }

    /// <summary>
    /// A default interface implementation answers the non-generic Items with the typed one, so
    /// implementers only supply T Items.
    /// </summary>
    IListPropertyItem IListProperty.Items => Items;
}

/// <summary>
/// Abstract class <see cref="ListProperty"/> used for list property types.
/// </summary>
internal abstract class ListProperty : ContentTypeProperty, IListProperty
{
    /// <summary>
    /// Gets the schema used to describe the list items.
    /// </summary>
    [JsonPropertyOrder(-45)]
    [JsonInclude]
    public ListPropertyItem Items { get; internal set; }

    /// <summary>
    /// Gets or sets an integer with a minimum value of 0 indicating the length of an array.
    /// </summary>
    [NonNegative]
    [JsonPropertyOrder(-51)]
    [JsonPropertyName("minItems")]
    public int? MinimumItems { get; set; }

    /// <summary>
    /// Gets or sets an integer with a minimum value of 0 and greater than or equal to minItems indicating the length of an array.
    /// </summary>
    [NonNegative]
    [GreaterThan(nameof(MinimumItems))]
    [JsonPropertyOrder(-50)]
    [JsonPropertyName("maxItems")]
    public int? MaximumItems { get; set; }

    /// <summary>
    /// Hands interface readers the stored ListPropertyItem itself.
    /// </summary>
    IListPropertyItem IListProperty.Items => Items;

    /// <summary>
    /// Initializes a new instance of the list property type. 
    /// </summary>
    /// <param name="items">An array of <see cref="ListPropertyItem"/> used to describe the item schema.</param>
    protected ListProperty(ListPropertyItem items)
        : base(PropertyDataType.Array)
    {
        // Requiring an item schema keeps Items non-null for every list built through this
        // constructor.
        ArgumentNullException.ThrowIfNull(items);

        // The list's own Type is always array; the element type is read from Items.Type instead.
        Items = items;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ListProperty"/> class using the specified source list property.
    /// </summary>
    /// <param name="source">The list property to be used as the data source.</param>
    protected ListProperty(IListProperty source)
        : base(source)
    {
        // Needs no null check, because the base ContentTypeProperty constructor has already thrown
        // ArgumentNullException for a null source.
        MinimumItems = source.MinimumItems;
        MaximumItems = source.MaximumItems;
        // The cast requires the source's items to be a ListPropertyItem subclass. Any other
        // IListPropertyItem implementation throws InvalidCastException.
        Items = (ListPropertyItem)source.Items;
    }
}

/// <summary>
/// Abstract class <see cref="ListProperty{T, V}"/> used for list property types.
/// </summary>
/// <typeparam name="TWritable">The writable item type.</typeparam>
/// <typeparam name="TReadOnly">The read-only item type.</typeparam>
internal abstract class ListProperty<TWritable, TReadOnly> : ListProperty, IListProperty<TReadOnly>
   where TWritable : ListPropertyItem, TReadOnly, new()
   where TReadOnly : IListPropertyItem
{
    /// <summary>
    /// Gets the schema used to describe the list items.
    /// </summary>
    [JsonPropertyOrder(-45)]
    [JsonInclude]
    public new TWritable Items
    {
        // Invariant: whatever the base Items holds must be a TWritable, because this getter casts.
        // Storing another ListPropertyItem subclass through the base setter makes every later read
        // throw InvalidCastException.
        get => (TWritable)base.Items;
        // Writes go straight to the base storage, so the generic and non-generic Items always
        // return the same object.
        internal set => base.Items = value;
    }

    /// <summary>
    /// The type constraint makes TWritable a TReadOnly, so the typed items convert to the read-only
    /// type without a cast.
    /// </summary>
    TReadOnly IListProperty<TReadOnly>.Items => Items;

    /// <summary>
    /// Initializes a new instance of the <see cref="ListProperty"/> class.
    /// </summary>
    protected ListProperty()
        : this(new TWritable())
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ListProperty"/> class.
    /// </summary>
    /// <param name="item">The <see cref="ListPropertyItem"/> used to describe the list item schema.</param>
    protected ListProperty(TWritable item)
        : base(item)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ListProperty"/> class using the specified source list property.
    /// </summary>
    /// <param name="source">The list property to be used as the data source.</param>
    protected ListProperty(IListProperty<TReadOnly> source)
        : base(source)
    {
        // The base copy constructor has already assigned these three values from the same source
        // before this body runs.
        MinimumItems = source.MinimumItems;
        MaximumItems = source.MaximumItems;
        // This cast narrows the requirement to TWritable: items of any other class throw
        // InvalidCastException.
        Items = (TWritable)source.Items;
    }
}
