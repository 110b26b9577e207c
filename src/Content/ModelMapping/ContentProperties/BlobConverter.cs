using EPiServer.Framework.Blobs;
using EPiServer.SpecializedProperties;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class BlobConverter : PropertyConverter<PropertyBlob, Blob, Uri>
{
    private readonly IBlobFactory _blobFactory;

    public BlobConverter(IBlobFactory blobFactory)
    {
        _blobFactory = blobFactory;
    }

    public override Blob GetInternalValue(PropertyBlob propertyData, PropertyMappingContext context)
    {
        return propertyData.BinaryData;
    }

    public override void SetInternalValue(PropertyBlob propertyData, Blob internalValue)
    {
        propertyData.BinaryData = internalValue;
    }

    public override Blob ToInternal(Uri publicValue, PropertyMappingContext context)
    {
        var uri = new Uri("epi.fx.blob:/" + publicValue.GetComponents(UriComponents.PathAndQuery, UriFormat.Unescaped));
        return _blobFactory.GetBlob(uri);
    }

    public override Uri ToPublic(Blob internalValue, PropertyMappingContext mappingContext)
    {
        var path = internalValue.ID.GetComponents(UriComponents.Host | UriComponents.Path | UriComponents.Query | UriComponents.StrongPort, UriFormat.Unescaped);

        return new Uri($"{UriScheme.Cms}://{UriScheme.BinaryAuthority}/{path}");
    }
}
