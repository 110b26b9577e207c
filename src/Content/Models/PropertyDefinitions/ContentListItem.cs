/*
 * Describes the item schema for a list whose entries are content items, with two editable lists of
 * content type names: one allowed and one restricted. Writers get the live lists. Readers going
 * through IContentListItem get read-only wrappers around those same lists. Changes made through a
 * list returned by the getter are therefore visible in both views.
 */
using System;
using System.Collections.Generic;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IContentListItem"/> item.
/// </summary>
internal sealed class ContentListItem : ListPropertyItem, IContentListItem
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
        get => _allowedTypes;
        // Copies the incoming names into a new list, so later edits to the caller's collection
        // don't reach this item. Null throws ArgumentNullException, so the field is never null.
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
    /// Initializes a new instance of the <see cref="ContentListItem"/> class.
    /// </summary>
    public ContentListItem()
        : base(PropertyDataType.Content)
    {
        // Both lists start empty rather than null, so the getters and the read-only views always
        // have a list to return.
        _allowedTypes = new List<string>();
        _restrictedTypes = new List<string>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ContentListItem"/> class using the specified source content list item.
    /// </summary>
    /// <param name="source">The content list item to be used as the data source.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="source"/> is <see langword="null" />.
    /// </exception>
    public ContentListItem(IContentListItem source)
        : base(source)
    {
        // The base constructor has already rejected a null source before this body runs.
        ArgumentNullException.ThrowIfNull(source);

        // The source's names are copied into lists owned by this item, so editing one item's lists
        // leaves the other item unchanged.
        _allowedTypes = new List<string>(source.AllowedTypes);
        _restrictedTypes = new List<string>(source.RestrictedTypes);
    }

    /// <summary>
    /// Each call wraps whatever list the field holds at that moment. A wrapper taken before a
    /// setter call keeps showing the replaced list.
    /// </summary>
    IReadOnlyList<string> IContentListItem.AllowedTypes => _allowedTypes.AsReadOnly();
    IReadOnlyList<string> IContentListItem.RestrictedTypes => _restrictedTypes.AsReadOnly();

    /// <summary>
    /// Set only by the constructors and the setters, each of which assigns a freshly built list.
    /// </summary>
    private List<string> _allowedTypes;
    private List<string> _restrictedTypes;
}
