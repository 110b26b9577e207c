/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the
 * providers of content type bases.
 */
namespace EPiServer.DataAbstraction.RuntimeModel;

public interface IContentTypeBaseProvider
{
    IEnumerable<ContentTypeBase> ContentTypeBases { get; }
}
