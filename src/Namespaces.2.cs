namespace ZENMETRA.Monitoring
{
    /// <summary>
    /// Holds the XML namespace shared by every data contract in this library.
    /// </summary>
    public class Namespaces
    {
        /// <summary>
        /// Changing this string changes the contract namespace, so data written under the old value
        /// no longer deserializes.
        /// </summary>
        public const string Monitoring = "http://www.vendor.example/ZENMETRA/Monitoring/";
    }
}
