/*
 * Derives a display validity status for a sample that carries its record history. Ordinary samples
 * map to Valid or Invalid, and reconstructed samples map to AutoCorrected. User-entered samples
 * are first classified as hidden, invalidated or modified, then refined by comparing them with the
 * most recent record from RecordByStatus.
 */
using Lordetro.Em2s.Application.Web.API.Abstractions.TimeSeries;
using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.TimeSeries;

public static class ValidityStatusHelper
{
    public static DataSampleValidityStatus GetValidityStatus<T>(this IDataSampleWithStatusRecord<T> sample)
    {
        ValidationHelper.IsNotNull(sample, nameof(sample));

        var status = sample.IsValid ? DataSampleValidityStatus.Valid : DataSampleValidityStatus.Invalid;

        if (sample.Status == DataSampleStatus.User)
        {
            status = GetValidityStatusForUserDataSample(sample);
            var previous = sample.RecordByStatus.GetMostRecentRecord();
            if (previous != null)
            {
                status = GetValidityStatusByCheckingPreviousRecord(sample, status, previous);
            }
        }
        else if (sample.Status == DataSampleStatus.Reconstructed)
        {
            status = DataSampleValidityStatus.AutoCorrected;
        }

        return status;
    }

    private static DataSampleValidityStatus GetValidityStatusByCheckingPreviousRecord<T>(
        this IDataSample<T> current, DataSampleValidityStatus currentStatus, DataSampleRecord<T> previous)
    {
        var status = currentStatus;

        // When both have values and those are equal, only validity changed. For example, previous
        // 5 valid and current 5 invalid gives ManuallyInvalidated; the reverse gives
        // ManuallyValidated; equal validity keeps the status passed in. A changed or missing value
        // gives ManuallyModified or ManuallyInvalidated, replacing any ManuallyHidden from the
        // first step.
        if (!(current.IsMissing || previous.IsMissing)
            && current.Value.Equals(previous.Value))
        {
            if (!current.IsValid
                && previous.IsValid)
            {
                status = DataSampleValidityStatus.ManuallyInvalidated;
            }
            else if (current.IsValid
                     && !previous.IsValid)
            {
                status = DataSampleValidityStatus.ManuallyValidated;
            }
        }
        else
        {
            status = current.IsValid
                ? DataSampleValidityStatus.ManuallyModified
                : DataSampleValidityStatus.ManuallyInvalidated;
        }

        return status;
    }

    private static DataSampleValidityStatus GetValidityStatusForUserDataSample(
        this IDataSample dataSample)
    {
        // IsIgnored is checked before validity, so an ignored invalid sample reports
        // ManuallyHidden.
        if (dataSample.IsIgnored)
        {
            return DataSampleValidityStatus.ManuallyHidden;
        }

        if (!dataSample.IsValid)
        {
            return DataSampleValidityStatus.ManuallyInvalidated;
        }

        return DataSampleValidityStatus.ManuallyModified;
    }
}
