/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: objects
 * that may be read-only and give writable copies of themselves.
 */
namespace EPiServer.Data.Entity;

public interface IReadOnly
{
    bool IsReadOnly { get; }

    object CreateWritableClone();
}
