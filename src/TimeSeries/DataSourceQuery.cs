namespace Lordetro.Em2s.Application.TimeSeries
{
    /// <summary>
    /// Filters shared by instant and interval queries; by default no type filter, no tags, and
    /// ignored samples left out.
    /// </summary>
    public abstract class DataSourceQuery
    {
        /// <summary>
        /// Optional - If not null (by default) filter the requested data samples by their type.
        /// </summary>
        public DataSamplesType? DataSamplesType { get; set; }
        
        /// <summary>
        /// If True, then include data samples tags.
        /// Do not include tags by default.
        /// </summary>
        public bool IncludeTags { get; set; }

        /// <summary>
        /// If True, then include only ignored samples.
        /// If False, then do no include ignored samples but include the hilbert states.
        /// If Null, data samples are not filtered on the '<see cref="DataSample{T}.IsIgnored"/>' attribute (include everything).
        /// By default, filter those who are  ignored.
        /// </summary>
        public bool? IsIgnored { get; set; } = false;
    }
}
