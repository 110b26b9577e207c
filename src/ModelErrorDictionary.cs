/*
 * Collects validation messages per field name, with case-insensitive keys, behind the standard
 * dictionary interface. Every constructor builds the inner dictionary with an ordinal ignore-case
 * comparer, so lookups, adds and appends for "Email" and "email" reach the same entry. Add fails
 * on an existing key, while Append merges the new messages into it; the other members pass
 * straight through to the inner dictionary.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace Dalnonix.Cms.Forms.Core;
internal class ModelErrorDictionary : IDictionary<string, IEnumerable<string>>
{
    private readonly Dictionary<string, IEnumerable<string>> _errors;
    public ModelErrorDictionary()
    {
        _errors = new(StringComparer.OrdinalIgnoreCase);
    }

    public ModelErrorDictionary(IDictionary<string, IEnumerable<string>> errors)
    {
        ArgumentNullException.ThrowIfNull(errors);

        // Copies the given entries under the ignore-case comparer; if the source holds two keys
        // that differ only in case, the copy throws an ArgumentException.
        _errors = new(errors, StringComparer.OrdinalIgnoreCase);
    }

    public IEnumerable<string> this[string key]
    {
        // Reading a missing key throws KeyNotFoundException; writing replaces any messages already
        // stored for the key.
        get => _errors[key];
        set => _errors[key] = value;
    }

    public ICollection<string> Keys => _errors.Keys;

    ICollection<IEnumerable<string>> IDictionary<string, IEnumerable<string>>.Values => _errors.Values;

    public int Count => _errors.Count;

    bool ICollection<KeyValuePair<string, IEnumerable<string>>>.IsReadOnly => false;

    /// <summary>
    /// Throws ArgumentException if the key already exists in any casing.
    /// </summary>
    public void Add(string key, string error)
    {
        _errors.Add(key, new string[] { error });
    }

    public void Add(string key, params string[] errors)
    {
        // An empty params list is rejected so this overload never stores a key with zero messages;
        // a duplicate key still throws from the inner Add.
        if (errors.Length == 0)
        {
            throw new ArgumentException("The errors argument must contain at least one error message.", nameof(errors));
        }

        _errors.Add(key, errors);
    }

    public void Append(string key, params string[] errors)
    {
        // Unlike Add, an empty list is accepted and stores an entry with no messages for a new
        // key. Example: with "Email" holding ["Required"], Append("email", "Invalid") yields
        // ["Required", "Invalid"] under the original "Email" key.
        if (!_errors.TryAdd(key, errors))
        {
            // If the key already exists, we append the new errors to the existing ones.
            _errors[key] = _errors[key].Concat(errors).ToArray();
        }
    }

    public void Clear()
    {
        _errors.Clear();
    }

    public bool ContainsKey(string key)
    {
        return _errors.ContainsKey(key);
    }

    public bool Remove(string key)
    {
        return _errors.Remove(key);
    }

    public bool TryGetValue(string key, [MaybeNullWhen(false)] out IEnumerable<string> value)
    {
        return _errors.TryGetValue(key, out value);
    }

    public IEnumerator<KeyValuePair<string, IEnumerable<string>>> GetEnumerator()
    {
        return _errors.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    bool ICollection<KeyValuePair<string, IEnumerable<string>>>.Contains(KeyValuePair<string, IEnumerable<string>> item)
    {
        return ((ICollection<KeyValuePair<string, IEnumerable<string>>>)_errors).Contains(item);
    }

    void ICollection<KeyValuePair<string, IEnumerable<string>>>.CopyTo(KeyValuePair<string, IEnumerable<string>>[] array, int arrayIndex)
    {
        ((ICollection<KeyValuePair<string, IEnumerable<string>>>)_errors).CopyTo(array, arrayIndex);
    }

    bool ICollection<KeyValuePair<string, IEnumerable<string>>>.Remove(KeyValuePair<string, IEnumerable<string>> item)
    {
        return ((ICollection<KeyValuePair<string, IEnumerable<string>>>)_errors).Remove(item);
    }

    void ICollection<KeyValuePair<string, IEnumerable<string>>>.Add(KeyValuePair<string, IEnumerable<string>> item)
    {
        _errors.Add(item.Key, item.Value);
    }

    void IDictionary<string, IEnumerable<string>>.Add(string key, IEnumerable<string> value)
    {
        _errors.Add(key, value);
    }
}
