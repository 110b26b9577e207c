/*
 * Describes the item schema for a list of content references, with the item type fixed to
 * ContentReference. Each item carries a list of content type names to allow and a list to
 * restrict. The setters take copies of what they are given. The IContentReferenceListItem view
 * hands out read-only wrappers over the live lists, so readers see in-place edits but cannot make
 * them.
 */
using System;
using System.Collections.Generic;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IContentReferenceListItem"/> item.
/// </summary>
internal sealed class ContentReferenceListItem : ListPropertyItem, IContentReferenceListItem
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
        // Gives direct access to the stored list, so names can be added without replacing the
        // whole collection.
        get => _allowedTypes;
        // A null value throws ArgumentNullException, so the field stays a valid list. Otherwise
        // the names are copied into a new list.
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
    /// Initializes a new instance of the <see cref="ContentReferenceListItem"/> class.
    /// </summary>
    public ContentReferenceListItem()
        : base(PropertyDataType.ContentReference)
    {
        // Start empty so a freshly constructed item exposes empty lists rather than null.
        _allowedTypes = new List<string>();
        _restrictedTypes = new List<string>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ContentReferenceListItem"/> class using the specified source content reference list item.
    /// </summary>
    /// <param name="source">The content reference list item to be used as the data source.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="source"/> is <see langword="null" />.
    /// </exception>
    public ContentReferenceListItem(IContentReferenceListItem source)
        : base(source)
    {
        // Reached only after the base ListPropertyItem constructor has already thrown for a null
        // source.
        ArgumentNullException.ThrowIfNull(source);

        // Fresh lists are built from the source's names, so edits to this item's lists don't reach
        // the source.
        _allowedTypes = new List<string>(source.AllowedTypes);
        _restrictedTypes = new List<string>(source.RestrictedTypes);
    }

    /// <summary>
    /// AsReadOnly wraps the list currently in the field. Replacing the list through the setter
    /// leaves previously returned wrappers pointing at the old one.
    /// </summary>
    IReadOnlyList<string> IContentReferenceListItem.AllowedTypes => _allowedTypes.AsReadOnly();
    IReadOnlyList<string> IContentReferenceListItem.RestrictedTypes => _restrictedTypes.AsReadOnly();

    /// <summary>
    /// Every assignment comes from a constructor or setter that creates a new list, so the field is
    /// never null.
    /// </summary>
    private List<string> _allowedTypes;
    private List<string> _restrictedTypes;
}
