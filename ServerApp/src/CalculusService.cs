/*
 * Serves remote calls to Sum by adding two doubles.
 */
using System.ServiceModel;

namespace ServerApp
{
    internal class CalculusService : ICalculus
    {
        public double Sum(double x, double y)
        {
            // Overflow gives infinity and NaN propagates, rather than throwing.
            return x + y;
        }
    }
}
