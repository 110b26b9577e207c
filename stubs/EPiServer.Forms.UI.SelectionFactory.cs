/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the
 * browser autocomplete hint that an element's AutoComplete number stands for.
 */
namespace EPiServer.Forms.UI.SelectionFactory;

public static class AutoCompleteSelectionFactory
{
    private static readonly string[] Hints = ["off", "on", "name", "given-name", "family-name", "email", "tel", "organization", "street-address", "postal-code", "country-name", "bday", "url"];

    /// <summary>
    /// The hint with that number, or an empty string for a number outside the list.
    /// </summary>
    public static string GetStringValue(int value) => value >= 0 && value < Hints.Length ? Hints[value] : "";
}
