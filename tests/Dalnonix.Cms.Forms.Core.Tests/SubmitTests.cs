/*
 * These tests drive IFormRepository.SubmitAsync through a fresh TestHost per test, so no test sees
 * another's stored content or submissions. NewForm publishes a two-step form, Submit builds a
 * FormSubmission from element and value pairs, and Stored reads the saved record back through
 * IFormDataRepository to check what was written. Tests that depend on the user call SignIn before
 * each submit, because the HttpContext user is only swapped there.
 */
using Dalnonix.Cms.Forms.Core.Model;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Forms.Core.Data;
using EPiServer.Forms.Core.Models;
using EPiServer.Forms.Implementation.Elements;
using EPiServer.Forms.Implementation.Validation;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Dalnonix.Cms.Forms.Core.Tests;

// Job: submit to a form through SubmitAsync, whole and step by step, and the rules it rests on.
public class SubmitTests
{
    /// <summary>
    /// The first test expects this exact text among the result's messages after a finalized submit.
    /// </summary>
    private const string SuccessMessage = "Thank you, your answers have been received.";

    [Fact]
    public async Task SubmitAsync_ValidFinalizedSubmission_ReturnsSuccessAndKeyAndStoresFieldsWithSystemColumns()
    {
        var (host, form, name, age, _) = NewForm();
        var page = host.Save(new HostPage { Name = "Home" });
        host.SignIn(TestHost.User("ada"));
        // Taken before the call so the stored submit time can be bounded on both sides in UTC.
        var before = DateTime.UtcNow;

        var result = await host.Forms.SubmitAsync(new FormSubmission
        {
            FormKey = TestHost.Key(form),
            Locale = "en",
            HostedPageUrl = "http://localhost:5000/en/home/",
            IsFinalized = true,
            Fields = { [TestHost.Field(name)] = "Ada", [TestHost.Field(age)] = "36" },
        }, SubmitFormOptions.Default);

        Assert.True(result.Success);
        // Thirty-two lowercase hex digits, the same "N" GUID form that TestHost.Key produces.
        Assert.Matches("^[0-9a-f]{32}$", result.SubmissionKey);
        Assert.Contains(result.Messages, m => m.Message == SuccessMessage);
        var data = Stored(host, form, result.SubmissionKey).Data;
        Assert.Equal("Ada", data[TestHost.Field(name)]);
        Assert.Equal("36", data[TestHost.Field(age)]);
        Assert.Equal("en", data["SYSTEMCOLUMN_Language"]);
        // The hosted page is expected as the saved Home page's content ID in string form, not as
        // the posted URL.
        Assert.Equal(page.ContentLink.ID.ToString(), data["SYSTEMCOLUMN_HostedPage"]);
        // Compared with a boxed true, so the flag must be stored as a boolean rather than the text
        // "true".
        Assert.Equal(true, data["SYSTEMCOLUMN_FinalizedSubmission"]);
        Assert.InRange((DateTime)data["SYSTEMCOLUMN_SubmitTime"], before, DateTime.UtcNow);
        Assert.Equal("ada", data["SYSTEMCOLUMN_SubmitUser"]);
    }

    /// <summary>
    /// In the first case the form key is missing. In the second it is a dashed GUID, which must be
    /// refused as a form key. In the third the form key is well formed but the submission key is
    /// not, and only SubmissionKey may be blamed.
    /// </summary>
    [Theory]
    [InlineData(null, null, nameof(FormSubmission.FormKey))]
    [InlineData("0f8fad5b-d9cb-469f-a165-70867728950e", null, nameof(FormSubmission.FormKey))]
    [InlineData("0f8fad5bd9cb469fa16570867728950e", "not-a-key", nameof(FormSubmission.SubmissionKey))]
    public async Task SubmitAsync_MissingOrMalformedKey_ThrowsInvalidModelException(string? formKey, string? submissionKey, string member)
    {
        // No form is stored here, yet the third case still expects only the submission key error.
        var host = new TestHost();

        var error = await Assert.ThrowsAsync<InvalidModelException>(() => host.Forms.SubmitAsync(
            new FormSubmission { FormKey = formKey!, SubmissionKey = submissionKey, Locale = "en" }, SubmitFormOptions.Default));

        // Exactly one error entry is expected, keyed by the member name.
        Assert.Equal([member], error.Errors.Keys);
    }

    [Fact]
    public async Task SubmitAsync_InvalidFieldValues_ThrowsInvalidModelExceptionKeyedByElementKey()
    {
        var (host, form, name, age, _) = NewForm();

        // An empty value fails the name's required validator and "many" is not a number, so both
        // fields fail together.
        var error = await Assert.ThrowsAsync<InvalidModelException>(() => Submit(host, form, null, true, (name, ""), (age, "many")));

        // Errors are keyed by the bare element key without the field prefix; both sides are sorted
        // because key order is not part of the rule.
        Assert.Equal(new[] { TestHost.Key(name), TestHost.Key(age) }.Order(), error.Errors.Keys.Order());
    }

