/*
 * Text keys for property formats such as short strings, HTML, JSON, selections and categorization.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal static class PropertyFormatKey
{
    public const string ShortString = "shortString";
    public const string Html = "html";
    public const string Json = "json";
    public const string SelectOne = "selectOne";
    public const string SelectMany = "selectMany";
    public const string Categorization = "categorization";

    /// <summary>
    /// Lowered repeats each key in lower case, e.g. "selectMany" as "selectmany"; single-word keys
    /// stay identical.
    /// </summary>
    internal static class Lowered
    {
        public const string ShortString = "shortstring";
        public const string Html = "html";
        public const string Json = "json";
        public const string SelectOne = "selectone";
        public const string SelectMany = "selectmany";
        public const string Categorization = "categorization";
    }
}
