/*
 * Holds the definition of a content type: its key, names, base type, storage source, audit fields,
 * allowed child types, allowed media file extensions and property definitions. Instances are built
 * directly, copied from any IContentType, or created by System.Text.Json through the
 * JsonConstructor and filled through the init setters; OnDeserialized then drops properties that
 * arrived as null. The init setters turn incoming collections into case-insensitive sets and
 * dictionaries, and the explicit IContentType members hand out read-only forms rather than the
 * internal collections. Validation attributes limit string lengths, and the nested attribute
 * allows media file extensions only on media base types and within a joined length limit.
 */
using Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;
using Dalnonix.Cms.Forms.Core.Content.Models.Json;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

[DebuggerDisplay("{Key}")]
internal class ContentType : IContentType, IJsonOnDeserialized
{
    /// <summary>
    /// These fields are never null, because every constructor assigns all three and the init
    /// setters throw on null input.
    /// </summary>
    private Dictionary<string, ContentTypeProperty> _properties;
    private HashSet<string> _mayContainTypes;
    private HashSet<string> _mediaFileExtensions;

    /// <summary>
    /// Convenience constructor creating a new instance of type <see cref="ContentType"/> with an eventual initialization of the <see cref="Key"/> property.
    /// </summary>
    /// <param name="key">The (invariant) identifier of the content type instance.</param>
    public ContentType(string key) : this(key, ContentBaseType.Page)
    {
    }

