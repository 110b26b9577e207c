/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: external
 * systems, which the host registers as IExternalSystem services, their data sources, and the
 * mappings of form elements to their fields.
 */
namespace EPiServer.Forms.Core.Internal.ExternalSystem;

public interface IExternalSystem
{
    string Id { get; }

    IEnumerable<IDatasource> Datasources { get; }
}

public interface IDatasource
{
    string Id { get; }

    IExternalSystem OwnerSystem { get; }

    /// <summary>
    /// The values this data source holds in that field.
    /// </summary>
    IEnumerable<string> GetValues(string fieldId);
}

/// <summary>
/// One external field that an element maps to, written "system:datasource:field"; an element's
/// mappings are separated by ";".
/// </summary>
public class RemoteFieldInfo
{
    public string SystemId { get; init; } = "";

    public string DatasourceId { get; init; } = "";

    public string FieldId { get; init; } = "";

    public static IEnumerable<RemoteFieldInfo> FromStringToArray(string mappings)
        => mappings.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Select(m => m.Split(':'))
            .Where(p => p.Length == 3)
            .Select(p => new RemoteFieldInfo { SystemId = p[0], DatasourceId = p[1], FieldId = p[2] })
            .ToList();
}

public class ExternalSystemService(IEnumerable<IExternalSystem> externalSystems)
{
    public IEnumerable<IExternalSystem> GetAllExternalSystems() => externalSystems;
}

public interface IExternalFieldMappingService
{
    IDatasource? GetDatasource(string systemId, string datasourceId);
}

public class ExternalFieldMappingService(ExternalSystemService externalSystemService) : IExternalFieldMappingService
{
    public IDatasource? GetDatasource(string systemId, string datasourceId)
        => externalSystemService.GetAllExternalSystems().FirstOrDefault(s => s.Id == systemId)?.Datasources.FirstOrDefault(d => d.Id == datasourceId);
}
