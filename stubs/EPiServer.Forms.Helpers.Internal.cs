/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: finding a
 * type by its full name.
 */
namespace EPiServer.Forms.Helpers.Internal;

public static class TypeExtensions
{
    /// <summary>
    /// The type with that full name in any loaded assembly, or null.
    /// </summary>
    public static Type? GetTypeByName(this string? typeName)
        => string.IsNullOrEmpty(typeName) ? null : AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t is not null);
}
