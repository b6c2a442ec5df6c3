/*
 * Shared XML namespace for this application's data contracts.
 */
namespace Lordetro.Em2s.Application;

public static class Em2sConstants
{
    /// <summary>
    /// DataContract Namespace
    /// </summary>
    public const string DataContractNamespace = "http://schemas.lordetro.com/em2s/application/1.0.0";
}
