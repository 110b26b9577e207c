/*
 * Each test calls the content model's comparers, converters or settings directly on small
 * hand-written objects or JSON. Only the property-mapping test takes its converter and mapper from
 * a TestHost container. The JSON tests share ContentModelOptions, whose resolver answers every key
 * with null.
 */
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.ModelMapping;
using Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;
using Dalnonix.Cms.Forms.Core.Content.Models;
using Dalnonix.Cms.Forms.Core.Content.Models.Json;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;
using EPiServer.Core;
using EPiServer.Forms.Implementation.Elements;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using ContentReference = Dalnonix.Cms.Forms.Core.Content.Models.ContentReference;
using IContentData = Dalnonix.Cms.Forms.Core.Content.Models.IContentData;

namespace Dalnonix.Cms.Forms.Core.Tests;

// Job: the content model that forms are read into: its comparers, JSON converters, settings and
// property mapping.
public class ContentModelTests
{
    [Fact]
    public void ContentReferenceComparers_HashReferencesThatDifferOnlyInIgnoredPartsAlike()
    {
        // a and b differ in key casing, locale and version at once, so KeyOnly keeping one of them
        // shows it also treats "abc" and "ABC" as one key.
        ContentReference a = new("abc", "en", "1"), b = new("ABC", "sv", "2");

        Assert.Single(new HashSet<ContentReference>([a, b], ContentReferenceComparer.KeyOnly));
        // Each further pair differs from a only in what its comparer ignores: version "1" against
        // "2" here, and locale "en" against "sv" on the next line.
        Assert.Single(new HashSet<ContentReference>([a, new("abc", "en", "2")], ContentReferenceComparer.IgnoreVersion));
        Assert.Single(new HashSet<ContentReference>([a, new("abc", "sv", "1")], ContentReferenceComparer.IgnoreLocale));
    }

    [Fact]
    public void ContentComponentComparer_ComponentsOfOtherContentTypesAreUnequal()
    {
        Assert.False(ContentComponentComparer.Default.Equals(new ContentComponent { ContentType = "Teaser" }, new ContentComponent { ContentType = "Hero" }));
    }

    [Fact]
    public void ReadProperties_NullComponentItemIsLeftOut_AndScalarComponentIsAnError()
    {
        // Outer holds a component, a component list and a plain string, so one JSON object reaches
        // each kind of reader.
        var type = new Content.Models.ContentType("Outer")
        {
            Properties = new Dictionary<string, ContentTypeProperty>
            {
                ["block"] = new ComponentProperty("Inner"),
                ["blocks"] = new ComponentListProperty("Inner"),
                ["title"] = new StringProperty(),
            },
        };
        // The resolver passed below returns Inner for any name it is given.
        var inner = new Content.Models.ContentType("Inner") { Properties = new Dictionary<string, ContentTypeProperty> { ["title"] = new StringProperty() } };
        ContentPropertyDictionary Read(string json)
        {
            var reader = new Utf8JsonReader(Encoding.UTF8.GetBytes(json));
            // Moves the reader onto the opening brace, where the converter starts reading.
            reader.Read();
            return ContentDataPropertiesConverter.Read(ref reader, type, _ => inner, new JsonSerializerOptions());
        }

        // The null list entry is dropped, leaving the one item with title "a".
        var properties = Read("""{"blocks":[null,{"title":"a"}],"title":"b"}""");

        Assert.Equal("a", ((IContentData)Assert.Single((IList<IContentData>)properties["blocks"]!)).Properties["title"]);
        Assert.Equal("b", properties["title"]);
        // The exception's Path is "properties.block", although the JSON has no "properties"
        // member.
        Assert.Equal("properties.block", Assert.Throws<JsonException>(() => Read("""{"block":"x","title":"b"}""")).Path);
    }

