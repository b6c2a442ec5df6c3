/*
 * Checks the JSON converters against System.Text.Json: menu items read through a discriminator,
 * enums written by their EnumMember values, time spans in ISO 8601 or clock form, enum-keyed
 * dictionaries, untyped objects read as dictionaries, lists and primitives, and localizable
 * strings. The shared Camel options serve the menu and localizable-string cases. The other tests
 * either build options with only the converters under test or rely on converters named by
 * attributes.
 */
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;
using FendaVia.Em2s;
using Lordetro.Em2s.Application.Authorization;
using Lordetro.Em2s.Application.BuildingBlocks.Json;
using Lordetro.Em2s.Application.Json;
using Lordetro.Em2s.Application.Web.API.Abstractions.Menu;
using Xunit;

namespace Lordetro.Em2s.Application.Tests.Auth;

/// <summary>
/// The attribute applies the converter even under default options, which is why J2 passes no
/// options for Level.
/// </summary>
[JsonConverter(typeof(JsonEnumMemberConverter))]
public enum Level
{
    [EnumMember(Value = "low")] Low,
    [EnumMember(Value = "high")] High,
}

/// <summary>
/// Has no EnumMember value, so J2 can show that the enum-member converter refuses to be created for
/// it.
/// </summary>
public enum Unmapped { A }

/// <summary>
/// Holds one plain and one nullable TimeSpan, so J2 can show that the TimeSpan converter writes
/// only the plain one in ISO form.
/// </summary>
public record Timing(TimeSpan Duration, TimeSpan? Optional);

public class Point
{
    public int X { get; set; }

    public string Name { get; set; }
}

public class Envelope
{
    /// <summary>
    /// Reads an untyped value: an object serialized through here comes back as its own type, while
    /// hand-written JSON comes back as dictionaries, arrays and primitives.
    /// </summary>
    [JsonConverter(typeof(JsonObjectConverter))]
    public object Payload { get; set; }
}

public class JsonTests
{
    /// <summary>
    /// Camel case makes the lower-case keys of the menu JSON match, and the localizable-string
    /// converter writes a LocalizableString as a bare JSON string.
    /// </summary>
    private static readonly JsonSerializerOptions Camel = new() { PropertyNamingPolicy = JsonNamingPolicy.CamelCase, Converters = { new LocalizableStringConverter() } };

    [Fact]
    public void J1_polymorphic_items_need_a_known_discriminator()
    {
        // The discriminator picks the concrete item type, and category 1 reads as
        // MenuCategory.System.
        var read = JsonSerializer.Deserialize<MenuItemBase>("{\"discriminator\":\"MenuItemExternalUrl\",\"label\":\"Docs\",\"category\":1}", Camel);

        Assert.Equal(MenuCategory.System, Assert.IsType<MenuItemExternalUrl>(read).Category);
        // An unknown discriminator fails with its name quoted, and the failed lookup leaves no
        // (type, name) entry in the cache.
        Assert.Contains("'Nope'", Assert.Throws<InvalidOperationException>(() => JsonSerializer.Deserialize<MenuItemBase>("{\"discriminator\":\"Nope\"}", Camel)).Message);
        Assert.DoesNotContain((typeof(MenuItemBase), "Nope"), PolymorphicJsonConverterCache.DiscriminatorTypesCache.Keys);
        // A type that is not a menu item is not looked for.
        Assert.Contains("'Point'", Assert.Throws<InvalidOperationException>(() => JsonSerializer.Deserialize<MenuItemBase>("{\"discriminator\":\"Point\"}", Camel)).Message);
        // JSON without any discriminator fails as well.
        Assert.Throws<InvalidOperationException>(() => JsonSerializer.Deserialize<MenuItemBase>("{\"label\":\"x\"}", Camel));
        Assert.Throws<ArgumentException>(() => new JsonConverterWithParameterAttribute(typeof(string)));
    }

