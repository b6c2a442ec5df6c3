/*
 * Pairs a generator key with the type that implements that generator.
 */
using System;

namespace Lordetro.Em2s.Application.Dashboard.Generator
{
    internal sealed class DashboardGeneratorRegistration
    {
        public string? GeneratorKey { get; init; }

        public Type? ImplementationType { get; init; }
    }
}
