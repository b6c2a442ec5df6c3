/*
 * Data sample validity states: Valid 0, Invalid 1, and manual or automatic changes numbered 10 to
 * 14.
 */
using FendaVia.Em2s;
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.TimeSeries;

public enum DataSampleValidityStatus
{
    Valid = 0,
    Invalid = 1,
    ManuallyInvalidated = 10,
    ManuallyValidated = 11,
    ManuallyModified = 12,
    ManuallyHidden = 13,
    AutoCorrected = 14
}
