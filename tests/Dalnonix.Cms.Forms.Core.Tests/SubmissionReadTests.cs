/*
 * Each test gets a fresh host from NewForm, puts submissions in through Setup.Submit, which calls
 * SubmitAsync, and reads them back with GetSubmissionAsync or ListSubmissionsAsync, so the write
 * and read paths are checked together. The options are records, which tests vary with
 * with-expressions or constructor arguments, leaving the shared defaults as they are.
 */
using Dalnonix.Cms.Forms.Core.Model;
using EPiServer.Forms.Implementation.Elements;
using Xunit;

namespace Dalnonix.Cms.Forms.Core.Tests;

// Jobs: read one stored submission (GetSubmissionAsync) and list stored submissions
// (ListSubmissionsAsync), and the rules they rest on.
public class SubmissionReadTests
{
    /// <summary>
    /// All tests share this; the with-expression below makes a copy, so it is never changed.
    /// </summary>
    private static readonly GetSubmissionOptions English = new() { Locale = "en" };

    [Fact]
    public async Task GetSubmissionAsync_SubmissionMadeThroughSubmitAsync_ComesBackWithFieldsLocaleFinalizedUserAndTime()
    {
        var s = NewForm();
        // Taken before submitting, as the lower bound for SubmittedTime.
        var before = DateTime.UtcNow;
        var key = await s.Submit("Ada", "36");

        var submission = await s.Host.Forms.GetSubmissionAsync(s.FormKey, key, English);

        Assert.NotNull(submission);
        Assert.Equal((s.FormKey, key), (submission.FormKey, submission.SubmissionKey));
        // Fields are keyed by each element's field name and keep the submitted strings, so the age
        // stays "36".
        Assert.Equal(new Dictionary<string, object> { [TestHost.Field(s.Name)] = "Ada", [TestHost.Field(s.Age)] = "36" }, submission.Fields);
        // The submitted user is "ada", the editor that NewForm signs in.
        Assert.Equal(("en", true, "ada"), (submission.Locale, submission.IsFinalized, submission.SubmittedUser));
        Assert.InRange(submission.SubmittedTime, before, DateTime.UtcNow);
    }

    [Fact]
    public async Task ListSubmissionsAsync_HoldsTheFormsSubmissions()
    {
        var s = NewForm();
        var other = s.Host.SaveForm(new FormContainerBlock { Name = "Other", AllowAnonymousSubmission = true });
        var keys = new[] { await s.Submit("Ada", "36"), await s.Submit("Bo", "7") };
        // A finalized submission to another form, which must not show up in this form's list.
        await s.Host.Forms.SubmitAsync(new FormSubmission { FormKey = TestHost.Key(other), Locale = "en", IsFinalized = true }, SubmitFormOptions.Default);

        var list = await s.Host.Forms.ListSubmissionsAsync(s.FormKey, ListSubmissionOptions.Default);

        // The submissions are listed in the order they were submitted.
        Assert.Equal(keys, list.Select(item => item.SubmissionKey));
        Assert.Equal(["Ada", "Bo"], list.Select(item => item.Fields[TestHost.Field(s.Name)]));
    }

    [Fact]
    public async Task UnknownFormOrSubmissionKey_ThrowsResourceNotFoundException()
    {
        var s = NewForm();
        var unknown = Guid.NewGuid().ToString("N");

        await Assert.ThrowsAsync<ResourceNotFoundException>(() => s.Host.Forms.GetSubmissionAsync(unknown, unknown, English));
        // A known form with an unknown submission key is not found either.
        await Assert.ThrowsAsync<ResourceNotFoundException>(() => s.Host.Forms.GetSubmissionAsync(s.FormKey, unknown, English));
        await Assert.ThrowsAsync<ResourceNotFoundException>(() => s.Host.Forms.ListSubmissionsAsync(unknown, ListSubmissionOptions.Default));
    }

    [Fact]
    public async Task AnonymousCaller_ThrowsAccessDeniedException()
    {
        var s = NewForm();
        var key = await s.Submit("Ada", "36");
        // The visitor signs in only after the submission is stored, so only the reads are refused.
        s.Host.SignIn(TestHost.Visitor);

        await Assert.ThrowsAsync<AccessDeniedException>(() => s.Host.Forms.GetSubmissionAsync(s.FormKey, key, English));
        await Assert.ThrowsAsync<AccessDeniedException>(() => s.Host.Forms.ListSubmissionsAsync(s.FormKey, ListSubmissionOptions.Default));
    }

