/*
 * Each case runs a new policy over one name; both policies give the empty string and null back
 * unchanged.
 */
using Dalnonix.Cms.Forms.Core;
using Xunit;

namespace Dalnonix.Cms.Forms.Core.Tests;

// Job: the public JSON naming policies.
public class NamingPolicyTests
{
    /// <summary>
    /// "a-b-c" becomes "aBC": each hyphen is dropped and the letter after it is raised.
    /// </summary>
    [Theory]
    [InlineData("Form-key", "formKey")]
    [InlineData("SubmissionKey", "submissionKey")]
    [InlineData("a-b-c", "aBC")]
    [InlineData("", "")]
    [InlineData(null, null)]
    public void CamelCaseNamingPolicy_DropsHyphensAndLowersFirstLetter(string? name, string? expected)
    {
        Assert.Equal(expected, new CamelCaseNamingPolicy().ConvertName(name));
    }

    /// <summary>
    /// "__a__b" gives "AB", so repeated separators leave no empty parts.
    /// </summary>
    [Theory]
    [InlineData("first_name", "FirstName")]
    [InlineData("user-id value", "UserIdValue")]
    [InlineData("userId", "UserId")]
    [InlineData("__a__b", "AB")]
    [InlineData("", "")]
    [InlineData(null, null)]
    public void PascalCaseNamingPolicy_JoinsPartsWithUpperFirstLetters(string? name, string? expected)
    {
        Assert.Equal(expected, new PascalCaseNamingPolicy().ConvertName(name!));
    }
}
