/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: how an
 * element's conditions combine.
 */
namespace EPiServer.Forms.Implementation;

public enum ConditionCombination
{
    All,
    Any
}
