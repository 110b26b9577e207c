/*
 * Signals a denied request; it derives directly from Exception, so InvalidOperationException
 * handlers miss it.
 */
namespace Dalnonix.Cms.Forms.Core;

public sealed class UnauthorizedException : Exception
{
    public UnauthorizedException(string message) : base(message) { }

    public UnauthorizedException(string message, Exception innerException) : base(message, innerException) { }
}
