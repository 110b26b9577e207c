/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the marker
 * interfaces that tell form containers and form elements apart from other content.
 */
namespace EPiServer.Forms.Core;

public interface IFormContainerBlock
{
}

public interface IElementBlock
{
}
