/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the date
 * range that the store keeps and the identity of stored records.
 */
using System.Diagnostics.CodeAnalysis;

namespace EPiServer.Data;

public static class DateTimeConverter
{
    public static readonly DateTime MinValue = new(1753, 1, 1);

    public static readonly DateTime MaxValue = new(9999, 12, 31);
}

/// <summary>
/// Identifies a stored record by a GUID.
/// </summary>
public class Identity(Guid externalId)
{
    public Guid ExternalId { get; } = externalId;

    public static bool TryParse(string? value, [NotNullWhen(true)] out Identity? identity)
    {
        identity = Guid.TryParse(value, out var guid) ? new Identity(guid) : null;
        return identity is not null;
    }
}
