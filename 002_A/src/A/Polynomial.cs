/*
 * Holds three coefficients that SpectralEnvelope fits through three neighbouring spectral points,
 * and evaluates a·x² + b·x + c in double precision.
 */
namespace A
{
    class Polynomial
    {
        double coefficientA;
        double coefficientB;
        double coefficientC;

        public Polynomial(double a, double b, double c)
        {
            coefficientA = a;
            coefficientB = b;
            coefficientC = c;
        }

        public double Evaluate(float x)
        {
            return coefficientA * x * x + coefficientB * x + coefficientC;
        }
    }
}
