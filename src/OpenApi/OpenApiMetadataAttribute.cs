/*
 * Marks a property as read-only or write-only for OpenAPI schemas, at most once per property; the
 * nullable internal flags stay null until the matching named argument is set.
 */
namespace Dalnonix.Cms.Forms.Core.OpenApi;

/// <summary>
/// Adds OpenAPI schema metadata to a property, such as read only or write only semantics.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
internal class OpenApiMetadataAttribute : Attribute
{
    /// <summary>
    /// Public and read-write so it can serve as a named attribute argument such as ReadOnly = true;
    /// reading it throws, so code must read IsReadOnly.
    /// </summary>
    public bool ReadOnly
    {
        get
        {
            throw new InvalidOperationException("Use IsReadOnly instead.");
        }
        set
        {
            IsReadOnly = value;
        }
    }

    public bool WriteOnly
    {
        get
        {
            throw new InvalidOperationException("Use IsWriteOnly instead.");
        }
        set
        {
            IsWriteOnly = value;
        }
    }

    /// <summary>
    /// Value that indicates whether the property is read only.
    /// </summary>
    internal bool? IsReadOnly { get; private set; }

    /// <summary>
    /// Value that indicates whether the property is write only.
    /// </summary>
    internal bool? IsWriteOnly { get; private set; }
}
