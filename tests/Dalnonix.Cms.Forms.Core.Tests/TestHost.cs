using System.Globalization;
using System.Security.Claims;
using Dalnonix.Cms.Forms.Core.DependencyInjection;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.DependencyInjection;
using EPiServer.Forms.Implementation.Elements;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Dalnonix.Cms.Forms.Core.Tests;

/// <summary>
/// Does the host's part as the example does: the stand-in CMS host and AddDalnonixFormsCore, content
/// put into the store, and an HttpContext with a user for each call.
/// </summary>
internal sealed class TestHost
{
    public const string EditorsRole = "WebEditors";

    public static readonly ClaimsPrincipal Visitor = new(new ClaimsIdentity());

    /// <param name="configure">Registers more of the host's services, such as feeds.</param>
    public TestHost(Action<IServiceCollection>? configure = null)
    {
        var services = new ServiceCollection().AddCmsHost(new Uri("http://localhost:5000/"), EditorsRole);
        configure?.Invoke(services);
        Services = services.AddDalnonixFormsCore().BuildServiceProvider();
        Store = Services.GetRequiredService<IContentRepository>();
        Forms = Services.GetRequiredService<IFormRepository>();
        SignIn(Visitor);
    }

    public ServiceProvider Services { get; }

    public IContentRepository Store { get; }

    public IFormRepository Forms { get; }

    public static ClaimsPrincipal User(string name, params string[] roles) =>
        new(new ClaimsIdentity([new Claim(ClaimTypes.Name, name), .. roles.Select(r => new Claim(ClaimTypes.Role, r))], "Test"));

    public void SignIn(ClaimsPrincipal user) =>
        Services.GetRequiredService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext { RequestServices = Services, User = user, Request = { ContentType = "application/json" } };

    /// <summary>
    /// Saves the content in the language; new content gets its GUID here.
    /// </summary>
    public T Save<T>(T content, string language = "en", SaveAction action = SaveAction.Publish)
        where T : BlockData
    {
        if (content.ContentGuid == Guid.Empty)
        {
            content.ContentGuid = Guid.NewGuid();
        }

        content.Language = CultureInfo.GetCultureInfo(language);
        content.ContentLink = Store.Save(content, action);
        return content;
    }

    /// <summary>
    /// Publishes the elements and then the form with them in its ElementsArea, in that order.
    /// </summary>
    public FormContainerBlock SaveForm(FormContainerBlock form, params BlockData[] elements)
    {
        form.ElementsArea ??= new ContentArea();
        foreach (var element in elements)
        {
            form.ElementsArea.Items.Add(new ContentAreaItem { ContentLink = new ContentReference(Save(element).ContentLink.ID) });
        }

        return Save(form);
    }

    public static string Key(IContent content) => content.ContentGuid.ToString("N");

    public static string Field(IContent element) => "__field_" + Key(element);
}
