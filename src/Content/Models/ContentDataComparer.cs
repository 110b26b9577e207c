/*
 * Compares content data by its property values: the same names, ignoring case, with values equal
 * by PropertyComparer. Null data is equal only to null.
 */
using System.Diagnostics.CodeAnalysis;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal static class ContentDataComparer
{
    public static readonly IEqualityComparer<IContentData?> Default = new Comparer();

    private class Comparer : IEqualityComparer<IContentData?>
    {
        public bool Equals(IContentData? x, IContentData? y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x is null || y is null || x.Properties.Count != y.Properties.Count)
            {
                return false;
            }

            return x.Properties.All(p => y.Properties.TryGetValue(p.Key, out var value) && PropertyComparer.IsEqual(p.Value, value));
        }

        public int GetHashCode([DisallowNull] IContentData? obj)
        {
            var hash = obj.Properties.Count;
            foreach (var key in obj.Properties.Keys)
            {
                hash ^= StringComparer.OrdinalIgnoreCase.GetHashCode(key);
            }

            return hash;
        }
    }
}
