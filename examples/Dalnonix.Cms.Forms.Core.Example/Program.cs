/*
 * A short host for the library: it registers the stand-in CMS host and AddDalnonixFormsCore,
 * saves one form with a few elements in English and Swedish, gives each call an HttpContext as a
 * web host would, and runs each job of IFormRepository once, printing what comes back as JSON.
 */
using System.Globalization;
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Text.Json;
using Dalnonix.Cms.Forms.Core;
using Dalnonix.Cms.Forms.Core.DependencyInjection;
using Dalnonix.Cms.Forms.Core.Model;
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.DependencyInjection;
using EPiServer.Forms.Core.Internal.Dependency;
using EPiServer.Forms.Implementation.Elements;
using EPiServer.Forms.Implementation.Validation;
using EPiServer.Web;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

// Builds the service provider, then publishes a thanks page, five form elements and a form
// container through Publish, each in English and then Swedish. It then saves one more English
// version of the form as an unpublished draft, keeping its work ID so the form can also be read at
// that version. Every repository call runs after Request has installed a fresh HttpContext: first
// for an anonymous visitor, who reads the form and submits it in two steps, then for an editor,
// who reads the submissions back. The form is addressed by its GUID, and each field by "__field_"
// followed by its element's GUID.
var services = new ServiceCollection()
    .AddCmsHost(new Uri("http://localhost:5000/"), "WebEditors")
    .AddDalnonixFormsCore()
    .BuildServiceProvider();
var store = services.GetRequiredService<IContentRepository>();

// Publishes the content in English, then its Swedish language branch after translate has run.
ContentReference Publish<T>(T content, Action<T> translate)
    where T : BlockData
{
    // The GUID is set before the first save because formKey and Field are built later from
    // ContentGuid and must match what was stored.
    content.ContentGuid = Guid.NewGuid();
    content.Language = CultureInfo.GetCultureInfo("en");
    // Keeping the returned link on the object makes the Swedish save target the same item, so it
    // becomes a language branch instead of a new item.
    content.ContentLink = store.Save(content, SaveAction.Publish);
    content.Language = CultureInfo.GetCultureInfo("sv");
    // translate runs after the language switch, so its changes reach only the Swedish version; the
    // object keeps those Swedish values after Publish returns.
    translate(content);
    store.Save(content, SaveAction.Publish);
    // This is the link from the English save, with that version's work ID; the result of the
    // Swedish save is dropped.
    return content.ContentLink;
}

var thanks = new ThanksPage { Name = "Thanks" };
Publish(thanks, page => page.Name = "Tack");
var name = new TextboxElementBlock { Name = "Name", Label = "Your name", Validators = typeof(RequiredValidator).FullName };
var age = new NumberElementBlock { Name = "Age", Label = "Age" };
var step = new FormStepBlock { Name = "Step 2" };
var colour = new SelectionElementBlock
{
    Name = "Colour",
    Label = "Favourite colour",
    Items = """[{"caption":"Red","value":"red"},{"caption":"Blue","value":"blue"}]""",
    SatisfiedAction = typeof(ShowAction).FullName,
};
var submit = new SubmitButtonElementBlock { Name = "Send", Label = "Send" };
// RedirectToPage is built from thanks.ContentGuid, which exists only because thanks was published
// above.
var form = new FormContainerBlock
{
    Name = "Contact",
    Title = "Contact us",
    AllowAnonymousSubmission = true,
    AllowMultipleSubmission = true,
    RedirectToPage = new Url(PermanentLinkUtility.GetPermanentLinkVirtualPath(thanks.ContentGuid, ".aspx")),
    ElementsArea = new ContentArea(),
};
Publish(name, element => element.Label = "Ditt namn");
Publish(age, element => element.Label = "Ålder");
Publish(step, _ => { });
// The colour is asked for once an age is given.
colour.Conditions = $$"""[{"field":"{{age.ContentLink.ID}}","operator":"NotEquals","fieldValue":""}]""";
// The conditions set above use the ID that age received when it was published, so colour must be
// published after age.
Publish(colour, element => element.Label = "Favoritfärg");
Publish(submit, element => element.Label = "Skicka");
// Order matters: name and age come before the step element and are sent with step 0 below, while
// colour follows it and is sent with step 1.
foreach (var element in new BlockData[] { name, age, step, colour, submit })
{
    // Only the ID is kept, so the area points at the item rather than at the version whose work ID
    // Publish returned.
    form.ElementsArea.Items.Add(new ContentAreaItem { ContentLink = new ContentReference(element.ContentLink.ID) });
}

// The form is published only after all its elements are in the area, so both language versions
// carry them.
Publish(form, container => container.Title = "Kontakta oss");
// After Publish the object still holds the Swedish language and title, so it is set back to
// English before the draft is saved.
form.Language = CultureInfo.GetCultureInfo("en");
form.Title = "Contact us (draft)";
// Save rather than Publish keeps this version unpublished; its work ID is passed to GetAsync
// below.
var draft = store.Save(form, SaveAction.Save);

var formKey = form.ContentGuid.ToString("N");
string Field(BlockData element) => "__field_" + element.ContentGuid.ToString("N");

var accessor = services.GetRequiredService<IHttpContextAccessor>();
// Each call replaces the context, and RequestServices points code that resolves from the request
// at this provider.
void Request(ClaimsPrincipal user) => accessor.HttpContext = new DefaultHttpContext { RequestServices = services, User = user, Request = { ContentType = "application/json" } };
// A ClaimsIdentity without an authentication type is not authenticated, so this user is anonymous.
var visitor = new ClaimsPrincipal(new ClaimsIdentity());
// The authentication type makes this identity authenticated, and its role matches the one given to
// AddCmsHost.
var editor = new ClaimsPrincipal(new ClaimsIdentity([new Claim(ClaimTypes.Name, "editor"), new Claim(ClaimTypes.Role, "WebEditors")], "Example"));

var jsonOptions = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
void Print(string title, object? value) => Console.WriteLine($"{title}:\n{JsonSerializer.Serialize(value, jsonOptions)}\n");
var forms = services.GetRequiredService<IFormRepository>();

Request(visitor);
Print("Form (en)", await forms.GetAsync(formKey, "en"));
Print("Form (sv)", await forms.GetAsync(formKey, "sv"));
Print($"Form (en) at version {draft.WorkID}", await forms.GetAsync(formKey, "en", draft.WorkID.ToString(CultureInfo.InvariantCulture)));

// With no SubmissionKey this starts a submission; its returned key is reused below to add step 1
// and finalize.
var first = await forms.SubmitAsync(new FormSubmission
{
    FormKey = formKey,
    Locale = "en",
    CurrentStep = 0,
    Fields = { [Field(name)] = "Ada", [Field(age)] = "36" },
}, SubmitFormOptions.Default);
Print("Submit step 1", first);
Print("Submit step 2", await forms.SubmitAsync(new FormSubmission
{
    FormKey = formKey,
    Locale = "en",
    SubmissionKey = first.SubmissionKey,
    CurrentStep = 1,
    IsFinalized = true,
    Fields = { [Field(colour)] = "blue" },
}, SubmitFormOptions.Default));

// Reading submissions happens as the editor, after both submissions were made as the visitor.
Request(editor);
Print("Submission", await forms.GetSubmissionAsync(formKey, first.SubmissionKey, new GetSubmissionOptions { Locale = "en" }));
Print("Submissions", await forms.ListSubmissionsAsync(formKey, ListSubmissionOptions.Default));

/// <summary>
/// The page that the form redirects to after a submission.
/// </summary>
internal sealed class ThanksPage : PageData
{
}
