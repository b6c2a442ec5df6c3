/*
 * Builds the host from the arguments and the sample module, then runs it.
 */
using Example;
using FendaVia.Em2s.Runtime.Hosting;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;

var app = Em2sHost.Build(args, ModuleDefinition.Create<SampleModule>());
app.Run();
