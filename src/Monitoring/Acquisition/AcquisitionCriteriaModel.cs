namespace Lordetro.Em2s.Application.Monitoring.Acquisition;

/// <summary>
/// Which acquisitions to read: the range of items of the result to return.
/// </summary>
public record AcquisitionCriteriaModel
{
    /// <summary>The index of the first item to return.</summary>
    public int StartIndex { get; init; }

    /// <summary>The index after the last item to return; null returns every item from the start index.</summary>
    public int? EndIndex { get; init; }
}

/// <summary>
/// Which acquisitions to export, and the format of the exported file.
/// </summary>
public record AcquisitionExportCriteriaModel : AcquisitionCriteriaModel
{
    public AcquisitionExportFormat Format { get; init; }
}

/// <summary>
/// A value the exported acquisitions are filtered on.
/// </summary>
/// <typeparam name="T">The type of the value.</typeparam>
public record AcquisitionExportFilterItemModel<T>
{
    public T Value { get; init; } = default!;
}

/// <summary>
/// The values of the custom columns of an acquisition row, by column name.
/// </summary>
public class AcquisitionTimeSeriesColumnValues : Dictionary<string, object?>
{
}
