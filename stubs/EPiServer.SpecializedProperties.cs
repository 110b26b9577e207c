/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the
 * property kinds for links, URLs, GUIDs, blocks, content area items and binary data.
 */
using EPiServer.Core;
using EPiServer.Framework.Blobs;

namespace EPiServer.SpecializedProperties;

/// <summary>
/// Property kinds for content area items, GUIDs, URLs, links and blobs, keeping their value in the
/// base Value and casting it back on read.
/// </summary>
public interface IPropertyBlock
{
    BlockData Block { get; }

    int ContentTypeID { get; }

    PropertyDataCollection Property { get; }
}

public class PropertyContentAreaItem : PropertyData
{
    public ContentAreaItem? Item { get => (ContentAreaItem?)Value; set => Value = value; }

    public override Type PropertyValueType => typeof(ContentAreaItem);
}

public class PropertyGuid : PropertyData
{
    public Guid? Guid { get => (Guid?)Value; set => Value = value; }

    public override Type PropertyValueType => typeof(Guid);
}

public class PropertyUrl : PropertyData
{
    public Url Url { get => (Url)Value!; set => Value = value; }

    public override Type PropertyValueType => typeof(Url);
}

public class LinkItem
{
    public string? Href { get; set; }

    public string? Title { get; set; }

    public string? Text { get; set; }

    public string? Target { get; set; }
}

public class LinkItemCollection : List<LinkItem>
{
}

public class PropertyLinkItem : PropertyData
{
    public override Type PropertyValueType => typeof(LinkItem);
}

public class PropertyLinkCollection : PropertyData
{
    public LinkItemCollection Links { get => (LinkItemCollection)Value!; set => Value = value; }

    public override Type PropertyValueType => typeof(LinkItemCollection);
}

public class PropertyBlob : PropertyData
{
    public Blob BinaryData { get => (Blob)Value!; set => Value = value; }

    public override Type PropertyValueType => typeof(Blob);
}
