// Stand-in for a platform type: thrown when something is registered twice.
namespace FendaVia.Em2s.Runtime;

public class MultipleRegistrationNotAllowedException : Exception
{
    public MultipleRegistrationNotAllowedException(string message) : base(message)
    {
    }
}
