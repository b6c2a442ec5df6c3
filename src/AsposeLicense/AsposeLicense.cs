/*
 * Reads a license embedded as a manifest resource of the executing assembly and applies it to
 * Aspose.Cells, throwing when the resource is missing.
 */
using System;
using System.Reflection;

namespace Lordetro.Em2s.Application.AsposeLicense;

/// <summary>
/// Sets the Aspose license.
/// </summary>
public static class AsposeLicense
{
    private const string LicenseResourceName = "Lordetro.Em2s.Application.AsposeLicense.Aspose.Cells.lic";

    public static void SetAsposeLicense()
    {
        using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(LicenseResourceName);
        // GetManifestResourceStream returns null rather than throwing when no resource has exactly
        // this name.
        if (stream == null)
        {
            throw new InvalidOperationException("The Aspose license file was not found");
        }
        new Aspose.Cells.License().SetLicense(stream);
    }
}
