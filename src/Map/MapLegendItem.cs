namespace Lordetro.Em2s.Application.Map;

/// <summary>Legend for map display</summary>
/// <param name="Label">Dislayed label</param>
/// <param name="Color">Color in #RRGGBBAA hex string</param>
/// <param name="Icon">Image URL (may be Base64)</param>
public record MapLegendItem(string Label, string Color, string Icon);
