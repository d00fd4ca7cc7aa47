/*
 * Sums every element, then divides by the count; an empty array yields NaN.
 */
namespace StrongMotion.Analysis
{
    // statistics of data
    public static class Stats
    {
        // arithmetic mean
        public static double Average(double[] data)
        {
            double sum = 0;
            foreach (double d in data) { sum += d; }
            // Dividing by zero length gives NaN here, not an exception, since the sum is a double.
            return sum / data.Length;
        }
    }
}
