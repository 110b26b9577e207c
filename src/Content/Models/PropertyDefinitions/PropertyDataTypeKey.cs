/*
 * Holds the known property data type keys as string constants, once in their camel-case spelling
 * and once, in the nested class, fully lowercased.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents known property data type keys.
/// </summary>
internal static class PropertyDataTypeKey
{
    public const string String = "string";
    public const string Url = "url";
    public const string Boolean = "boolean";
    public const string Integer = "integer";
    public const string Float = "float";
    /// <summary>
    /// One of only two keys with an inner capital, so its lowered counterpart is a different
    /// string.
    /// </summary>
    public const string DateTime = "dateTime";
    public const string ContentReference = "contentReference";
    public const string Content = "content";
    public const string Binary = "binary";
    public const string Array = "array";
    public const string Component = "component";

    /// <summary>
    /// Represents lowered key variants of type keys.
    /// </summary>
    internal static class Lowered
    {
        /// <summary>
        /// Each value is its outer counterpart lowercased; only datetime and contentreference
        /// change, and the rest are identical strings.
        /// </summary>
        public const string String = "string";
        public const string Url = "url";
        public const string Boolean = "boolean";
        public const string Integer = "integer";
        public const string Float = "float";
        public const string DateTime = "datetime";
        public const string ContentReference = "contentreference";
        public const string Content = "content";
        public const string Binary = "binary";
        public const string Array = "array";
        public const string Component = "component";
    }
}
