/*
 * Adds a converter only when the list holds no converter of exactly the same runtime type, so
 * repeated setup adds no duplicates.
 */
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal static class JsonConvertersExtensions
{
    public static void TryAdd(this IList<JsonConverter> list, JsonConverter converter)
    {
        ArgumentNullException.ThrowIfNull(list);
        ArgumentNullException.ThrowIfNull(converter);

        if (list.All(x => x.GetType() != converter.GetType()))
        {
            list.Add(converter);
        }
    }
}
