/*
 * Supplies the file provider that templates are read from; it is set at initialization.
 */
using Microsoft.Extensions.FileProviders;

namespace Lordetro.Em2s.Application;

public interface ITemplateFileProvider
{
    IFileProvider FileProvider { get; init; }
}
