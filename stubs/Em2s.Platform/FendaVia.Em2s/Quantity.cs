// Stand-in for platform entities: physical quantities and their units. Only what this project calls.
namespace FendaVia.Em2s;

/// <summary>A unit of measurement.</summary>
public class Unit : EntityBase
{
    public string Symbol { get; set; }
}

/// <summary>A physical quantity, stored in <see cref="Unit"/>.</summary>
public class Quantity : EntityBase
{
    /// <summary>The unit the values are stored in.</summary>
    public Unit Unit { get; set; }

    /// <summary>How the values are shown; null shows them in the storage unit.</summary>
    public QuantityDisplayConfiguration DisplayConfiguration { get; set; }

    /// <summary>The symbol shown: the display unit's symbol, else the storage unit's.</summary>
    public string DisplayedSymbol => DisplayConfiguration?.DisplayUnit?.Symbol ?? Unit?.Symbol;
}

/// <summary>How the values of a quantity are shown.</summary>
public class QuantityDisplayConfiguration
{
    public Unit DisplayUnit { get; set; }

    public int DecimalPlaces { get; set; } = 2;
}