    /// <summary>
    /// Creates a new instance of type <see cref="ContentType"/> with an eventual initialization of the <see cref="Key"/> property.
    /// </summary>
    /// <param name="key">The (invariant) identifier of the content type instance.</param>
    /// <param name="baseType">The base type of the content type instance.</param>
    [JsonConstructor]
    public ContentType(string key, ContentBaseType baseType)
    {
        // Strings start empty and dates start at DateTimeOffset.MinValue, so no member is null,
        // and SortOrder keeps its default of 0. System.Text.Json passes key and baseType here,
        // then sets the remaining init and settable members.
        Key = key;
        DisplayName = string.Empty;
        Description = string.Empty;
        BaseType = baseType;
        Source = string.Empty;
        Created = DateTimeOffset.MinValue;
        LastModified = DateTimeOffset.MinValue;
        LastModifiedBy = string.Empty;
        // Property names are looked up ignoring case, so "Title" and "title" are the same entry.
        _properties = new(StringComparer.OrdinalIgnoreCase);
        _mayContainTypes = new(StringComparer.OrdinalIgnoreCase);
        _mediaFileExtensions = new(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Convenience constructor for creating a new instance of type <see cref="ContentType"/> based on the <see cref="IContentType"/> interface.
    /// </summary>
    /// <param name="contentType">The generic content type to clone/convert from any of the runtime implementations.</param>
    internal ContentType(IContentType contentType)
    {
        // Copying from a null source throws ArgumentNullException.
        ArgumentNullException.ThrowIfNull(contentType);

        Key = contentType.Key;
        DisplayName = contentType.DisplayName;
        Description = contentType.Description;
        BaseType = contentType.BaseType;
        Source = contentType.Source;
        SortOrder = contentType.SortOrder;
        Created = contentType.Created;
        LastModified = contentType.LastModified;
        LastModifiedBy = contentType.LastModifiedBy;
        // Each value is cast to ContentTypeProperty, so a source holding another
        // IContentTypeProperty implementation throws InvalidCastException. Two source keys that
        // differ only in case make ToDictionary throw ArgumentException.
        _properties = contentType.Properties.ToDictionary(x => x.Key, x => (ContentTypeProperty)x.Value, StringComparer.OrdinalIgnoreCase);
        // The sets are new collections, so later changes to this instance do not reach the
        // source's collections.
        _mayContainTypes = contentType.MayContainTypes.ToHashSet(StringComparer.OrdinalIgnoreCase);
        _mediaFileExtensions = contentType.MediaFileExtensions.ToHashSet(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The invariant identifier (key) of the content type.
    /// </summary>
    [Required(AllowEmptyStrings = false, ErrorMessage = "The content type key is required.")]
    [MaxLength(50, ErrorMessage = "The content type key must be a string with a maximum length of '50'.")]
    public string Key { get; }

    /// <summary>
    /// The display name of the content type.
    /// </summary>
    [MaxLength(50, ErrorMessage = "The content type display name must be a string with a maximum length of '50'.")]
    public string DisplayName { get; set; }

    /// <summary>
    /// The optional long description of the content type.
    /// </summary>
    [MaxLength(255, ErrorMessage = "The content type description must be a string with a maximum length of '255'.")]
    public string Description { get; set; }

    /// <summary>
    /// The content base type.
    /// </summary>
    public ContentBaseType BaseType { get; }

    /// <summary>
    /// Gets the absolute or relative expression where the content of the content type is stored.
    /// </summary>
    /// <value>
    /// An absolute or relative (asset root of the content) expression where the content is stored or <c>null</c> if default.
    /// </value>
    [JsonConverter(typeof(NullToEmptyStringConverter))]
    public string Source { get; init; }

    /// <summary>
    /// Gets or sets a value for a human defined sort order of the content type.
    /// <para>
    /// Note: The sort order indexes doesn't need to be sequential and is primarily for display purpose.
    /// </para>
    /// </summary>
    public int SortOrder { get; set; }

    /// <summary>
    /// Gets content type keys that are allowed as children of the content type.
    /// </summary>
    /// <value>
    /// A collection of unique, case-insensitive content type keys.
    /// </value>
    public ICollection<string> MayContainTypes
    {
        get => _mayContainTypes;
        // The incoming collection is rebuilt as a case-insensitive set, so entries such as
        // "Article" and "article" collapse to one; null throws.
        init => _mayContainTypes = value?.ToHashSet(StringComparer.OrdinalIgnoreCase) ?? throw new ArgumentNullException(nameof(value));
    }

    /// <summary>
    /// Gets the file extensions that are allowed for media content.
    /// </summary>
    /// <value>
    /// A collection of unique, case-insensitive file extensions.
    /// </value>
    [MediaFileExtensionsValidation]
    public ICollection<string> MediaFileExtensions
    {
        get => _mediaFileExtensions;
        // The same rule as MayContainTypes applies: ".JPG" and ".jpg" become one entry and null
        // throws. The validation attribute then checks the base type and the joined length.
        init => _mediaFileExtensions = value?.ToHashSet(StringComparer.OrdinalIgnoreCase) ?? throw new ArgumentNullException(nameof(value));
    }

    /// <summary>
    /// Gets the creation date of the content type.
    /// </summary>
    public DateTimeOffset Created { get; init; }

    /// <summary>
    /// Gets the last modified by identifier.
    /// </summary>
    public string LastModifiedBy { get; init; }

    /// <summary>
    /// Gets the last modified date of the content type.
    /// </summary>
    public DateTimeOffset LastModified { get; init; }

    /// <summary>
    /// Interface callers get read-only sets built with a case-insensitive comparer instead of the
    /// internal HashSet.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IEnumerable<string> IContentType.MayContainTypes => _mayContainTypes.ToReadOnlySet(StringComparer.OrdinalIgnoreCase);

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IEnumerable<string> IContentType.MediaFileExtensions => _mediaFileExtensions.ToReadOnlySet(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Gets or inits the defined properties of the concrete content type.
    /// </summary>
    /// <value>
    /// A dictionary of defined properties with keys as the property name.
    /// </value>
    /// <exception cref="ArgumentNullException">When value is null.</exception>
    [JsonPropertyOrder(100)]
    internal IDictionary<string, ContentTypeProperty> Properties
    {
        get => _properties;
        // Example: entries title→A then Title→B are reversed to Title→B, title→A, and DistinctBy
        // keeps the first per case-insensitive key, so the result holds Title→B. The kept entry's
        // own spelling becomes the dictionary key.
        init
        {
            // Reverse so that later/overriden definitions win
            _properties = value?
                            .Reverse()
                            .DistinctBy(x => x.Key, StringComparer.OrdinalIgnoreCase)
                            .ToDictionary(StringComparer.OrdinalIgnoreCase)
                            ?? throw new ArgumentNullException(nameof(value));
        }
    }

    /// <summary>
    /// Each access copies _properties into a new read-only dictionary, so interface callers see a
    /// snapshot they cannot change, at the cost of one copy per call.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IReadOnlyDictionary<string, IContentTypeProperty> IContentType.Properties => _properties.ToDictionary(x => x.Key, x => (IContentTypeProperty)x.Value, StringComparer.OrdinalIgnoreCase).AsReadOnly();

    /// <summary>
    /// Removes (non local) content properties that are <c>null</c>.
    /// <para>
    /// Workaround for <see href="https://github.com/dotnet/runtime/issues/31081">Nullable annotation for IDictionary indexer</see>
    /// </para>
    /// </summary>
    void IJsonOnDeserialized.OnDeserialized()
    {
        // Keys are collected into a list before any removal, so the dictionary is not changed
        // while the query over it runs. Entries whose JSON value was null are then removed.
        foreach (var key in _properties.Where(x => x.Value is null).Select(x => x.Key).ToList()) _properties.Remove(key);
    }

    /// <summary>
    /// Returns a readonly version of the model if applicable.
    /// </summary>
    public object AsReadOnly() => this;

    private class MediaFileExtensionsValidationAttribute : ValidationAttribute
    {
        /// <summary>
        /// Only these base types may carry media file extensions.
        /// </summary>
        private static readonly HashSet<ContentBaseType> MediaBaseTypes = [ContentBaseType.Media, ContentBaseType.Image, ContentBaseType.Video];
        /// <summary>
        /// Error results name MediaFileExtensions so that a failure is attached to that member.
        /// </summary>
        private static readonly string[] MemberNames = [nameof(MediaFileExtensions)];
        private const int MediaFileExtensionsJoinedMaxLength = 255; // Max length in admin is 255, query parameter is hard limited at 2048.

        protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
        {
            // A null or empty collection passes without the base type being checked.
            if (value is ICollection<string> { Count: > 0 } extensions)
            {
                // The owner comes from ValidationContext.ObjectInstance, so the cast throws
                // InvalidCastException if the attribute sits on a member of a type that is not an
                // IContentType.
                var contentType = (IContentType)validationContext.ObjectInstance;

                if (!MediaBaseTypes.Contains(contentType.BaseType))
                {
                    return new ValidationResult($"The content type '{contentType.Key}' has a base type '{contentType.BaseType}' that does not support assigning media file extensions.", MemberNames);
                }

                // Entries are trimmed, and null, empty or blank ones are dropped before measuring.
                // For example, ".jpg", " .png ", "" and ".jpg" join to ".jpg,.png", which is
                // length 9. Distinct here compares with case, so ".JPG" and ".jpg" both count.
                var filteredExtensions = extensions.Select(x => x?.Trim()).Where(x => !string.IsNullOrEmpty(x));

                // Not persisted in admin ui if exceeding max length, but we want to verify the supported api.
                var joinedFilteredExtensions = string.Join(",", filteredExtensions.Distinct());

                // The limit applies to the joined string including commas, so exactly 255
                // characters passes and 256 fails.
                if (joinedFilteredExtensions.Length > MediaFileExtensionsJoinedMaxLength)
                {
                    return new ValidationResult($"The content type '{contentType.Key}' has a list of supported media file extensions that exceeds the max supported length.", MemberNames);
                }
            }

            return ValidationResult.Success;
        }
    }
}
