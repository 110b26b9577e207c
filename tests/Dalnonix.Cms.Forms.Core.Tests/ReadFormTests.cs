/*
 * Tests save element blocks and a form container in a TestHost, read the form back through
 * Forms.GetAsync and check what comes out: keys, properties, localized texts, validators, option
 * items and URLs. Most tests use the host in _host; the feed test builds its own host with an
 * extra service.
 */
using Dalnonix.Cms.Forms.Core.Model.Common;
using EPiServer;
using EPiServer.DataAccess;
using EPiServer.Forms.Core.Feed.Internal;
using EPiServer.Forms.Core.Internal.Dependency;
using EPiServer.Forms.Implementation.Elements;
using EPiServer.Forms.Implementation.Validation;
using EPiServer.Web;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Dalnonix.Cms.Forms.Core.Tests;

// Jobs: read a form with GetAsync(formKey, locale), and at a version with GetAsync(formKey, locale, version).
public class ReadFormTests
{
    /// <summary>
    /// xUnit creates a new instance of the test class for each test, so _host is never shared
    /// between tests.
    /// </summary>
    private readonly TestHost _host = new();

    /// <summary>
    /// Blocks store validators by full type name, and the result lists them by short name, such as
    /// "RequiredValidator".
    /// </summary>
    private static IEnumerable<string?> ValidatorTypes(Model.FormElement element) =>
        ((IEnumerable<ValidatorItem>)element.Properties["Validators"]).Select(v => v.Type);

    [Fact]
    public async Task GetAsync_ReturnsFormWithSettingsTextsAndElementsInOrder()
    {
        var name = new TextboxElementBlock { Label = "Name", Validators = typeof(RequiredValidator).FullName };
        var age = new NumberElementBlock { Label = "Age" };
        // Items is a JSON list of caption and value, and SatisfiedAction is a full type name that
        // reads back as "show".
        var colour = new SelectionElementBlock { Label = "Colour", Items = """[{"caption":"Red","value":"r"}]""", SatisfiedAction = typeof(ShowAction).FullName };
        var submit = new SubmitButtonElementBlock { Label = "Send" };
        // age is saved first so that its ContentLink.ID exists for the condition JSON, whose
        // numeric field comes back as age's key.
        _host.Save(age);
        colour.Conditions = $$"""[{"field":"{{age.ContentLink.ID}}","operator":"Equals","fieldValue":"1"}]""";
        var form = _host.SaveForm(new FormContainerBlock { Title = "Contact", PartialSubmissionRetentionPeriod = 7 }, name, age, colour, submit);

        var result = await _host.Forms.GetAsync(TestHost.Key(form), "en");

        Assert.Equal((TestHost.Key(form), "en"), (result.Key, result.Locale));
        Assert.Equal("Contact", result.Properties["Title"]);
        // The elements area and the retention period are not copied as properties; the elements
        // arrive through FormElements.
        Assert.False(result.Properties.ContainsKey("ElementsArea"));
        Assert.False(result.Properties.ContainsKey("PartialSubmissionRetentionPeriod"));
        // These texts are non-empty although the block never sets them.
        Assert.NotEmpty(result.Localizations["AllowAnonymousSubmissionErrorMessage"]);
        Assert.NotEmpty((string)result.Properties["SubmitSuccessMessage"]);
        var elements = result.FormElements.ToList();
        Assert.Equal(new EPiServer.Core.IContent[] { name, age, colour, submit }.Select(TestHost.Key), elements.Select(e => e.Key));
        Assert.Equal(["RequiredValidator"], ValidatorTypes(elements[0]));
        Assert.Equal("Red", Assert.Single((List<OptionItem>)elements[2].Properties["Items"]).Caption);
        Assert.Equal(TestHost.Key(age), Assert.Single((IEnumerable<Condition>)elements[2].Properties["Conditions"]).Field);
        Assert.Equal("show", elements[2].Properties["SatisfiedAction"]);
        Assert.NotEmpty(elements[3].Localizations["Label"]);
    }

    [Fact]
    public async Task GetAsync_UnknownKeyOrLanguageTheFormLacks_ThrowsResourceNotFound()
    {
        var form = _host.SaveForm(new FormContainerBlock());

        await Assert.ThrowsAsync<ResourceNotFoundException>(() => _host.Forms.GetAsync(Guid.NewGuid().ToString("N"), "en"));
        // Asking in "sv", which this form lacks, is treated like an unknown key.
        await Assert.ThrowsAsync<ResourceNotFoundException>(() => _host.Forms.GetAsync(TestHost.Key(form), "sv"));
    }

    [Fact]
    public async Task GetAsync_ContentThatIsNotAForm_ThrowsInvalidOperation()
    {
        var element = _host.Save(new TextboxElementBlock { Label = "Name" });

        // Content that exists but is not a form container gives InvalidOperationException rather
        // than ResourceNotFoundException.
        await Assert.ThrowsAsync<InvalidOperationException>(() => _host.Forms.GetAsync(TestHost.Key(element), "en"));
    }

