// Stand-in for platform types: time-stamped samples of a time series, with their validity, status,
// quality, tags and the records kept per status. Only what this project calls.
using System.Collections;
using System.Collections.ObjectModel;

namespace FendaVia.Em2s.TimeSeries;

/// <summary>The quality of a sample's value.</summary>
public enum DataSampleQuality
{
    None = 0,
    Estimated = 1
}

/// <summary>Where a sample's value comes from.</summary>
public sealed class DataSampleStatus
{
    public static readonly DataSampleStatus Raw = new(nameof(Raw));
    public static readonly DataSampleStatus Estimated = new(nameof(Estimated));
    public static readonly DataSampleStatus Reconstructed = new(nameof(Reconstructed));
    public static readonly DataSampleStatus User = new(nameof(User));

    private DataSampleStatus(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public override string ToString() => Name;
}

/// <summary>The tags of a sample.</summary>
public class DataSampleTagCollection : Collection<string>
{
    public DataSampleTagCollection()
    {
    }

    public DataSampleTagCollection(IEnumerable<string> tags) : base(tags.ToList())
    {
    }
}

public interface IDataSample
{
    DateTime Time { get; }

    /// <summary>When the sample was last written.</summary>
    DateTime UpdatedTime { get; }

    DataSampleStatus Status { get; }

    bool IsMissing { get; }

    bool IsIgnored { get; }

    bool IsValid { get; }

    DataSampleQuality Quality { get; }

    DataSampleTagCollection Tags { get; }
}

public interface IDataSample<TValue> : IDataSample
{
    TValue Value { get; }
}

public interface IDataSampleWithStatusRecord<TValue> : IDataSample<TValue>
{
    /// <summary>The earlier values of the sample, kept by the status they had.</summary>
    DataSampleRecordCollection<TValue> RecordByStatus { get; }
}

/// <summary>A sample of any value type.</summary>
public abstract class DataSample : IDataSample
{
    private protected DataSample(DateTime time, DateTime updatedTime, DataSampleStatus status, bool isMissing, bool isIgnored,
        bool isValid, DataSampleQuality quality, DataSampleTagCollection tags)
    {
        Time = time;
        UpdatedTime = updatedTime;
        Status = status ?? DataSampleStatus.Raw;
        IsMissing = isMissing;
        IsIgnored = isIgnored;
        IsValid = isValid;
        Quality = quality;
        Tags = tags ?? new DataSampleTagCollection();
    }

    public DateTime Time { get; }

    public DateTime UpdatedTime { get; }

    public DataSampleStatus Status { get; }

    public bool IsMissing { get; }

    public bool IsIgnored { get; }

    public bool IsValid { get; }

    public DataSampleQuality Quality { get; }

    public DataSampleTagCollection Tags { get; }

    /// <summary>A valid raw sample.</summary>
    public static DataSample<TValue> Create<TValue>(DateTime time, TValue value) => new(time, value);

    public override string ToString() => IsMissing ? $"{Time:O}: missing" : $"{Time:O}: {ValueText}{(IsValid ? string.Empty : " (invalid)")}";

    private protected abstract string ValueText { get; }
}

/// <summary>A sample holding a value of type <typeparamref name="TValue"/>.</summary>
public class DataSample<TValue> : DataSample, IDataSampleWithStatusRecord<TValue>
{
    /// <summary>A valid raw sample.</summary>
    public DataSample(DateTime time, TValue value)
        : this(time, value, time, DataSampleStatus.Raw, false, false, true, DataSampleQuality.None, null, null)
    {
    }

    /// <summary>A copy of <paramref name="sample"/>.</summary>
    protected DataSample(DataSample<TValue> sample)
        : this(sample.Time, sample.Value, sample.UpdatedTime, sample.Status, sample.IsMissing, sample.IsIgnored, sample.IsValid,
            sample.Quality, new DataSampleTagCollection(sample.Tags), new DataSampleRecordCollection<TValue>(sample.RecordByStatus))
    {
    }

    internal DataSample(DateTime time, TValue value, DateTime updatedTime, DataSampleStatus status, bool isMissing, bool isIgnored,
        bool isValid, DataSampleQuality quality, DataSampleTagCollection tags, DataSampleRecordCollection<TValue> recordByStatus)
        : base(time, updatedTime, status, isMissing, isIgnored, isValid, quality, tags)
    {
        Value = isMissing ? default : value;
        RecordByStatus = recordByStatus ?? new DataSampleRecordCollection<TValue>();
    }

    public TValue Value { get; }

    public DataSampleRecordCollection<TValue> RecordByStatus { get; }

    /// <summary>A missing sample: a time without value.</summary>
    public static DataSample<TValue> CreateMissing(DateTime time) =>
        new DataSampleBuilder<TValue>(time, default) { IsMissing = true, IsValid = false }.Build();

    /// <summary>A copy of this sample with the validity given.</summary>
    public DataSample<TValue> WithValidity(bool isValid) => new DataSampleBuilder<TValue>(this) { IsValid = isValid }.Build();

    private protected override string ValueText => Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
}

/// <summary>Builds samples, from scratch or from another sample.</summary>
public class DataSampleBuilder<TValue>
{
    public DataSampleBuilder(DateTime time, TValue value)
    {
        Time = time;
        Value = value;
    }

