/*
 * Builds the observability settings from the "Observability" configuration section, fills gaps
 * from the OTEL_* configuration keys, and later applies them to OTLP exporter options.
 * GetObservabilityOptions must run first: it binds the section, then runs the enrichment, which
 * returns a new record built from `with` copies. SetupTracesExporter and SetupMetricsExporter are
 * then given the exporter's own options object. Each writes the default endpoint and protocol
 * first and the signal's override last, so a signal value beats the default. Explicit
 * configuration values take precedence over the OTEL keys, except for the default protocol.
 */
using Microsoft.Extensions.Configuration;
using OpenTelemetry.Exporter;
using System;

namespace Lordetro.Em2s.Application.Observability;

public record ObservabilityOptions
{
    /// <summary>
    /// None is the default for ExporterOptions.Metrics, and it makes SetupMetricsExporter return
    /// without touching the options.
    /// </summary>
    public enum MetricsExporter
    {
        None,
        OpenTelemetry
    }

    /// <summary>
    /// Used for the default protocol, which always needs a concrete value; Grpc is the zero member,
    /// so an unset Default.Protocol means Grpc.
    /// </summary>
    public enum OpenTelemetryMandatoryProtocol
    {
        Grpc,
        HttpProtobuf
    }

    /// <summary>
    /// Default here means no signal-specific value: the Setup methods keep the protocol from
    /// OpenTelemetry.Default, and the enrichment fills a signal protocol only while it is still
    /// Default.
    /// </summary>
    public enum OpenTelemetryOptionalProtocol
    {
        Default,
        Grpc,        
        HttpProtobuf,
    }

    public enum SeqMandatoryProtocol
    {
        Grpc,
        HttpProtobuf
    }

    /// <summary>
    /// Seq sends traces using only SeqOptions, OpenTelemetry uses the default and Traces settings,
    /// and None leaves the options untouched.
    /// </summary>
    public enum TracesExporter
    {
        None,
        OpenTelemetry,
        Seq,
    }

    public const string ConfigurationKey = "Observability";

    public ExporterOptions Exporter { get; init; } = new();

    public OpenTelemetryOptions OpenTelemetry { get; init; } = new();

    public SeqOptions Seq { get; init; } = new();

    public static ObservabilityOptions GetObservabilityOptions(
        Microsoft.Extensions.Configuration.IConfiguration configuration)
    {
        var observabilityOptions = new ObservabilityOptions();

        // Binding overwrites only keys present in the section; absent ones keep the initializers
        // declared on the nested records, such as Seq's traces endpoint and HttpProtobuf protocol.
        configuration.Bind(ConfigurationKey, observabilityOptions);

        // The enrichment returns a new record, so the result must be reassigned; the bound
        // instance itself is not changed.
        observabilityOptions = EnrichFromOpenTelemetryFromEnvironmentVariables(configuration, observabilityOptions);

        return observabilityOptions;
    }

