/*
 * A list property of components. Given a component type key, it seeds its base with a
 * ComponentListItem for that key; the parameterless constructor is the one JSON uses.
 */
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal sealed class ComponentListProperty : ListProperty<ComponentListItem, IComponentListItem>, IComponentListProperty
{
    [JsonConstructor]
    public ComponentListProperty()
    {
    }

    /// <param name="contentType">
    /// The key of the component that all items of this list may have.
    /// There may however be other restrictions on each individual item in the list.
    /// </param>
    public ComponentListProperty(string contentType)
        : base(new ComponentListItem(contentType))
    {
    }
}
