/*
 * Exception raised for an invalid submit operation; as an InvalidOperationException, broader
 * handlers for that type catch it too.
 */
namespace Dalnonix.Cms.Forms.Core.Model;

public sealed class InvalidSubmitOperationException : InvalidOperationException
{

    public InvalidSubmitOperationException() : base()
    {
    }


    public InvalidSubmitOperationException(string message) : base(message)
    {
    }


    public InvalidSubmitOperationException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