    [Fact]
    public async Task SubmitAsync_AnonymousUserOnFormRequiringLogin_ThrowsUnauthorizedException()
    {
        // The constructor signs in Visitor, whose identity has no authentication type and so is
        // not authenticated.
        var (host, form, name, _, _) = NewForm(allowAnonymous: false);

        await Assert.ThrowsAsync<UnauthorizedException>(() => Submit(host, form, null, true, (name, "Ada")));
    }

    [Fact]
    public async Task SubmitAsync_DraftOnlyForm_ThrowsAccessDeniedException()
    {
        var host = new TestHost();
        // SaveAction.Save keeps the form a draft, so the denial comes from it being unpublished
        // even though anonymous submission is allowed.
        var form = host.Save(new FormContainerBlock { Name = "Draft", AllowAnonymousSubmission = true }, action: SaveAction.Save);

        await Assert.ThrowsAsync<AccessDeniedException>(() => Submit(host, form, null, true));
    }

    [Fact]
    public async Task SubmitAsync_SubmissionKeyNotStoredOrStoredForAnotherUser_IsRefused()
    {
        var (host, form, name, _, _) = NewForm();
        // A well-formed key that was never stored is refused with a different exception than a key
        // owned by someone else.
        await Assert.ThrowsAsync<InvalidSubmitOperationException>(() => Submit(host, form, Guid.NewGuid().ToString("N"), true, (name, "Ada")));

        host.SignIn(TestHost.User("ada"));
        // Not finalized, so Ada's submission stays open for continuation.
        var key = (await Submit(host, form, null, false, (name, "Ada"))).SubmissionKey;
        host.SignIn(TestHost.User("bob"));
        await Assert.ThrowsAsync<AccessDeniedException>(() => Submit(host, form, key, true, (name, "Bob")));

        // Bob's refused attempt must leave Ada's stored value unchanged.
        Assert.Equal("Ada", Stored(host, form, key).Data[TestHost.Field(name)]);
    }

    [Fact]
    public async Task SubmitAsync_ContinuedWithSubmissionKey_KeepsEarlierStepFields()
    {
        var (host, form, name, age, comment) = NewForm();

        var first = await Submit(host, form, null, false, (name, "Ada"), (age, "36"));
        // Only the comment is posted on step 1, so name and age must survive from the first call.
        var second = await Submit(host, form, first.SubmissionKey, true, (comment, "Hello"));

        Assert.Equal(first.SubmissionKey, second.SubmissionKey);
        var data = Stored(host, form, first.SubmissionKey).Data;
        // Compared as one tuple so a single assert covers all three fields and the final flag.
        Assert.Equal(("Ada", "36", "Hello", true), (data[TestHost.Field(name)], data[TestHost.Field(age)], data[TestHost.Field(comment)], data["SYSTEMCOLUMN_FinalizedSubmission"]));
    }

    /// <summary>
    /// A published form of two steps: a required name and a number, then a comment and the button.
    /// </summary>
    private static (TestHost Host, FormContainerBlock Form, TextboxElementBlock Name, NumberElementBlock Age, TextboxElementBlock Comment) NewForm(bool allowAnonymous = true)
    {
        var host = new TestHost();
        var name = new TextboxElementBlock { Name = "Name", Validators = typeof(RequiredValidator).FullName };
        var age = new NumberElementBlock { Name = "Age" };
        var comment = new TextboxElementBlock { Name = "Comment" };
        // SaveForm publishes each element before the form. The step block puts name and age on
        // step 0 and the comment and button on step 1.
        var form = host.SaveForm(
            new FormContainerBlock { Name = "Contact", Title = "Contact us", AllowAnonymousSubmission = allowAnonymous, AllowMultipleSubmission = true },
            name, age, new FormStepBlock { Name = "Step 2" }, comment, new SubmitButtonElementBlock { Name = "Send" });
        return (host, form, name, age, comment);
    }

    /// <summary>
    /// Submits the values in English; a continued submission posts the second step.
    /// </summary>
    private static Task<SubmitFormResult> Submit(TestHost host, FormContainerBlock form, string? submissionKey, bool finalize, params (IContent Element, string Value)[] fields)
    {
        // Step 0 for a new submission and 1 when continuing. The locale "en" matches the language
        // Stored reads back.
        var submission = new FormSubmission { FormKey = TestHost.Key(form), Locale = "en", SubmissionKey = submissionKey, CurrentStep = submissionKey is null ? 0 : 1, IsFinalized = finalize };
        foreach (var (element, value) in fields)
        {
            // Fields are keyed "__field_" plus the element GUID, and a repeated element keeps its
            // last value.
            submission.Fields[TestHost.Field(element)] = value;
        }

        return host.Forms.SubmitAsync(submission, SubmitFormOptions.Default);
    }

    /// <summary>
    /// Single throws unless exactly one record comes back for the key, so every read also asserts
    /// that exactly one record exists.
    /// </summary>
    private static Submission Stored(TestHost host, FormContainerBlock form, string submissionKey) =>
        host.Services.GetRequiredService<IFormDataRepository>().GetSubmissionData(new FormIdentity(form.ContentGuid, "en"), [submissionKey]).Single();

    private sealed class HostPage : PageData
    {
    }
}
