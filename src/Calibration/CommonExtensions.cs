using Newtonsoft.Json;


namespace PrideTro.Calibration
{
    public static class CommonExtensions
    {
        public static T DeepCloneViaJson<T>(this T source)
        {
            if (source == null)
                return default(T);
            // References are preserved so shared or cyclic objects survive. $type is written when
            // the runtime type differs from the declared one.
            var settings = new JsonSerializerSettings { PreserveReferencesHandling = PreserveReferencesHandling.Objects, TypeNameHandling = TypeNameHandling.Auto };
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source, Formatting.Indented, settings), settings);
        }
    }
}
