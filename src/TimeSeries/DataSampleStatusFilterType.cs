namespace Lordetro.Em2s.Application.TimeSeries;

/// <summary>
/// Final is zero, so a default-initialized filter targets the value returned to the client, not raw
/// data.
/// </summary>
public enum DataSampleStatusFilterType
{
    /// <summary>
    ///     Filter by final value status.<br />
    ///     Refers to the value returned to the client.
    /// </summary>
    Final = 0,

    /// <summary>
    ///     Filter by user value status.
    /// </summary>
    User,

    /// <summary>
    ///     Filter by reconstructed value status.
    /// </summary>
    Reconstructed,

    /// <summary>
    ///     Filter by estimated value status.
    /// </summary>
    Estimated,

    /// <summary>
    ///     Filter by raw value status.
    /// </summary>
    Raw
}
