/*
 * Modulo that moves negative remainders into [0, divisor) for a positive divisor, e.g.
 * RealMod(-30, 360) = 330.
 */
namespace Ascend
{
    internal static class Utilities
    {
        public static double RealMod(double value, double divisor)
        {
            var real = value % divisor;
            if (real < 0)
            {
                real += divisor;
            }
            return real;
        }
    }
}
