/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the texts
 * that the library reads, from one in-memory table in English and Swedish, and the culture they
 * are read in by default.
 */
using System.Globalization;

namespace EPiServer.Framework.Localization;

public interface ICurrentCultureContext
{
    CultureInfo CurrentUICulture { get; set; }
}

/// <summary>
/// One culture shared by everything that reads it, until it is set again.
/// </summary>
public class CurrentCultureContext : ICurrentCultureContext
{
    public CultureInfo CurrentUICulture { get; set; } = CultureInfo.InvariantCulture;
}

public class LocalizationService(ICurrentCultureContext currentCultureContext)
{
    private const string Submission = "/episerver/forms/messages/formsubmission/";
    private const string View = "/episerver/forms/viewmode/";

    private static readonly Dictionary<(string Language, string Key), string> Texts = new()
    {
        [("en", Submission + "thereisnoformguid")] = "The submission does not say which form it is for.",
        [("en", Submission + "couldnotgetform")] = "Form {0} could not be found in language {1}.",
        [("en", Submission + "formdeleted")] = "The form has been deleted.",
        [("en", Submission + "formexpired")] = "The form is closed and takes no more answers.",
        [("en", Submission + "formisrestricted")] = "You are not allowed to send this form.",
        [("en", Submission + "requirelogin")] = "Please sign in before sending this form.",
        [("en", Submission + "denymultisubmit")] = "You have sent this form already.",
        [("en", Submission + "submitsuccess")] = "Thank you, your answers have been received.",
        [("en", View + "malformstepconfigruation")] = "The steps of this form are not set up correctly.",
        [("en", View + "refreshcaptcha")] = "New image",
        [("en", View + "captchalabel")] = "Type the characters in the image",
        [("en", View + "reset")] = "Clear",
        [("en", View + "submit")] = "Send",
        [("en", View + "stepnavigation/previous")] = "Back",
        [("en", View + "stepnavigation/next")] = "Next",
        [("en", View + "stepnavigation/page")] = "Page",
        [("en", View + "selection/selectoptions")] = "Choose one or more",
        [("en", View + "selection/selectanoption")] = "Choose one",
        [("sv", Submission + "thereisnoformguid")] = "Inskicket anger inte vilket formulär det gäller.",
        [("sv", Submission + "couldnotgetform")] = "Formuläret {0} hittades inte på språket {1}.",
        [("sv", Submission + "formdeleted")] = "Formuläret har tagits bort.",
        [("sv", Submission + "formexpired")] = "Formuläret är stängt och tar inte emot fler svar.",
        [("sv", Submission + "formisrestricted")] = "Du får inte skicka det här formuläret.",
        [("sv", Submission + "requirelogin")] = "Logga in innan du skickar formuläret.",
        [("sv", Submission + "denymultisubmit")] = "Du har redan skickat det här formuläret.",
        [("sv", Submission + "submitsuccess")] = "Tack, dina svar har tagits emot.",
        [("sv", View + "malformstepconfigruation")] = "Formulärets steg är inte rätt uppsatta.",
        [("sv", View + "refreshcaptcha")] = "Ny bild",
        [("sv", View + "captchalabel")] = "Skriv tecknen i bilden",
        [("sv", View + "reset")] = "Rensa",
        [("sv", View + "submit")] = "Skicka",
        [("sv", View + "stepnavigation/previous")] = "Tillbaka",
        [("sv", View + "stepnavigation/next")] = "Nästa",
        [("sv", View + "stepnavigation/page")] = "Sida",
        [("sv", View + "selection/selectoptions")] = "Välj ett eller flera",
        [("sv", View + "selection/selectanoption")] = "Välj ett",
    };

    /// <summary>
    /// The text in the current UI culture.
    /// </summary>
    public string GetString(string key) => GetStringByCulture(key, currentCultureContext.CurrentUICulture);

    /// <summary>
    /// The text in the culture's language, else in English; the key itself when the table lacks it.
    /// </summary>
    public string GetStringByCulture(string key, CultureInfo? culture)
        => Texts.GetValueOrDefault((culture?.TwoLetterISOLanguageName ?? "", key)) ?? Texts.GetValueOrDefault(("en", key)) ?? key;
}
