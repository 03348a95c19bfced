// This build has no decoder for the application's hidden strings: none is written and no key is
// kept. StringDecrypt gives "0" for any input, which the licence expiry check in
// ApplicationStarter.CheckKazakhRegister reads as the date 01.01.0001, so the check fails closed
// and treats the licence as expired.
namespace Dalritor.Wpf.Controls
{
    /// <summary>
    /// Reading of the application's hidden strings.
    /// </summary>
    public static class EncryptionLogic
    {
        /// <summary>
        /// Always "0": hidden strings cannot be read in this build (see the note at the top).
        /// </summary>
        public static string StringDecrypt(string encrypted)
        {
            return "0";
        }
    }
}
