/*
 * Declares an exception type that adds nothing to Exception; its three constructors pass an
 * optional message and inner exception to the base.
 */
using System;
namespace Lordetro.Em2s.Application.Dashboard;

public class DashboardBuilderException : Exception
{
    public DashboardBuilderException(string message) : base(message) { }

    public DashboardBuilderException()
    {
    }

    public DashboardBuilderException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
