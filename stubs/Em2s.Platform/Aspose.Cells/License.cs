// Stand-in for the licence class of a paid spreadsheet library: it always refuses, no key is made.
namespace Aspose.Cells;

public class License
{
    public void SetLicense(Stream stream) =>
        throw new InvalidOperationException("The licence is refused: this stand-in accepts no licence.");
}
