/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: how
 * content is saved.
 */
namespace EPiServer.DataAccess;

public enum SaveAction
{
    Save = 1,
    Publish = 3
}
