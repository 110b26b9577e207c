/*
 * Compares content components by reference, content, content type, segmentation group, display
 * option, name and segment order, with null components equal only to each other. Strings are
 * compared ordinally with case, while the hash mixes them ignoring case, so case differences
 * change equality but not the string part of the hash.
 */
using System.Diagnostics.CodeAnalysis;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

/// <summary>
/// Provides a common comparer for content components that can be used in collections.
/// </summary>
internal static class ContentComponentComparer
{
    /// <summary>
    /// Gets the default comparer.
    /// </summary>
    public static readonly IEqualityComparer<IContentComponent> Default = new Comparer();

    private class Comparer : IEqualityComparer<IContentComponent>
    {
        public bool Equals(IContentComponent? x, IContentComponent? y)
        {
            // The same instance, or two nulls, is equal without further checks.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x is null || y is null)
            {
                return false;
            }

            if (!ContentReferenceComparer.Default.Equals(x.Reference, y.Reference))
            {
                return false;
            }

            if (!ContentDataComparer.Default.Equals(x.Content, y.Content))
            {
                return false;
            }

            if (!x.ContentType.Equals(y.ContentType, StringComparison.Ordinal))
            {
                return false;
            }

            // Case matters here, so "Wide" and "wide" make two components unequal.
            if (!x.SegmentationGroup.Equals(y.SegmentationGroup, StringComparison.Ordinal))
            {
                return false;
            }

            if (!x.DisplayOption.Equals(y.DisplayOption, StringComparison.Ordinal))
            {
                return false;
            }

            if (!x.Name.Equals(y.Name, StringComparison.Ordinal))
            {
                return false;
            }

            // Segments must match in order, so ["a","b"] and ["b","a"] are unequal.
            if (!x.Segments.SequenceEqual(y.Segments))
            {
                return false;
            }

            return true;
        }

        public int GetHashCode([DisallowNull] IContentComponent obj)
        {
            var hash = new HashCode();

            // Each string goes in ignoring case, so components that differ only in case share
            // these parts of the hash.
            hash.Add(obj.DisplayOption, StringComparer.OrdinalIgnoreCase);
            foreach (var segment in obj.Segments)
            {
                hash.Add(segment, StringComparer.OrdinalIgnoreCase);
            }

            hash.Add(obj.SegmentationGroup, StringComparer.OrdinalIgnoreCase);
            hash.Add(obj.Name, StringComparer.OrdinalIgnoreCase);
            hash.Add(obj.ContentType, StringComparer.OrdinalIgnoreCase);
            hash.Add(obj.Reference.GetHashCode());
            // Null content adds nothing, so a component without content hashes from its other
            // members alone.
            if (obj.Content is not null)
            {
                hash.Add(ContentDataComparer.Default.GetHashCode(obj.Content));
            }

            return hash.ToHashCode();
        }
    }
}
