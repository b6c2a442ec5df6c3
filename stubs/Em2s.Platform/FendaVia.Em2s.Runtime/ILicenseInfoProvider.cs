// Stand-in for a platform service: tells whether the product licence is valid. The host registers
// RefusingLicenseInfoProvider, which always refuses; no key is made for it.
namespace FendaVia.Em2s.Runtime;

public interface ILicenseInfoProvider
{
    bool IsLicenseValidOrLicenseCheckDisabled();
}

public sealed class RefusingLicenseInfoProvider : ILicenseInfoProvider
{
    public bool IsLicenseValidOrLicenseCheckDisabled() => false;
}
