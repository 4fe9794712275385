namespace ZENMETRA.Monitoring
{
    public class Namespaces
    {
        /// <summary>
        /// Data contract namespace of the monitoring types. Changing it changes their serialized
        /// form.
        /// </summary>
        public const string Monitoring = "http://www.vendor.example/ZENMETRA/Monitoring/";
    }
}
