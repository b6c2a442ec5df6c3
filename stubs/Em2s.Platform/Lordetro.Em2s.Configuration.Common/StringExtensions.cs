// Stand-in for a platform helper: string casing. Only what this project calls.
using System.Text.Json;

namespace Lordetro.Em2s.Configuration.Common;

public static class StringExtensions
{
    /// <summary>The name in camel case, as System.Text.Json writes it ("TypeName" gives "typeName").</summary>
    public static string ToCamelCase(this string value) =>
        string.IsNullOrEmpty(value) ? value : JsonNamingPolicy.CamelCase.ConvertName(value);
}
