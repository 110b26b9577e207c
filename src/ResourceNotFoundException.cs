/*
 * Signals that a requested resource does not exist; handlers catching InvalidOperationException
 * also catch it.
 */
namespace Dalnonix.Cms.Forms.Core;

public sealed class ResourceNotFoundException : InvalidOperationException
{
    public ResourceNotFoundException(string message) : base(message) { }

    public ResourceNotFoundException(string message, Exception innerException) : base(message, innerException) { }
}