    /// <summary>
    /// Returns without touching options when traces are off. The Seq branch reads only the Seq
    /// settings. The OpenTelemetry branch takes Default.Endpoint, from configuration or
    /// OTEL_EXPORTER_OTLP_ENDPOINT, where it is set, then Traces.Endpoint over it.
    /// </summary>
    public void SetupTracesExporter(OtlpExporterOptions options)
    {
        if (Exporter.Traces is TracesExporter.None)
        {
            return;
        }

        if (Exporter.Traces is TracesExporter.Seq)
        {
            // new Uri throws for a relative or malformed endpoint string, so a bad Seq setting
            // fails at this call.
            options.Endpoint = new Uri(Seq.TracesEndpoint);
            // The fallback arm is reached only by an enum value outside the named members, such as
            // a number cast to the enum.
            options.Protocol = Seq.TracesProtocol switch 
            { 
                SeqMandatoryProtocol.HttpProtobuf => OtlpExportProtocol.HttpProtobuf,
                SeqMandatoryProtocol.Grpc => OtlpExportProtocol.Grpc,
                _ => throw new Exception($"Invalid protocol specified: {Seq.TracesProtocol}")
            };
        }
        else // OpenTelemetry exporter
        {
            // Set defaults first; with no default endpoint, the exporter's own stays until the override.
            if (!String.IsNullOrEmpty(OpenTelemetry.Default.Endpoint))
            {
                options.Endpoint = new Uri(OpenTelemetry.Default.Endpoint);
            }
            // Protocol is always written, even when the default endpoint is empty; with nothing
            // bound and no OTLP protocol key it is Grpc, the enum's zero value.
            options.Protocol = OpenTelemetry.Default.Protocol switch
            {
                OpenTelemetryMandatoryProtocol.HttpProtobuf => OtlpExportProtocol.HttpProtobuf,
                OpenTelemetryMandatoryProtocol.Grpc => OtlpExportProtocol.Grpc,
                _ => throw new Exception($"Invalid protocol specified: {OpenTelemetry.Default.Protocol}")
            };

            // Set signal specific overrides. Override endpoint/protocol only if the respective properties are set in config.
            if (OpenTelemetry.Traces.Protocol is not OpenTelemetryOptionalProtocol.Default)
            {
                // Example: Default.Protocol Grpc and Traces.Protocol HttpProtobuf end as
                // HttpProtobuf, because this assignment runs after the default one.
                options.Protocol = OpenTelemetry.Traces.Protocol switch
                {
                    OpenTelemetryOptionalProtocol.Default => OtlpExportProtocol.HttpProtobuf,
                    OpenTelemetryOptionalProtocol.HttpProtobuf => OtlpExportProtocol.HttpProtobuf,
                    OpenTelemetryOptionalProtocol.Grpc => OtlpExportProtocol.Grpc,
                    _ => throw new Exception($"Invalid protocol specified: {OpenTelemetry.Traces.Protocol}")
                };
            }
            
            // Runs last, so a non-empty traces endpoint replaces whatever the default step set,
            // and an empty one keeps it.
            if (!String.IsNullOrEmpty(OpenTelemetry.Traces.Endpoint))
            {
                options.Endpoint = new Uri(OpenTelemetry.Traces.Endpoint);
            }
        }
    }

    /// <summary>
    /// Metrics always go to the OpenTelemetry settings. The same rule applies: Default.Endpoint
    /// where it is set, then any Metrics.Endpoint override over it.
    /// </summary>
    public void SetupMetricsExporter(OtlpExporterOptions options)
    {
        // Unlike traces, there is no Seq branch: any value other than None configures OTLP from
        // the OpenTelemetry settings.
        if (Exporter.Metrics is MetricsExporter.None)
        {
            return;
        }

        // Set defaults first; with no default endpoint, the exporter's own stays until the override.
        if (!String.IsNullOrEmpty(OpenTelemetry.Default.Endpoint))
        {
            options.Endpoint = new Uri(OpenTelemetry.Default.Endpoint);
        }
        options.Protocol = OpenTelemetry.Default.Protocol switch
        {
            OpenTelemetryMandatoryProtocol.HttpProtobuf => OtlpExportProtocol.HttpProtobuf,
            OpenTelemetryMandatoryProtocol.Grpc => OtlpExportProtocol.Grpc,
            _ => throw new Exception($"Invalid protocol specified: {OpenTelemetry.Default.Protocol}")
        };

        // Set signal specific overrides. Override endpoint/protocol only if the respective properties are set in config.
        if (OpenTelemetry.Metrics.Protocol is not OpenTelemetryOptionalProtocol.Default)
        {
            // Example: Default.Protocol HttpProtobuf and Metrics.Protocol Grpc end as Grpc,
            // because this assignment runs after the default one.
            options.Protocol = OpenTelemetry.Metrics.Protocol switch
            {
                OpenTelemetryOptionalProtocol.Default => OtlpExportProtocol.HttpProtobuf,
                OpenTelemetryOptionalProtocol.HttpProtobuf => OtlpExportProtocol.HttpProtobuf,
                OpenTelemetryOptionalProtocol.Grpc => OtlpExportProtocol.Grpc,
                _ => throw new Exception($"Invalid protocol specified: {OpenTelemetry.Metrics.Protocol}")
            };
        }

        if (!String.IsNullOrEmpty(OpenTelemetry.Metrics.Endpoint))
        {
            options.Endpoint = new Uri(OpenTelemetry.Metrics.Endpoint);
        }
    }

