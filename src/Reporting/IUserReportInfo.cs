using System;
using System.Collections.Generic;

namespace Lordetro.Em2s.Application.Reporting;

/// <summary>
/// Represents information about a user-created report.
/// </summary>
public interface IUserReportInfo
{
    /// <summary>
    /// The unique identifier of the report.
    /// </summary>
    Guid Id { get; }

    /// <summary>
    /// The unique identifier of the corresponding hierarchy node.
    /// </summary>
    Guid HierarchyNodeId { get; }

    /// <summary>
    /// The type of the report.
    /// </summary>
    IReportType ReportType { get; }

    /// <summary>
    /// Returns the supported datasource for the report.
    /// </summary>
    IReadOnlyCollection<ReportDataSource> GetDataSources();
}
