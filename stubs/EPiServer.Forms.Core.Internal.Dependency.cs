/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: what an
 * element does when its conditions are met, by the name the client side uses.
 */
namespace EPiServer.Forms.Core.Internal.Dependency;

public class ShowAction
{
    public string ClientsideAction => "show";
}

public class HideAction
{
    public string ClientsideAction => "hide";
}
