/*
 * Counts inheritance steps from a subtype up to a type, or up to the class that brought in a
 * matching interface. GetDistance handles the equal and nullable cases first, then uses
 * GetTypeImplementingInterface and MatchGenericArguments to find where an interface enters the
 * base chain before walking base types.
 */
namespace Dalnonix.Cms.Forms.Core.Internal;

internal static class TypeDistanceCalculator
{
    /// <summary>
    /// Example: with A implementing IFoo and B deriving from A, GetDistance(IFoo, B) finds A as the
    /// implementer and returns 1, and GetDistance(object, B) walks B, A, object and returns 2.
    /// Unrelated types throw ArgumentException.
    /// </summary>
    public static int GetDistance(this Type type, Type subtype)
    {
        ArgumentNullException.ThrowIfNull(type);
        ArgumentNullException.ThrowIfNull(subtype);

        var currentTypeDistance = 0;
        var currentSubtype = subtype;
        var currentType = type;

        if (type == subtype)
        {
            return currentTypeDistance;
        }

        if (!type.IsAssignableFrom(subtype))
        {
            throw new ArgumentException("subtype does not inherit from type", nameof(subtype));
        }

        // Nullable<T> counts as distance 0 from T, so int? to int returns 0.
        if (subtype.IsValueType
            && type.IsValueType
            && type.IsGenericType
            && type.GetGenericTypeDefinition() == typeof(Nullable<>))
        {
            if (type.GetGenericArguments().Single() == subtype)
            {
                return currentTypeDistance;
            }
        }

        // Interfaces match by Name, which for generics includes the arity suffix, and for generic
        // targets also by exact type arguments.
        var possibleSourceInterfaces = subtype.GetInterfaces().Where(t => t.Name.Equals(type.Name, StringComparison.Ordinal));
        var matchingInterface = type.IsGenericType
            ? possibleSourceInterfaces.FirstOrDefault(gi => MatchGenericArguments(type.GetGenericArguments(), gi.GetGenericArguments()))
            : possibleSourceInterfaces.FirstOrDefault();

        if (matchingInterface != null)
        {
            currentType = GetTypeImplementingInterface(matchingInterface, subtype);
        }

        while (currentSubtype != null && currentSubtype != currentType)
        {
            currentTypeDistance++;
            currentSubtype = currentSubtype.BaseType!;
        }

        return currentTypeDistance;
    }


    /// <summary>
    /// Climbs base classes while each still has the interface and returns the highest one that
    /// does; when no base class implements it, the subtype itself is returned.
    /// </summary>
    private static Type GetTypeImplementingInterface(Type interfaceType, Type subType)
    {
        var currentSubType = subType;
        var baseSubType = subType.BaseType;

        while (baseSubType != null && currentSubType != null)
        {
            var possibleSourceInterfaces = baseSubType.GetInterfaces().Where(i => i.Name.Equals(interfaceType.Name, StringComparison.Ordinal));

            var matchingInterface = interfaceType.IsGenericType
                ? possibleSourceInterfaces.FirstOrDefault(gi => MatchGenericArguments(interfaceType.GetGenericArguments(), gi.GetGenericArguments()))
                : possibleSourceInterfaces.FirstOrDefault();

            if (matchingInterface == null)
            {
                break;
            }

            currentSubType = baseSubType;
            baseSubType = baseSubType.BaseType;
        }


        return currentSubType!;

    }

    /// <summary>
    /// The same array or two nulls match; otherwise both must be non-null, equally long and equal
    /// element by element.
    /// </summary>
    private static bool MatchGenericArguments(Type[]? argumentsToMatch, Type[]? actualArguments)
    {
        if (argumentsToMatch == actualArguments)
        {
            return true;
        }

        if ((argumentsToMatch == null) ^ (actualArguments == null))
        {
            return false;
        }

        if (argumentsToMatch!.Length != actualArguments!.Length)
        {
            return false;
        }

        return argumentsToMatch.AsSpan().SequenceEqual(actualArguments);
    }
}
