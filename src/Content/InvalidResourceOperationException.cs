/*
 * Defines an InvalidOperationException subtype with the three standard constructors, so callers
 * can catch it apart from other invalid operations.
 */
namespace Dalnonix.Cms.Forms.Core.Content;

internal sealed class InvalidResourceOperationException : InvalidOperationException
{
    public InvalidResourceOperationException() : base()
    {
    }

    public InvalidResourceOperationException(string? message) : base(message)
    {
    }

    public InvalidResourceOperationException(string? message, Exception? innerException) : base(message, innerException)
    {
    }
}
