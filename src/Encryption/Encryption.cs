/*
 * Encrypts and decrypts strings with Windows DPAPI under the current user, using a processor ID
 * read from WMI as extra entropy. Data can only be decrypted by the same user with the same
 * entropy, which ties it to this machine's processor.
 */
using System.Linq;
using System.Management;
using System.Text;
using System.Security.Cryptography;

namespace GisCore.Encryption
{
    public class Encryption
    {
        private static readonly byte[] ProcessorId;

        static Encryption()
        {
            // Fallback entropy, kept when WMI returns no processor instances; with several
            // instances, the loop leaves the last one's ID.
            ProcessorId = Encoding.Unicode.GetBytes("defaultProcessorId");
            var searcher = new ManagementClass("win32_processor");
            var collection = searcher.GetInstances();
            foreach (var obj in collection.Cast<ManagementObject>())
            {
                ProcessorId = Encoding.Unicode.GetBytes(obj.Properties["processorID"].Value.ToString());
            }
        }

        public static string DecryptString(byte[] value)
        {
            return Encoding.Unicode.GetString(
                ProtectedData.Unprotect(value, ProcessorId, DataProtectionScope.CurrentUser));
        }

        public static byte[] EncryptString(string value)
        {
            return ProtectedData.Protect(
                Encoding.Unicode.GetBytes(value), ProcessorId, DataProtectionScope.CurrentUser);
        }
    }
}
