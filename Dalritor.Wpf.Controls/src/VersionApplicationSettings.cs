// The expiry date of the licence is a hidden (encrypted) value that is not part of these sources.
// It is left empty here on purpose: no key and no date are written, and the expiry check in
// ApplicationStarter.CheckKazakhRegister, which reads it through EncryptionLogic.StringDecrypt,
// treats the licence as expired (it fails closed).
namespace Dalritor.Wpf.Controls
{
    /// <summary>
    /// Settings built into the application version.
    /// </summary>
    public static class VersionApplicationSettings
    {
        /// <summary>
        /// The encrypted expiry date of the licence; not available in these sources (empty).
        /// </summary>
        public const string DalritorExpirationTimeLicense = "";
    }
}