    /// <summary>
    /// Null or empty gives null so the caller can tell an unset value apart. The match is exact and
    /// case-sensitive, so "GRPC" or " grpc" throws ArgumentException.
    /// </summary>
    internal static OpenTelemetryOptionalProtocol? ParseOptionalProtocolFromOtelEnv(string protocol)
    {
        if (string.IsNullOrEmpty(protocol))
        {
            return null;
        }

        return protocol switch
        {
            "http/protobuf" => OpenTelemetryOptionalProtocol.HttpProtobuf,
            "grpc" => OpenTelemetryOptionalProtocol.Grpc,

            // Per OpenTelemetry spec, http/json isn't supported by the dotnet SDK, which doesn't have any serializers
            // for it. http/json is handled by grpc
            "http/json" => OpenTelemetryOptionalProtocol.Grpc,
            _ => throw new ArgumentException("Invalid default protocol")
        };
    }

    /// <summary>
    /// Same mapping as the optional variant, but it returns the default-protocol enum, which has no
    /// Default member; it is used only for OTEL_EXPORTER_OTLP_PROTOCOL.
    /// </summary>
    internal static OpenTelemetryMandatoryProtocol? ParseMandatoryProtocolFromOtelEnv(string protocol)
    {
        if (string.IsNullOrEmpty(protocol))
        {
            return null;
        }

        return protocol switch
        {
            "http/protobuf" => OpenTelemetryMandatoryProtocol.HttpProtobuf,
            "grpc" => OpenTelemetryMandatoryProtocol.Grpc,

            // Per OpenTelemetry spec, http/json isn't supported by the dotnet SDK, which doesn't have any serializers
            // for it. http/json is handled by grpc
            "http/json" => OpenTelemetryMandatoryProtocol.Grpc,
            _ => throw new ArgumentException("Invalid default protocol")
        };
    }

    private static ObservabilityOptions EnrichFromOpenTelemetryFromEnvironmentVariables(
        Microsoft.Extensions.Configuration.IConfiguration configuration, ObservabilityOptions observabilityOptions)
    {
        // Records are immutable, so each step below builds a new copy in this local, and the bound
        // options stay as they were until the final with.
        var openTelemetryOptions = observabilityOptions.OpenTelemetry;

        // OpenTelemetry.Exporter nuget prioritizes signal-specific environment variables over generic ones. Picking up the
        // endpoints/protocols from environment variables if not already configured allows using
        // OpenTelemetry.Extensions.Hosting to setup metrics collection and traces exporting while still being
        // able to push metrics to a dedicated backend and/or sending (a subset of) traces to Seq.
        if (string.IsNullOrEmpty(openTelemetryOptions.Default.Endpoint))
        {
            // Fills the default endpoint only when configuration left it null or empty; a
            // configured value is never replaced, and if the key is absent the endpoint stays
            // null.
            openTelemetryOptions = openTelemetryOptions with
            {
                Default = openTelemetryOptions.Default with
                {
                    Endpoint = configuration["OTEL_EXPORTER_OTLP_ENDPOINT"]
                },
            };
        }

        // An invalid value throws ArgumentException from the parser, and the exception escapes
        // GetObservabilityOptions.
        var mandatoryProtocol = ParseMandatoryProtocolFromOtelEnv(configuration["OTEL_EXPORTER_OTLP_PROTOCOL"]);
        // Only a non-Grpc value is applied, and it replaces Default.Protocol even when
        // configuration set one. For example, "http/protobuf" turns a configured Grpc into
        // HttpProtobuf, while "grpc" or "http/json" (both parsed as Grpc) leave the bound value.
        if (mandatoryProtocol.HasValue && mandatoryProtocol != OpenTelemetryMandatoryProtocol.Grpc)
        {
            openTelemetryOptions = openTelemetryOptions with
            {
                Default = openTelemetryOptions.Default with
                {
                    Protocol = mandatoryProtocol.Value
                }
            };
        }

        // The metrics endpoint follows the same fill-only-if-empty rule as the default endpoint.
        if (string.IsNullOrEmpty(openTelemetryOptions.Metrics.Endpoint))
        {
            openTelemetryOptions = openTelemetryOptions with
            {
                Metrics = openTelemetryOptions.Metrics with
                {
                    Endpoint = configuration["OTEL_EXPORTER_OTLP_METRICS_ENDPOINT"]
                }
            };
        }

        // Parsing happens before the check below, so an invalid metrics protocol value throws even
        // when configuration already set a metrics protocol.
        var metricsProtocol = ParseOptionalProtocolFromOtelEnv(configuration["OTEL_EXPORTER_OTLP_METRICS_PROTOCOL"]);
        // A configured signal protocol other than Default wins; the OTEL value is used only while
        // the signal still inherits.
        if (metricsProtocol.HasValue && openTelemetryOptions.Metrics.Protocol == OpenTelemetryOptionalProtocol.Default)
        {
            openTelemetryOptions = openTelemetryOptions with
            {
                Metrics = openTelemetryOptions.Metrics with
                {
                    Protocol = metricsProtocol.Value
                }
            };
        }

        // Traces
        if (string.IsNullOrEmpty(openTelemetryOptions.Traces.Endpoint))
        {
            // With neither value set, Traces.Endpoint stays null, and SetupTracesExporter keeps
            // the endpoint from the default step.
            openTelemetryOptions = openTelemetryOptions with
            {
                Traces = openTelemetryOptions.Traces with
                {
                    Endpoint = configuration["OTEL_EXPORTER_OTLP_TRACES_ENDPOINT"]
                }
            };
        }

        // Like the metrics case, an invalid value throws here, whatever the configured traces
        // protocol is.
        var tracesProtocol = ParseOptionalProtocolFromOtelEnv(configuration["OTEL_EXPORTER_OTLP_TRACES_PROTOCOL"]);
        if (tracesProtocol.HasValue && openTelemetryOptions.Traces.Protocol == OpenTelemetryOptionalProtocol.Default)
        {
            openTelemetryOptions = openTelemetryOptions with
            {
                Traces = openTelemetryOptions.Traces with
                {
                    Protocol = tracesProtocol.Value
                }
            };
        }

        // Only OpenTelemetry changes; Exporter and Seq are carried over from the bound instance.
        return observabilityOptions with { OpenTelemetry = openTelemetryOptions };
    }

