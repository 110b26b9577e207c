/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: access
 * rights. Every user may read content; editing rights belong to signed-in users in the editors
 * role that the host registration names.
 */
using System.Security.Principal;
using EPiServer.Core;
using Microsoft.AspNetCore.Http;

namespace EPiServer.Security;

public enum AccessLevel
{
    Read = 1,
    Edit = 4
}

public interface IContentAccessEvaluator
{
    bool HasAccess(IContent content, IPrincipal? principal, AccessLevel access);
}

/// <summary>
/// A null principal means the user of the current request.
/// </summary>
public class ContentAccessEvaluator(IHttpContextAccessor httpContextAccessor, string editorsRole) : IContentAccessEvaluator
{
    public bool HasAccess(IContent content, IPrincipal? principal, AccessLevel access)
    {
        principal ??= httpContextAccessor.HttpContext?.User;
        return access <= AccessLevel.Read || (principal?.Identity?.IsAuthenticated == true && principal.IsInRole(editorsRole));
    }
}
