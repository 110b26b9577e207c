/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: values
 * suggested for an element from the external fields it maps to.
 */
using EPiServer.Forms.Core.Internal.ExternalSystem;
using EPiServer.Forms.Implementation.Elements;
using Microsoft.AspNetCore.Http;

namespace EPiServer.Forms.Core.Internal.Autofill;

public class AutofillService
{
    /// <summary>
    /// The distinct values of the mapped fields that belong to this data source.
    /// </summary>
    public IEnumerable<string> GetSuggestedValues(IDatasource datasource, IEnumerable<RemoteFieldInfo> remoteFields, IElementBlock element, FormContainerBlock? formContainer, HttpContext? httpContext)
        => remoteFields.Where(f => f.DatasourceId == datasource.Id).SelectMany(f => datasource.GetValues(f.FieldId)).Distinct().ToList();
}
