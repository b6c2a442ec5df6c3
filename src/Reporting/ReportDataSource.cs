using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Reporting
{
    /// <summary>
    /// Represents a data source that can be used in a report.
    /// </summary>
    public abstract class ReportDataSource : DataSource, IReportTimeSeriesSource
    {
        /// <summary>
        /// Identifier of the data source.
        /// </summary>
        public string Id { get; init; } = null!;

        /// <summary>
        /// Id of the quantity.
        /// </summary>
        public string? QuantityId { get; set; }

        /// <summary>
        /// Id of the storage unit.
        /// </summary>
        public string? StorageUnitId { get; set; }

        /// <summary>
        /// Id of the report unit.
        /// </summary>
        public string? ReportUnitId { get; set; }

        /// <inheritdoc />
        public bool IsReportTimeSeries => true;
    }
}
