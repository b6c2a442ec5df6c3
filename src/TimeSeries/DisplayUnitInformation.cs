using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.TimeSeries;

/// <summary>
/// How the values of a time series are shown: the quantity, the unit symbol and the decimal places.
/// </summary>
public class DisplayUnitInformation
{
    /// <summary>
    /// Shared value for a series without quantity.
    /// </summary>
    public static readonly DisplayUnitInformation Empty = new();

    //Needed for deserialization
    public DisplayUnitInformation()
    {
    }

    public DisplayUnitInformation(Quantity quantity)
    {
        ValidationHelper.IsNotNull(quantity, nameof(quantity));
        QuantityName = quantity.Name;
        Symbol = quantity.DisplayedSymbol;
        DecimalPlaces = quantity.DisplayConfiguration?.DecimalPlaces;
    }

    public string? QuantityName { get; set; }

    public string? Symbol { get; set; }

    public int? DecimalPlaces { get; set; }
}
