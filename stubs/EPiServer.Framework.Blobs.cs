/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: binary
 * data named by its URI.
 */
namespace EPiServer.Framework.Blobs;

public class Blob(Uri id)
{
    public Uri ID { get; } = id;
}

public interface IBlobFactory
{
    Blob GetBlob(Uri id);
}

public class BlobFactory : IBlobFactory
{
    public Blob GetBlob(Uri id) => new(id);
}
