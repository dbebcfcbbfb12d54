/*
 * Formats a double with three decimals when unit is 0 and four otherwise. For example, 1.5 gives
 * "1.500" or "1.5000".
 */
namespace PrideTro.Extensions
{
    internal static class DoubleExtensions
    {
        public static string ToUnitString(this double value, int unit)
        {
            return unit == 0 ? value.ToString("#0.000") : value.ToString("#0.0000");
        }
    }
}
