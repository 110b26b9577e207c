/*
 * Holds one component of a composition, either a reference to another content item or inline
 * content with its type name. The setters of Reference, ContentType and Content keep these two
 * forms apart by clearing the other side when one is set. The interface view exposes the segments
 * as a read-only wrapper and the content as IContentData.
 */
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal class ContentComponent : IContentComponent
{
    /// <summary>
    /// Starts with empty strings, an empty reference, no content and an empty segment list.
    /// </summary>
    public ContentComponent() => (DisplayOption, SegmentationGroup, Name, _contentType, _reference, _segments) = ("", "", "", "", ContentReference.Empty, new());

    /// <summary>
    /// Create a shallow copy of the source
    /// </summary>
    public ContentComponent(IContentComponent source)
    {
        ArgumentNullException.ThrowIfNull(source);

        DisplayOption = source.DisplayOption;
        SegmentationGroup = source.SegmentationGroup;
        Name = source.Name;
        // Only the segment list is copied; the content object is shared with the source, and
        // content that is not a ContentData becomes null.
        _segments = new(source.Segments);
        _reference = source.Reference;
        _contentType = source.ContentType;
        _content = source.Content as ContentData;
    }

    public string Name { get; set; }

    public string DisplayOption { get; set; }

    public string SegmentationGroup { get; set; }

    /// <summary>
    /// List of identifiers of segments to which content should be targeted
    /// (exclusively if multiple segments are provided).
    /// </summary>
    public IList<string> Segments
    {
        get => _segments;
        init => _segments = new(value ?? throw new ArgumentNullException(nameof(value)));
    }

    /// <summary>
    /// Reference to a content item containing the actual content.
    /// Mutually exclusive with <seealso cref="ContentType" /> / <seealso cref="Content" />.
    /// </summary>
    public ContentReference Reference
    {
        get => _reference;
        set
        {
            _reference = value;
            // Setting ContentReference.Empty leaves type, content and name as they were; any other
            // reference clears all three, including Name.
            if (_reference != ContentReference.Empty)
                (_contentType, _content, Name) = ("", null, "");
        }
    }

    /// <summary>
    /// Logical name of the type of content that should be created to hold content inline in a composition structure.
    /// Mutually exclusive with <seealso cref="Reference" />.
    /// </summary>
    public string ContentType
    {
        get => _contentType;
        set
        {
            _contentType = value;
            // Any non-null type, even an empty string, clears the reference.
            if (_contentType != null)
            {
                _reference = ContentReference.Empty;
            }
        }
    }

    /// <summary>
    /// Content that should be present inline in a composition structure.
    /// The ContentType property is defined and set from Content.
    /// Mutually exclusive with <seealso cref="Reference" />
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public ContentData Content
    {
        get => _content!;
        set
        {
            _content = value;
            if (_content is null)
            {
                _contentType = "";
                return;
            }

            // Content without a type key keeps the previous ContentType value.
            if (_content?.ContentTypeKey is { } contentTypeKey)
                _contentType = contentTypeKey;

            _reference = ContentReference.Empty;
        }
    }

    /// <summary>
    /// Wraps the live list on every call, so the view shows later changes to Segments.
    /// </summary>
    IReadOnlyList<string> IContentComponent.Segments => new ReadOnlyCollection<string>(Segments);

    IContentData? IContentComponent.Content => Content;

    private readonly List<string> _segments;
    private ContentReference _reference;
    private string _contentType;
    private ContentData? _content;
}
