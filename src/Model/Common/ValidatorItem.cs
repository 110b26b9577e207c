/*
 * Names a validator type with an optional description and an untyped model, null by default.
 */
namespace Dalnonix.Cms.Forms.Core.Model.Common;

internal sealed class ValidatorItem
{
    public string Type { get; set; }
    public string? Description { get; set; }
    public object? Model { get; set; }

    public ValidatorItem()
    {
        Type = string.Empty;
        Description = string.Empty;
    }
}
