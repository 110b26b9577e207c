/*
 * A field, operator and value condition that starts with empty strings and the NotApplicable
 * operator.
 */
namespace Dalnonix.Cms.Forms.Core.Model.Common;

internal sealed class Condition
{
    public string? Field { get; set; }
    public Operation Operator { get; set; }
    public string? FieldValue { get; set; }

    public Condition()
    {
        Operator = Operation.NotApplicable;
        Field = string.Empty;
        FieldValue = string.Empty;
    }
}
