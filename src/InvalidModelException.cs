/*
 * An `ArgumentException` that also carries per-member errors in `Errors` and can carry the invalid
 * `Model`. The message-only constructors keep the default `Errors` instance. The constructors that
 * take a member all go through the private constructor, which replaces `Errors` with a single
 * entry. When no separate member message is given, the member's entry repeats the exception
 * message.
 */
namespace Dalnonix.Cms.Forms.Core;

/// <summary>
/// A custom exception thrown when a model is invalid.
/// </summary>
/// <remarks>Please see <seealso href="https://learn.microsoft.com/en-us/aspnet/core/web-api/handle-errors#automatic-http-400-responses">Automatic HTTP 400 responses</seealso> for details.</remarks>
public sealed class InvalidModelException : ArgumentException
{
    /// <summary>
    /// Specifies a list of errors.
    /// 
    /// If there are no errors in this dictionaty then the model is considered valid.
    /// </summary>
    public IDictionary<string, IEnumerable<string>> Errors { get; init; } = new ModelErrorDictionary();

    /// <inheritdoc />
    public InvalidModelException(string message) : base(message)
    {
    }

    /// <inheritdoc />
    public InvalidModelException(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes an instance of <see cref="InvalidModelException"/> with a specific message and a member that also has the same error message.
    /// </summary>
    /// <param name="message">Specifies the exception message.</param>
    /// <param name="member">The model's member name. This will be added to the <see cref="Errors"/> dictionary.</param>
    public InvalidModelException(string message, string member) : this(message, member, message, null)
    {
    }

    /// <summary>
    /// Initializes an instance of <see cref="InvalidModelException"/> with a specific message and an inner exception.
    /// </summary>
    /// <param name="message">Specifies the exception message.</param>
    /// <param name="member">The model's member name. This will be added to the <see cref="Errors"/> dictionary.</param>
    /// <param name="innerException">Specifies the inner exception used.</param>
    public InvalidModelException(string message, string member, Exception innerException) : this(message, member, message, innerException)
    {
    }

    /// <summary>
    /// Initializes an instance of <see cref="InvalidModelException"/> with a specific message and a member along with its own error message.
    /// </summary>
    /// <param name="message">Specifies the exception message.</param>
    /// <param name="member">The model's member name. This will be added to the <see cref="Errors"/> dictionary.</param>
    /// <param name="memberMessage">Specifies the member's error message. This will be added to the <paramref name="member"/> to create an entry in the <see cref="Errors"/> dictionary.</param>
    /// <param name="innerException">Specifies the optional inner exception.</param>
    private InvalidModelException(string message, string member, string memberMessage, Exception? innerException) : base(message, innerException)
    {
        // In the public constructors `memberMessage` is `message`, so a null message also throws
        // here, with the parameter named `memberMessage`.
        ArgumentNullException.ThrowIfNull(member, nameof(member));
        ArgumentNullException.ThrowIfNull(memberMessage, nameof(memberMessage));

        // For example, `("Name is required", "Name")` gives one entry, Name mapped to "Name is
        // required", added through the dictionary's two-string `Add`. An object initializer that
        // sets `Errors` runs after the constructor, so it would replace this entry.
        Errors = new ModelErrorDictionary
        {
            { member, memberMessage }
        };
    }

    /// <summary>
    /// Specifies the model which is considered invalid.
    /// </summary>
    public object? Model { get; init; }
}
