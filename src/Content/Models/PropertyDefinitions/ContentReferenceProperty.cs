/*
 * Defines a single content reference property with its Type fixed to ContentReference; the shared
 * fields come from ContentTypeProperty. It adds allowed and restricted content type name lists.
 * Writers edit them through mutable IList properties. Readers of IContentReferenceProperty see the
 * same lists through read-only wrappers, created each time they are read.
 */
using System;
using System.Collections.Generic;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IContentReferenceProperty"/> item.
/// </summary>
internal sealed class ContentReferenceProperty : ContentTypeProperty, IContentReferenceProperty
{
    /// <summary>
    /// Gets or sets the list of content types that are allowed to be used as a reference.
    /// </summary>
    /// <remarks>
    /// When specifying an asterisk character (*), all content types will be allowed.
    /// When this property is not specified, all content types will be restricted.
    /// </remarks>
    public IList<string> AllowedTypes
    {
        // Returns the stored list itself, so in-place edits change this property directly.
        get => _allowedTypes;
        // The incoming names are copied into a new list, and null is rejected with
        // ArgumentNullException, so a caller's collection is never kept by reference.
        set => _allowedTypes = new List<string>(value ?? throw new ArgumentNullException(nameof(value)));
    }

    /// <summary>
    /// Gets or sets the list of content types that are restricted to be used as a reference.
    /// </summary>
    /// <remarks>
    /// When specifying an asterisk character (*), all content types will be restricted.
    /// When this property is not specified, all content types will be allowed.
    /// </remarks>
    public IList<string> RestrictedTypes
    {
        get => _restrictedTypes;
        set => _restrictedTypes = new List<string>(value ?? throw new ArgumentNullException(nameof(value)));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ContentReferenceProperty"/> class.
    /// </summary>
    public ContentReferenceProperty()
        : base(PropertyDataType.ContentReference)
    {
        // Empty lists are the starting state, so the getters and read-only views never see null.
        _allowedTypes = new List<string>();
        _restrictedTypes = new List<string>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ContentReferenceProperty"/> class using the specified source content property.
    /// </summary>
    /// <param name="source">The content property to be used as the data source.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="source"/> is <see langword="null" />.
    /// </exception>
    public ContentReferenceProperty(IContentReferenceProperty source) : base(source)
    {
        // The base constructor, which runs first, already throws for a null source.
        ArgumentNullException.ThrowIfNull(source);

        // Builds new lists from the source's names instead of sharing the source's lists.
        _allowedTypes = new List<string>(source.AllowedTypes);
        _restrictedTypes = new List<string>(source.RestrictedTypes);
    }

    /// <summary>
    /// Each read returns a wrapper over the list held at that moment. A wrapper obtained earlier
    /// keeps the old list if the setter later replaces it.
    /// </summary>
    IReadOnlyList<string> IContentReferenceProperty.AllowedTypes => _allowedTypes.AsReadOnly();
    IReadOnlyList<string> IContentReferenceProperty.RestrictedTypes => _restrictedTypes.AsReadOnly();

    /// <summary>
    /// Non-null by construction: only the constructors and setters assign it, each with a new list.
    /// </summary>
    private List<string> _allowedTypes;
    private List<string> _restrictedTypes;
}