    public DataSampleBuilder(DataSample<TValue> sample)
    {
        ValidationHelper.IsNotNull(sample, nameof(sample));
        Time = sample.Time;
        Value = sample.Value;
        UpdatedTime = sample.UpdatedTime;
        Status = sample.Status;
        IsMissing = sample.IsMissing;
        IsIgnored = sample.IsIgnored;
        IsValid = sample.IsValid;
        Quality = sample.Quality;
        Tags = new DataSampleTagCollection(sample.Tags);
        RecordByStatus = new DataSampleRecordCollection<TValue>(sample.RecordByStatus);
    }

    public DateTime Time { get; set; }

    public TValue Value { get; set; }

    /// <summary>When the sample was last written; null takes <see cref="Time"/>.</summary>
    public DateTime? UpdatedTime { get; set; }

    public DataSampleStatus Status { get; set; } = DataSampleStatus.Raw;

    public bool IsMissing { get; set; }

    public bool IsIgnored { get; set; }

    public bool IsValid { get; set; } = true;

    public DataSampleQuality Quality { get; set; }

    public DataSampleTagCollection Tags { get; } = new();

    public DataSampleRecordCollection<TValue> RecordByStatus { get; } = new();

    /// <summary>Sets the value; the sample is then no longer missing.</summary>
    public DataSampleBuilder<TValue> WithValue(TValue value)
    {
        Value = value;
        IsMissing = false;
        return this;
    }

    public DataSampleBuilder<TValue> WithTime(DateTime time)
    {
        Time = time;
        return this;
    }

    public DataSample<TValue> Build() =>
        new(Time, Value, UpdatedTime ?? Time, Status, IsMissing, IsIgnored, IsValid, Quality,
            new DataSampleTagCollection(Tags), new DataSampleRecordCollection<TValue>(RecordByStatus));

    public static implicit operator DataSample<TValue>(DataSampleBuilder<TValue> builder) => builder?.Build();
}

/// <summary>A value a sample had under a given status.</summary>
public class DataSampleRecord<TValue>
{
    public DataSampleRecord(DateTime time, TValue value, DataSampleStatus status, bool isValid = true, bool isMissing = false, DateTime? updatedTime = null)
    {
        ValidationHelper.IsNotNull(status, nameof(status));
        Time = time;
        Value = isMissing ? default : value;
        Status = status;
        IsValid = isValid;
        IsMissing = isMissing;
        UpdatedTime = updatedTime ?? time;
    }

    public DateTime Time { get; }

    public TValue Value { get; }

    public DataSampleStatus Status { get; }

    public bool IsValid { get; }

    public bool IsMissing { get; }

    public DateTime UpdatedTime { get; }

    /// <summary>A builder of a sample carrying this record's value and status.</summary>
    public DataSampleBuilder<TValue> Builder => new(Time, Value)
    {
        Status = Status,
        IsValid = IsValid,
        IsMissing = IsMissing,
        UpdatedTime = UpdatedTime
    };
}

/// <summary>The records of a sample, one per status.</summary>
public class DataSampleRecordCollection<TValue> : IReadOnlyCollection<DataSampleRecord<TValue>>
{
    private readonly List<DataSampleRecord<TValue>> records = new();

    public DataSampleRecordCollection()
    {
    }

    public DataSampleRecordCollection(IEnumerable<DataSampleRecord<TValue>> records)
    {
        foreach (var record in records)
        {
            Add(record);
        }
    }

    public int Count => records.Count;

    public DataSampleRecord<TValue> this[DataSampleStatus status] =>
        records.FirstOrDefault(r => r.Status == status) ?? throw new KeyNotFoundException($"No record has the status {status}.");

    public bool Contains(DataSampleStatus status) => records.Any(r => r.Status == status);

    /// <summary>Adds the record, replacing the one of the same status.</summary>
    public void Add(DataSampleRecord<TValue> record)
    {
        ValidationHelper.IsNotNull(record, nameof(record));
        records.RemoveAll(r => r.Status == record.Status);
        records.Add(record);
    }

    /// <summary>The record written last, or null when there is none.</summary>
    public DataSampleRecord<TValue> GetMostRecentRecord() => records.OrderBy(r => r.UpdatedTime).LastOrDefault();

    public IEnumerator<DataSampleRecord<TValue>> GetEnumerator() => records.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>A sample as it was saved.</summary>
public class SavedDataSample<TValue>
{
}

/// <summary>A sample with its value formatted for display.</summary>
public class FormattedDataSample<TValue> : DataSample<TValue>
{
    public FormattedDataSample(DataSample<TValue> sample, string formattedValue) : base(sample)
    {
        FormattedValue = formattedValue;
    }

    /// <summary>The value as shown, null for a missing sample.</summary>
    public string FormattedValue { get; }
}

public static class DataSampleExtensions
{
    /// <summary>True for a sample holding a value marked invalid.</summary>
    public static bool IsInvalid(this DataSample dataSample) =>
        dataSample != null && !dataSample.IsMissing && !dataSample.IsValid;
}

/// <summary>The quality of a value computed from samples: estimated when one of them is.</summary>
public class DefaultDataSampleQualityMethod
{
    public DataSampleQuality Compute<TValue>(IReadOnlyCollection<DataSample<TValue>> dataSamples)
    {
        ValidationHelper.IsNotNull(dataSamples, nameof(dataSamples));
        return dataSamples.Any(d => !d.IsMissing && (d.Quality == DataSampleQuality.Estimated || d.Status == DataSampleStatus.Estimated))
            ? DataSampleQuality.Estimated
            : DataSampleQuality.None;
    }
}