    /// <summary>
    /// Both signals default to None, so with no Exporter section neither Setup method changes the
    /// exporter options.
    /// </summary>
    public record ExporterOptions
    {
        public const string Key = "Observability:Exporter";
        public MetricsExporter Metrics { get; init; } = MetricsExporter.None;

        public TracesExporter Traces { get; init; } = TracesExporter.None;
    }

    public record OpenTelemetryOptions
    {
        public const string Key = "Observability:OpenTelemetry";
        public OpenTelemetryDefaultOptions Default { get; init; } = new();

        public OpenTelemetrySignalOptions Metrics { get; init; } = new();

        public OpenTelemetrySignalOptions Traces { get; init; } = new();
    }

    public record SeqOptions
    {
        public const string Key = "Observability:Seq";
        public const string DefaultTracesEndpoint = "http://localhost:5341/ingest/otlp/v1/traces";
        
        /// <summary>
        /// These defaults apply whenever Exporter.Traces is Seq and the Seq section omits them.
        /// </summary>
        public string TracesEndpoint { get; init; } = DefaultTracesEndpoint;

        public SeqMandatoryProtocol TracesProtocol { get; init; } = SeqMandatoryProtocol.HttpProtobuf;
    }

    /// <summary>
    /// Endpoint defaults to null; Protocol has no initializer, so it is Grpc unless it is bound or
    /// set from OTEL_EXPORTER_OTLP_PROTOCOL.
    /// </summary>
    public record OpenTelemetryDefaultOptions
    {
        public string Endpoint { get; init; }

        public OpenTelemetryMandatoryProtocol Protocol { get; init; }
    }

    /// <summary>
    /// Signal overrides: a null or empty Endpoint and a Default Protocol both mean the values from
    /// OpenTelemetry.Default are used.
    /// </summary>
    public record OpenTelemetrySignalOptions
    {
        public string Endpoint { get; init; }

        public OpenTelemetryOptionalProtocol Protocol { get; init; } = OpenTelemetryOptionalProtocol.Default;
    }
}
