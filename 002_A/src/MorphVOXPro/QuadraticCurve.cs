/*
 * Stores three fixed coefficients of a quadratic polynomial and evaluates it at a given point in
 * double precision.
 */
namespace MorphVOXPro
{
    internal class QuadraticCurve
    {
        double squareCoefficient, linearCoefficient, constantTerm;
        public QuadraticCurve(double squareCoefficient, double linearCoefficient, double constantTerm)
        {
            this.squareCoefficient = squareCoefficient;
            this.linearCoefficient = linearCoefficient;
            this.constantTerm = constantTerm;
        }

        public double Evaluate(float x)
        {
            // Each float x is promoted to double before multiplying; with coefficients 2, 3, 1 and
            // x = 2 this returns 8 + 6 + 1 = 15.
            return squareCoefficient * x * x + this.linearCoefficient * x + this.constantTerm;
        }
    }
}
