/*
 * A selectable option whose caption and value start empty and whose Checked starts false.
 */
namespace Dalnonix.Cms.Forms.Core.Model.Common;

internal sealed class OptionItem
{
    public string? Caption { get; set; }
    public string? Value { get; set; }
    public bool Checked { get; set; }

    public OptionItem()
    {
        Caption = string.Empty;
        Value = string.Empty;
    }

}
