/*
 * Content whose values are read and written by key through Properties, as LinkItemConverter does.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal interface IContentData
{
    IContentPropertyDictionary Properties { get; }
}
