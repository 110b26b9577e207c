/*
 * Holds option lists that map typed keys to text labels. A list is built empty, copied from
 * another list, or parsed from string keys with invariant-culture conversion. The mutable Values
 * exposes the live dictionary, the interface views return copies, and ChangeValueType converts
 * keys to another type.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;

/// <summary>
/// Represents enumeration constraints.
/// </summary>
internal interface IEnumerationSettings
{
    /// <summary>
    /// Gets the possible values.
    /// </summary>
    IReadOnlyDictionary<string, string>? StringValues { get; }
}

internal interface IEnumerationSettings<TValue> : IEnumerationSettings
{
    IReadOnlyDictionary<TValue, string> Values { get; }

    /// <summary>
    /// Keys become invariant-culture text, so 1.5 gives "1.5" whatever the current culture.
    /// </summary>
    IReadOnlyDictionary<string, string> IEnumerationSettings.StringValues
        => new ReadOnlyDictionary<string, string>(Values.ToDictionary(x => Convert.ToString(x.Key, CultureInfo.InvariantCulture), x => x.Value));
}

internal class EnumerationSettings<TValue> : IEnumerationSettings<TValue>
{
    private readonly Dictionary<TValue, string> _values = new();
    public EnumerationSettings() : base() { }

    public EnumerationSettings(IEnumerationSettings<TValue> source)
    {
        ArgumentNullException.ThrowIfNull(source);

        _values = source.Values.ToDictionary(x => x.Key, x => x.Value);
    }

    public EnumerationSettings(IDictionary<string, string> values)
    {
        ArgumentNullException.ThrowIfNull(values);

        foreach (var item in values)
        {
            // With TValue int, "42" becomes 42. Text that cannot convert throws, and two keys that
            // convert alike, such as "1" and "01", make Add throw.
            var key = (TValue)Convert.ChangeType(item.Key, typeof(TValue), CultureInfo.InvariantCulture);
            if (key is not null)
            {
                _values.Add(key, item.Value);
            }
        }
    }

    /// <summary>
    /// The getter hands out the live dictionary, so callers can add through it, while init stores a
    /// copy of what it is given.
    /// </summary>
    public IDictionary<TValue, string> Values
    {
        get => _values;
        init => _values = value?.ToDictionary(x => x.Key, x => x.Value)
                  ?? throw new ArgumentNullException(nameof(value));
    }

    /// <summary>
    /// Returns a snapshot copy, so changes made afterwards are not seen through it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    IReadOnlyDictionary<TValue, string> IEnumerationSettings<TValue>.Values
        => new ReadOnlyDictionary<TValue, string>(_values.ToDictionary(x => x.Key, x => x.Value));

    public object AsReadOnly() => this;

    public EnumerationSettings<TNewValue> ChangeValueType<TNewValue>()
    {
        var enumerationSettings = new EnumerationSettings<TNewValue>();
        foreach (var item in this.Values)
        {
            // Each key converts from its runtime type, e.g. string "1" to int 1. A key that cannot
            // convert throws.
            var key = (TNewValue)Convert.ChangeType(item.Key , typeof(TNewValue), CultureInfo.InvariantCulture);
            if (key is not null)
                enumerationSettings.Values.Add(key, item.Value);
        }
        return enumerationSettings;
    }
}
