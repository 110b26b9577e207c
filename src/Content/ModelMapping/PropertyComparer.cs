/*
 * Decides whether a public property value equals the stored value once that value has been mapped
 * to public form, recursing through lists and component property bags. Two nulls are equal and a
 * single null is not. Scalars compare by their own Equals, so a boxed int 3 does not equal a
 * double 3.0.
 */
using Dalnonix.Cms.Forms.Core.Content.Models;
using System.Collections;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping;

internal class PropertyComparer
{
    /// <summary>
    /// Dispatch is on the type of the public value only, and the internal value is cast or compared
    /// as it is. A type mismatch therefore yields false, while an unlisted public type such as long
    /// throws NotSupportedException.
    /// </summary>
    public static bool IsEqual(object? publicValue, object? internalValue)
    {
        if (publicValue == null || internalValue == null)
        {
            return publicValue == null && internalValue == null;
        }

        // Keep types aligned with EPI core data types.
        return publicValue switch
        {
            string publicString => publicString.Equals(internalValue as string, StringComparison.Ordinal),
            int publicInt => publicInt.Equals(internalValue),
            double publicDouble => publicDouble.Equals(internalValue),
            DateTimeOffset publicDateTimeOffset => publicDateTimeOffset.Equals(internalValue),
            bool publicBool => publicBool.Equals(internalValue),
            Uri publicUri => publicUri.Equals(internalValue),
            ContentReference publicContentReference => ContentReferenceComparer.Default.Equals(publicContentReference, internalValue as ContentReference),
            IContentData publicComponent => IsComponentEqual(publicComponent, internalValue as IContentData),
            IList publicList => IsListEqual(publicList, internalValue as IList),
            _ => throw new NotSupportedException($"Property of type '{publicValue.GetType()}' is not supported as content property.")
        };
    }

    private static bool IsListEqual(IList publicList, IList? internalList)
    {
        // Assumption is that list cannot be "null".
        if (internalList == null || publicList.Count != internalList.Count)
        {
            return false;
        }

        // Items are compared pairwise in order, so the same items in a different order are
        // unequal.
        for (int i = 0; i < publicList.Count; i++)
        {
            if (!IsEqual(publicList[i], internalList[i]))
            {
                return false;
            }
        }

        return true;
    }

    private static bool IsComponentEqual(IContentData publicComponent, IContentData? internalComponent)
    {
        if (internalComponent == null)
        {
            return false;
        }

        // Assumption that the component will be updated for all languages at the same time
        // so we can expect all properties to be localized or none should be.
        foreach (var entry in publicComponent.Properties)
        {
            // Only keys present in the public component are checked. Extra keys on the stored
            // component don't make the two unequal, but a public key missing from it does.
            if (!internalComponent.Properties.TryGetValue(entry.Key, out var internalValue))
            {
                return false;
            }

            if (!IsEqual(entry.Value, internalValue))
            {
                return false;
            }
        }

        return true;
    }
}
