// Stand-in for platform text helpers. Only what this project calls.
using System.Globalization;
using System.Text;

namespace FendaVia.Em2s;

public static class StringHelper
{
    /// <summary>The text, or an empty text for null.</summary>
    public static string ToString(string value) => value ?? string.Empty;
}

public static class StringExtensions
{
    public static string FormatCurrentCulture(this string format, params object[] args) =>
        string.Format(CultureInfo.CurrentCulture, format, args);

    public static string FormatCurrentUICulture(this string format, params object[] args) =>
        string.Format(CultureInfo.CurrentUICulture, format, args);
}

public static class StringBuilderExtensions
{
    /// <summary>Appends the formatted text, then a line end.</summary>
    public static StringBuilder AppendLine(this StringBuilder builder, string format, params object[] args) =>
        builder.AppendFormat(CultureInfo.CurrentCulture, format, args).AppendLine();
}
