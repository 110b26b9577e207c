using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Model.Common;

/// <summary>
/// Indicates action to perform when a condition evaluates to true.  
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
internal enum Operation
{
    /// <summary>
    /// Indicates no action to take.
    /// </summary>
    NotApplicable,

    /// <summary>
    /// Checks if the value matches the defined regular expression.
    /// </summary>
    MatchRegularExpression,

    /// <summary>
    /// Checks if the condition value equals the field value.  
    /// Case-sensitiveness is determined by the comparer.  
    /// </summary>
    Equals,

    /// <summary>
    /// Checks if the condition value does not equal the field value.  
    /// Case-sensitiveness is determined by the comparer.  
    /// </summary>
    NotEquals,

    /// <summary>
    /// Checks if the condition value contains the field value.  
    /// Case-sensitiveness is determined by the comparer.  
    /// </summary>
    Contains,

    /// <summary>
    /// Checks if the condition value does not contain the field value.  
    /// Case-sensitiveness is determined by the comparer.  
    /// </summary>
    NotContains,
}