    [Fact]
    public async Task GetAsync_WithVersionReturnsThatVersionAndWithoutReturnsThePublishedOne()
    {
        var form = _host.SaveForm(new FormContainerBlock { Title = "Published" });
        form.Title = "Draft";
        // SaveAction.Save stores "Draft" as a new version without publishing it, and its WorkID
        // names that version below.
        var draft = _host.Save(form, action: SaveAction.Save).ContentLink;

        var published = await _host.Forms.GetAsync(TestHost.Key(form), "en");
        // The version is the WorkID written as a decimal string.
        var version = await _host.Forms.GetAsync(TestHost.Key(form), "en", draft.WorkID.ToString());

        Assert.Equal("Published", published.Properties["Title"]);
        Assert.Equal("Draft", version.Properties["Title"]);
    }

    [Fact]
    public async Task GetAsync_AddsTheValidatorsThatEachElementTypeImplies()
    {
        var number = new NumberElementBlock();
        var url = new UrlElementBlock();
        // The text after "=" is the validator's pattern; with it set, no UrlValidator is added
        // beside it.
        var patternUrl = new UrlElementBlock { Validators = typeof(RegularExpressionValidator).FullName + "=^https://" };
        var file = new FileUploadElementBlock { FileTypes = "pdf", FileSize = 1 };
        var captcha = new CaptchaElementBlock();
        var form = _host.SaveForm(new FormContainerBlock(), number, url, patternUrl, file, captcha);

        var elements = (await _host.Forms.GetAsync(TestHost.Key(form), "en")).FormElements.ToList();

        Assert.Equal(["NumericValidator"], ValidatorTypes(elements[0]));
        Assert.Equal(["UrlValidator"], ValidatorTypes(elements[1]));
        Assert.Equal(["RegularExpressionValidator"], ValidatorTypes(elements[2]));
        // FileTypes and FileSize each bring their own validator, in this order.
        Assert.Equal(["AllowedExtensionsValidator", "MaxFileSizeValidator"], ValidatorTypes(elements[3]));
        Assert.Equal(["CaptchaValidator"], ValidatorTypes(elements[4]));
    }

    private sealed class ColourFeed : IFeed
    {
        public string ID => "colours";

        /// <summary>
        /// Two items, each given as caption then value.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> LoadItems() => [new("Green", "g"), new("Blue", "b")];
    }

    [Fact]
    public async Task GetAsync_FeedItemsReplaceManualItems()
    {
        // The feed is registered as IFeed and picked by its ID "colours".
        var host = new TestHost(services => services.AddSingleton<IFeed, ColourFeed>());
        var fed = new SelectionElementBlock { Items = """[{"caption":"Red","value":"r"}]""", Feed = "colours" };
        // This feed name keeps the manual items.
        var manual = new SelectionElementBlock { Items = """[{"caption":"Red","value":"r"}]""", Feed = "FormsFeed_UseManualInput" };
        var form = host.SaveForm(new FormContainerBlock(), fed, manual);

        var elements = (await host.Forms.GetAsync(TestHost.Key(form), "en")).FormElements.ToList();

        Assert.Equal(["Green", "Blue"], ((List<OptionItem>)elements[0].Properties["Items"]).Select(i => i.Caption));
        // The fed element shows only Green and Blue; its manual Red is gone.
        Assert.Equal(["Red"], ((List<OptionItem>)elements[1].Properties["Items"]).Select(i => i.Caption));
    }

    private sealed class ThanksPage : EPiServer.Core.PageData
    {
    }

    [Fact]
    public async Task GetAsync_LinksToContentComeBackAsPublicUrls()
    {
        var page = _host.Save(new ThanksPage { Name = "Thanks" });
        // "/link/", the page GUID in 32 digits, and ".aspx".
        var link = PermanentLinkUtility.GetPermanentLinkVirtualPath(page.ContentGuid, ".aspx");
        // The image choice item links to the page through the same permanent link.
        var images = new ImageChoiceElementBlock { Items = [new EPiServer.SpecializedProperties.LinkItem { Href = link, Title = "Thanks" }] };
        var form = _host.SaveForm(new FormContainerBlock { RedirectToPage = new Url(link) }, images);

        var result = await _host.Forms.GetAsync(TestHost.Key(form), "en");

        // Both links come back absolute, below the host's site address, with the language and
        // route segment in the path.
        Assert.Equal("http://localhost:5000/en/thanks/", result.Properties["RedirectToPage"]);
        var item = Assert.Single((List<Model.Common.LinkItem>)result.FormElements.Single().Properties["Items"]);
        Assert.Equal(("Thanks", "http://localhost:5000/en/thanks/"), (item.Title, item.Url));
    }
}
