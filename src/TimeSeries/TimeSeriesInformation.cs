/*
 * Carries a serializable summary of a time series: identity, name, description, lock time and
 * display unit, plus settings the constructor leaves for callers to fill.
 */
using System;
using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.TimeSeries
{
    public class TimeSeriesInformation
    {
        //Needed for deserialization
        public TimeSeriesInformation()
        {
        }

        public TimeSeriesInformation(TimeSeriesBase serie)
        {
            ValidationHelper.IsNotNull(serie, nameof(serie));
            Name = serie.Name;
            Id = serie.Id;
            Description = serie.Description;
            LockDate = serie.LockTime;
            // A series without a quantity gets DisplayUnitInformation.Empty instead of null, so
            // DisplayUnit is never null on objects built by this constructor.
            DisplayUnit = serie.Quantity != null ? new DisplayUnitInformation(serie.Quantity) : DisplayUnitInformation.Empty;
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Path { get; set; }

        public string ParentName { get; set; }

        public string RelevantParentName { get; set; }

        public DisplayUnitInformation DisplayUnit { get; set; }

        public bool IsReadonly { get; set; }

        public DateTime? LockDate { get; set; }

        public UserInputThresholds UserInputThresholds { get; set; }
    }
}
