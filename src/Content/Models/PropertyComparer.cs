/*
 * Compares two property values by the runtime type of the first one, and compares lists element by
 * element through the same method.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal static class PropertyComparer
{
    internal static bool IsEqual(object? x, object? y)
    {
        if (x == null || y == null)
        {
            // Two nulls are equal; a null and a non-null value are not.
            return x == null && y == null;
        }

        // Value types use Equals(object), which is false when y has another type, so int 1 and
        // double 1.0 differ. If the first value has a type not listed here, NotSupportedException
        // is thrown whatever y is.
        return x switch
        {
            string s => s.Equals(y as string, StringComparison.Ordinal), // Strings are IEquatable<T>, but we should use ordinal comparison.
            int n => n.Equals(y), // First handle primitive types since they are probably the most commonly used.
            double d => d.Equals(y),
            DateTimeOffset dt => dt.Equals(y),
            bool b => b.Equals(y),
            Uri u => u.Equals(y),
            ContentReference c => ContentReferenceComparer.Default.Equals(c, y as ContentReference),
            IContentData data => data.Equals(y as IContentData),
            IContentComponent component => ContentComponentComparer.Default.Equals(component, y as IContentComponent),
            System.Collections.IList l => IsListEqual(l, y as System.Collections.IList),
            _ => throw new NotSupportedException($"Property of type '{x.GetType()}' is not supported as content property."),
        };
    }

    private static bool IsListEqual(System.Collections.IList list, System.Collections.IList? otherList)
    {
        // A y that is not a list, or a list of another length, is unequal. Items are then compared
        // in order, so the same items in another order are unequal.
        if (otherList == null || list.Count != otherList.Count)
        {
            return false;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (!IsEqual(list[i], otherList[i]))
            {
                return false;
            }
        }

        return true;
    }
}