    [Fact]
    public void ReadContentItems_WrappedItemsAndPagedListsInsideAParent_EndAtTheirOwnObject()
    {
        var options = ContentModelOptions();

        // Two wrapped items in a row read correctly only if reading the first stops at its own
        // closing brace.
        var items = JsonSerializer.Deserialize<List<IContentItem>>("""[{"contentTypes":[],"item":{"key":"a"}},{"contentTypes":[],"item":{"key":"b"}}]""", options)!;
        // The nested meta object has a pageIndex of 9, yet 1 is expected, and "second" still being
        // read shows that the first list ended at its own brace.
        var pages = JsonSerializer.Deserialize<Dictionary<string, IPagedEnumerable<ContentItem>>>(
            """{"first":{"items":[{"key":"a"}],"meta":{"pageIndex":9},"pageIndex":1},"second":{"items":[{"key":"b"}],"pageIndex":2}}""", options)!;

        Assert.Equal(["a", "b"], items.Select(i => i.Key));
        Assert.Equal((1, "a"), (pages["first"].PageIndex, pages["first"].Items.Single().Key));
        Assert.Equal((2, "b"), (pages["second"].PageIndex, pages["second"].Items.Single().Key));
    }

    [Fact]
    public void ReadPagedList_OtherMembersWithObjectValuesArePassedOver()
    {
        // The object under "extra" is skipped whole, so its pageIndex of 5 does not replace the
        // outer 2.
        var page = JsonSerializer.Deserialize<IPagedEnumerable<int>>("""{"extra":{"pageIndex":5},"items":[1,2],"pageIndex":2}""", ContentModelOptions())!;

        Assert.Equal(2, page.PageIndex);
        Assert.Equal([1, 2], page.Items);
    }

    [Fact]
    public void NullToEmptyStringConverter_AlwaysWritesAValueOnceTheSerializerAsksForOne()
    {
        // ignoreDefaults adds no converter, so the empty Source checked below comes from
        // ContentType's own serialization.
        var ignoreDefaults = new JsonSerializerOptions { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault };
        var ignoreNulls = new JsonSerializerOptions { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, Converters = { new NullToEmptyStringConverter() } };

        using var type = JsonDocument.Parse(JsonSerializer.Serialize(new Content.Models.ContentType("Page"), ignoreDefaults));

        // Source is still written, as an empty string, though defaults are skipped.
        Assert.Equal("", type.RootElement.GetProperty("Source").GetString());
        // Ignore conditions apply to members, not to array elements, so the null element reaches
        // the converter and becomes "".
        Assert.Equal("""["a",""]""", JsonSerializer.Serialize(new[] { "a", null }, ignoreNulls));
    }

    [Fact]
    public void EditorSettings_AddedSettingIsReadBackByItsTypeName()
    {
        var settings = new EditorSettingsDictionary();

        settings.Add(new TextSettings(20));

        // The read-only view finds the setting by its type and gives back MaxLength 20.
        Assert.Equal(20, settings.AsReadOnly().Get<TextSettings>().MaxLength);
    }

    [Fact]
    public void ContentReferenceProperty_UnknownKeyWrittenWithoutValidation_ReplacesThePreviousLink()
    {
        var host = new TestHost();
        var linked = host.Save(new TextboxElementBlock { Name = "Name" });
        var property = new PropertyContentReference { ContentLink = linked.ContentLink };
        // With SkipValidation set, a key that no content has is still written.
        var context = new PropertyMappingContext("properties.link", "en", SkipValidation: true, CurrentProperty: property, PropertyDataMapper: host.Services.GetRequiredService<PropertyDataMapper>());
        IPropertyConverter converter = host.Services.GetRequiredService<ContentReferenceConverter>();
        var unknown = Guid.NewGuid().ToString("N");

        converter.ToInternal(new ContentReference(unknown), property, context);

        // The unknown key comes back instead of the textbox's key, so the write replaced the link.
        Assert.Equal(unknown, ((ContentReference)converter.ToPublic(property, context)!).Key);
    }

    private static JsonSerializerOptions ContentModelOptions()
    {
        var options = new JsonSerializerOptions();
        options.ConfigureForContentModels(new NoContentTypes());
        return options;
    }

    public sealed record TextSettings(int MaxLength);

    /// <summary>
    /// Both lookups finish at once with null, so no content type is ever resolved.
    /// </summary>
    private sealed class NoContentTypes : IContentTypeResolver
    {
        public Task<IContentType> ResolveAsync(string key, ContentTypeResolveOptions options, CancellationToken cancellationToken = default) => Task.FromResult<IContentType>(null!);

        public Task<IContentType> ResolveFromContentAsync(string key, ContentTypeResolveOptions options, CancellationToken cancellationToken = default) => Task.FromResult<IContentType>(null!);
    }
}
