/*
 * Returns the public model of the published content item at a reference, loading it through
 * EPiContentRepository and mapping it with ContentItemMapper.
 */
using Dalnonix.Cms.Forms.Core.Content.Models;
using Dalnonix.Cms.Forms.Core.Content.ModelMapping;

namespace Dalnonix.Cms.Forms.Core.Content;

internal sealed class InProcessContentRepository
{
    public InProcessContentRepository(ContentItemMapper itemMapper, EPiContentRepository epiContentRepository)
    {
        _itemMapper = itemMapper ?? throw new ArgumentNullException(nameof(itemMapper));
        _epiContentRepository = epiContentRepository ?? throw new ArgumentNullException(nameof(epiContentRepository));
    }

    /// <summary>
    /// Loads the published item at the given reference. Returns <c>null</c> if no item could be loaded.
    /// </summary>
    public Task<IContentItem?> GetAsync(ContentReference reference, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(reference);

        // Runs synchronously: deleted or missing items give a completed null task, and a denied
        // read throws AccessDeniedException from the call itself rather than through the task.
        var content = _epiContentRepository.GetContent(reference, resolveVersion: true);

        if (content is not null)
            return Task.FromResult<IContentItem?>(_itemMapper.MapToPublic(content));

        return Task.FromResult<IContentItem?>(null);
    }

    private readonly ContentItemMapper _itemMapper;
    private readonly EPiContentRepository _epiContentRepository;
}
