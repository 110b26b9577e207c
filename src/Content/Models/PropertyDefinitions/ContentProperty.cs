/*
 * Defines a single content property with its Type fixed to Content; the common fields come from
 * ContentTypeProperty. It adds allowed and restricted content type name lists, which writers edit
 * through IList properties. Readers of IContentProperty see the same lists through read-only
 * wrappers.
 */
using System;
using System.Collections.Generic;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IContentProperty"/> item.
/// </summary>
internal sealed class ContentProperty : ContentTypeProperty, IContentProperty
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
        // Returns the live list, so a caller can add or remove names in place without going
        // through the setter.
        get => _allowedTypes;
        // The setter builds a new list from the value instead of keeping the caller's object.
        // Passing null throws ArgumentNullException.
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
    /// Initializes a new instance of the <see cref="ContentProperty"/> class.
    /// </summary>
    public ContentProperty()
        : base(PropertyDataType.Content)
    {
        // Both lists start empty, so the getters and the interface views never return null.
        _allowedTypes = new List<string>();
        _restrictedTypes = new List<string>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ContentProperty"/> class using the specified source content property.
    /// </summary>
    /// <param name="source">The content property to be used as the data source.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="source"/> is <see langword="null" />.
    /// </exception>
    public ContentProperty(IContentProperty source) : base(source)
    {
        // A null source already fails in the base ContentTypeProperty constructor, which runs
        // first.
        ArgumentNullException.ThrowIfNull(source);

        // New lists are built from the source's names, so the two properties don't share list
        // objects afterwards.
        _allowedTypes = new List<string>(source.AllowedTypes);
        _restrictedTypes = new List<string>(source.RestrictedTypes);
    }

    /// <summary>
    /// The wrapper tracks the list the field holds at call time. After a setter call, only newly
    /// requested wrappers show the new names.
    /// </summary>
    IReadOnlyList<string> IContentProperty.AllowedTypes => _allowedTypes.AsReadOnly();
    IReadOnlyList<string> IContentProperty.RestrictedTypes => _restrictedTypes.AsReadOnly();

    /// <summary>
    /// Always non-null, because every path that assigns it builds a new list.
    /// </summary>
    private List<string> _allowedTypes;
    private List<string> _restrictedTypes;
}
