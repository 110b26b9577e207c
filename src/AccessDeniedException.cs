using System;

namespace Dalnonix.Cms.Forms.Core
{
  /// <summary>
  /// The exception that is thrown when a user doesn't have necessary access rights to perform a specific operation
  /// </summary>
  public sealed class AccessDeniedException : Exception
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AccessDeniedException" /> class.
    /// </summary>
    /// <param name="message">The error message.</param>
    public AccessDeniedException(string? message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AccessDeniedException" /> class.
    /// </summary>
    /// <param name="message">The error message.</param>
    /// <param name="innerException">The inner exception.</param>
    public AccessDeniedException(string? message, Exception? innerException) : base(message, innerException)
    {
    }
  }
}
