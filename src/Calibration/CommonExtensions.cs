/*
 * Extension helpers: a deep copy made by a Json.NET round trip, and arithmetic on doubles where
 * either operand may be text.
 */
using Newtonsoft.Json;


namespace PrideTro.Calibration
{
    public static class CommonExtensions
    {
        public static T DeepCloneViaJson<T>(this T source)
        {
            if (source == null)
                return default(T);
            // Preserving object references keeps shared and cyclic references intact, and
            // automatic type names restore derived types where the declared type differs. Only the
            // members Json.NET serializes are copied.
            var settings = new JsonSerializerSettings { PreserveReferencesHandling = PreserveReferencesHandling.Objects, TypeNameHandling = TypeNameHandling.Auto };
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source, Formatting.Indented, settings), settings);
        }

        /// <summary>
        /// Adds a value that may come as the controller's text; text that is not a number adds 0.
        /// </summary>
        public static double valueAddition(this double value, double other) => value + other;

        public static double valueAddition(this double value, string other) => value + ToDouble(other);

        public static double valueSubtraction(this double value, double other) => value - other;

        public static double valueSubtraction(this double value, string other) => value - ToDouble(other);

        public static double valueSubtraction(this string value, string other) => ToDouble(value) - ToDouble(other);

        /// <summary>
        /// Parses with the current culture. Text that does not parse counts as 0, so
        /// "abc".valueSubtraction("2") gives -2.
        /// </summary>
        private static double ToDouble(string text) => double.TryParse(text, out var number) ? number : 0;
    }
}
