/// <summary>
/// Keys under which LinkItemConverter stores a link's url, text, title and target.
/// </summary>
internal static class ContentPropertyConstants
{
    public const string Url = "url";

    public const string Text = "text";

    public const string Title = "title";

    public const string Target = "target";
}