    [Fact]
    public void J2_enum_members_time_spans_and_enum_keyed_dictionaries_are_converted()
    {
        var options = new JsonSerializerOptions { Converters = { new JsonTimeSpanConverter(), new DictionaryTKeyEnumTValueConverter() } };
        var timing = new Timing(new TimeSpan(1, 30, 0), new TimeSpan(0, 0, 5));

        // Level travels as its EnumMember text, and text with no matching member fails.
        Assert.Equal("\"high\"", JsonSerializer.Serialize(Level.High));
        Assert.Equal(Level.Low, JsonSerializer.Deserialize<Level>("\"low\""));
        Assert.Throws<InvalidOperationException>(() => JsonSerializer.Deserialize<Level>("\"mid\""));
        // An enum without EnumMember values is refused when the converter is created, before any
        // value is read.
        Assert.Throws<InvalidOperationException>(() => new JsonEnumMemberConverter().CreateConverter(typeof(Unmapped), options));
        // 1 h 30 min is written as PT1H30M, while the nullable value keeps the clock form.
        Assert.Equal("{\"Duration\":\"PT1H30M\",\"Optional\":\"00:00:05\"}", JsonSerializer.Serialize(timing, options));
        // Reading accepts both the clock form and ISO durations such as P2D, and text in neither
        // form throws JsonException.
        Assert.Equal(timing, JsonSerializer.Deserialize<Timing>("{\"Duration\":\"01:30:00\",\"Optional\":\"00:00:05\"}", options));
        Assert.Equal(TimeSpan.FromDays(2), JsonSerializer.Deserialize<Timing>("{\"Duration\":\"P2D\"}", options).Duration);
        Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<Timing>("{\"Duration\":\"soon\"}", options));
        // Keys are written as enum names and read ignoring case, so friday finds Friday, while a
        // name that is no member fails.
        Assert.Equal("{\"Monday\":1}", JsonSerializer.Serialize(new Dictionary<DayOfWeek, int> { [DayOfWeek.Monday] = 1 }, options));
        Assert.Equal(2, JsonSerializer.Deserialize<Dictionary<DayOfWeek, int>>("{\"friday\":2}", options)[DayOfWeek.Friday]);
        Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<Dictionary<DayOfWeek, int>>("{\"funday\":2}", options));
    }

    [Fact]
    public void J2_objects_dictionaries_and_localizable_strings_are_converted()
    {
        var options = new JsonSerializerOptions { Converters = { new DictionaryStringObjectJsonConverter() } };
        const string json = "{\"a\":1,\"b\":{\"c\":[true,\"x\",1.5,null]}}";

        // Integers become long, fractions double, objects Dictionary<string, object> and arrays
        // List<object>, and writing them gives back the same text.
        var dictionary = JsonSerializer.Deserialize<Dictionary<string, object>>(json, options);
        // Here 4 comes back as a double, but an integer too large for that comes back as a long.
        var envelope = JsonSerializer.Deserialize<Envelope>(JsonSerializer.Serialize(new Envelope { Payload = new Point { X = 4, Name = "p" } }));
        var plain = JsonSerializer.Deserialize<Envelope>("{\"Payload\":{\"X\":4}}");
        var list = JsonSerializer.Deserialize<Envelope>("{\"Payload\":[4,\"p\"]}");
        var large = JsonSerializer.Deserialize<Envelope>("{\"Payload\":{\"X\":9007199254740993}}");

        Assert.Equal(1L, dictionary["a"]);
        Assert.Equal(new object[] { true, "x", 1.5, null }, Assert.IsType<List<object>>(Assert.IsType<Dictionary<string, object>>(dictionary["b"])["c"]));
        Assert.Equal(json, JsonSerializer.Serialize(dictionary, options));
        Assert.Equal((4, "p"), (Assert.IsType<Point>(envelope.Payload).X, ((Point)envelope.Payload).Name));
        Assert.Equal(4.0, Assert.IsType<Dictionary<string, object>>(plain.Payload)["X"]);
        Assert.Equal(new object[] { 4.0, "p" }, list.Payload);
        Assert.Equal(9007199254740993L, Assert.IsType<Dictionary<string, object>>(large.Payload)["X"]);
        Assert.Equal("{\"Payload\":[4,\"p\"]}", JsonSerializer.Serialize(list));
        // ToDictionary also yields numbers as double, and ToObject maps the keys back onto
        // properties of the same name.
        Assert.Equal(new Point { X = 2 }.ToDictionary()["X"], 2.0);
        Assert.Equal("q", new Dictionary<string, object> { ["Name"] = "q" }.ToObject<Point>().Name);
        Assert.Equal("\"Access Environment Manager workspace\"", JsonSerializer.Serialize(PlatformHierarchicalPermissions.WorkspaceAccess.DisplayName, Camel));
        Assert.Equal("text", JsonSerializer.Deserialize<LocalizableString>("\"text\"", Camel).Value);
    }
}
