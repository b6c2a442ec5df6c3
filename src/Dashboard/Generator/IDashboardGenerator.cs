/*
 * Single entry point that turns a DashboardGenerationContext into an AquavizDashboard
 * asynchronously.
 */
using System.Threading.Tasks;
using Lordetro.Em2s.Application.Dashboard.Generator.Template;
using Lordetro.Em2s.Application.Dashboard.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator;

public interface IDashboardGenerator
{
    Task<AquavizDashboard> GenerateAsync(DashboardGenerationContext context);
}
