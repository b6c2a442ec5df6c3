/*
 * Holds the compute method type named by one scheduled computation registration, which is stored
 * as a singleton service.
 */
#nullable disable
using System;

namespace Lordetro.Em2s.Application.TimeSeries
{
    public class ScheduledComputationRegistration
    {
        public ScheduledComputationRegistration(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }
}
