namespace Lordetro.Em2s.Application.TimeSeries;

/// <summary>
/// Rectangle is zero, so a default-initialized value selects the rectangle approximation.
/// </summary>
internal enum ScalarMathMethodsIntegralOrder
{
    Rectangle, // Compute trivial approximation with "quadrilateral". 
    Trapezis   // Compute trivial approximation with "trapezoidal"
}
