/*
 * A sealed exception that adds no data, handing any message and inner exception unchanged to the
 * base Exception.
 */
using System;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;

[Serializable]
public sealed class HierarchyNotFoundException : Exception
{
    public HierarchyNotFoundException(string message) : base(message)
    {
	}

	/// <summary>
	/// Leaves Message at the default text supplied by Exception.
	/// </summary>
	public HierarchyNotFoundException()
	{
	}

	public HierarchyNotFoundException(string message, Exception innerException) : base(message, innerException)
	{
	}
}
