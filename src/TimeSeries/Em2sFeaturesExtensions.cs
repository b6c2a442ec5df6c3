/*
 * Extension methods that set up the time series feature at startup. TimeSeries hands a fresh
 * options object, wrapping the feature context, to the caller's callback. The
 * RegisterBinaryRepository overloads add a value serializer to that context's services. They also
 * add a singleton record that pairs the value type with the serializer type.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Em2s.TimeSeries.DataSamples;

namespace Lordetro.Em2s.Application.TimeSeries;

[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    public static Em2sFeatures TimeSeries(this Em2sFeatures features, Action<TimeSeriesFeatureOptions>? configure)
    {
        var options = new TimeSeriesFeatureOptions(features.Context);

        // A null callback is allowed; the options are then created and dropped.
        configure?.Invoke(options);

        return features;
    }
    
    public static TimeSeriesFeatureOptions RegisterBinaryRepository<TValue, TSerializer>(this TimeSeriesFeatureOptions options)
        where TSerializer : class, IDataSampleValueBinarySerializer<TValue>
    {
        options.Context.Services.AddVersioned<IDataSampleValueBinarySerializer<TValue>, TSerializer>();
        options.Context.Services.AddSingleton<BinaryTimeSeriesTypeSerializerRegistration>(new BinaryTimeSeriesTypeSerializerRegistration(typeof(TValue), typeof(TSerializer)));
        return options;
    }
    
    /// <summary>
    /// Adds the instance with the same type-to-serializer record as the generic overload.
    /// </summary>
    public static TimeSeriesFeatureOptions RegisterBinaryRepository<TValue>(this TimeSeriesFeatureOptions options, IDataSampleValueBinarySerializer<TValue> serializer)
    {
        options.Context.Services.AddSingleton(serializer);
        // The record uses the instance's runtime type, which can be more specific than
        // IDataSampleValueBinarySerializer<TValue>.
        options.Context.Services.AddSingleton<BinaryTimeSeriesTypeSerializerRegistration>(new BinaryTimeSeriesTypeSerializerRegistration(typeof(TValue), serializer.GetType()));
        return options;
    }
}
