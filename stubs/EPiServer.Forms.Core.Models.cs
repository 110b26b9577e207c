/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: a form
 * named by GUID and language, the runtime form with its steps, and one submission's data.
 */
namespace EPiServer.Forms.Core.Models;

public class FormIdentity
{
    public FormIdentity()
    {
    }

    public FormIdentity(Guid guid, string? language)
    {
        Guid = guid;
        Language = language;
    }

    public Guid Guid { get; set; }

    /// <summary>
    /// Null or empty means any language.
    /// </summary>
    public string? Language { get; set; }
}

/// <summary>
/// The runtime form that submissions run against: its elements split into steps.
/// </summary>
public class Form(Guid formGuid)
{
    public Guid FormGuid { get; } = formGuid;

    public string? Language { get; set; }

    public bool AllowAnonymousSubmission { get; set; }

    public IList<Step> Steps { get; } = new List<Step>();
}

public class Step
{
    public IList<IElementBlock> Elements { get; } = new List<IElementBlock>();
}

/// <summary>
/// Field values under "__field_" plus the element key, and the SYSTEMCOLUMN_ values.
/// </summary>
public class Submission
{
    public string? Id { get; set; }

    public IDictionary<string, object> Data { get; set; } = new Dictionary<string, object>();
}