    [Fact]
    public async Task FieldsOfElementRemovedFromForm_AreLeftOutUnlessIncludeInactiveFields()
    {
        var s = NewForm();
        var key = await s.Submit("Ada", "36");
        // Drops Age, the second element, while its stored value stays in the submission.
        s.Form.ElementsArea!.Items.RemoveAt(1);
        s.Host.Save(s.Form);
        string[] active = [TestHost.Field(s.Name)], all = [TestHost.Field(s.Name), TestHost.Field(s.Age)];

        Assert.Equal(active, (await s.Host.Forms.GetSubmissionAsync(s.FormKey, key, English))!.Fields.Keys);
        // IncludeInactiveFields brings Age's field back.
        Assert.Equal(all, (await s.Host.Forms.GetSubmissionAsync(s.FormKey, key, English with { IncludeInactiveFields = true }))!.Fields.Keys);
        Assert.Equal(active, (await s.Host.Forms.ListSubmissionsAsync(s.FormKey, ListSubmissionOptions.Default)).Single().Fields.Keys);
        Assert.Equal(all, (await s.Host.Forms.ListSubmissionsAsync(s.FormKey, new ListSubmissionOptions { IncludeInactiveFields = true })).Single().Fields.Keys);
    }

    [Fact]
    public async Task FinalizedOnly_LeavesOutPartialSubmissions()
    {
        var s = NewForm();
        // This partial submission is stored unfinalized and is left out of the list below.
        await s.Submit("Ada", "36", finalize: false);
        var finalized = await s.Submit("Bo", "7");

        var list = await s.Host.Forms.ListSubmissionsAsync(s.FormKey, new ListSubmissionOptions(FinalizedOnly: true));

        Assert.Equal([finalized], list.Select(item => item.SubmissionKey));
    }

    [Fact]
    public async Task Locales_RestrictTheList_AndEachListedItemCarriesTheFormKey()
    {
        var s = NewForm();
        // The form is saved in "sv" as well, so that a submission in that locale can be made.
        s.Host.Save(s.Form, "sv");
        await s.Submit("Ada", "36");
        var swedish = await s.Submit("Bo", "7", locale: "sv");

        var list = await s.Host.Forms.ListSubmissionsAsync(s.FormKey, new ListSubmissionOptions(Locales: ["sv"]));

        var item = Assert.Single(list);
        Assert.Equal((swedish, "sv", s.FormKey), (item.SubmissionKey, item.Locale, item.FormKey));
    }

    [Fact]
    public async Task PageSizeAndPageIndex_CutThePage_WhileTotalItemCountCountsAll()
    {
        var s = NewForm();
        var keys = new List<string>();
        for (var i = 0; i < 5; i++)
        {
            // Five submissions, with ages "0" to "4".
            keys.Add(await s.Submit("Ada", i.ToString()));
        }

        // PageIndex counts from zero: with 5 items and PageSize 2, index 1 skips the first two and
        // takes keys[2] and keys[3].
        var page = await s.Host.Forms.ListSubmissionsAsync(s.FormKey, ListSubmissionOptions.Default with { PageSize = 2, PageIndex = 1 });

        Assert.Equal(keys[2..4], page.Items.Select(item => item.SubmissionKey));
        Assert.Equal(5, page.TotalItemCount);
    }

    /// <summary>
    /// A published form with a name and a number, and an editor signed in, who may read its data.
    /// </summary>
    private static Setup NewForm()
    {
        var host = new TestHost();
        var name = new TextboxElementBlock { Name = "Name" };
        var age = new NumberElementBlock { Name = "Age" };
        var form = host.SaveForm(new FormContainerBlock { Name = "Contact", AllowAnonymousSubmission = true, AllowMultipleSubmission = true }, name, age);
        host.SignIn(TestHost.User("ada", TestHost.EditorsRole));
        return new Setup(host, form, name, age);
    }

    private sealed record Setup(TestHost Host, FormContainerBlock Form, TextboxElementBlock Name, NumberElementBlock Age)
    {
        public string FormKey => TestHost.Key(Form);

        /// <summary>
        /// Submits the name and the age through SubmitAsync and gives back the submission key.
        /// </summary>
        public async Task<string> Submit(string name, string age, bool finalize = true, string locale = "en")
        {
            // The collection initializer on Fields sets entries in the dictionary the submission
            // already holds, keyed by field name.
            var submission = new FormSubmission
            {
                FormKey = FormKey,
                Locale = locale,
                IsFinalized = finalize,
                Fields = { [TestHost.Field(Name)] = name, [TestHost.Field(Age)] = age },
            };
            // SubmitAsync's result carries the submission key that the reads use.
            return (await Host.Forms.SubmitAsync(submission, SubmitFormOptions.Default)).SubmissionKey;
        }
    }
}
