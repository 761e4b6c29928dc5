/*
 * Tests Validate: ValidateVersion must return false, and its non-public DES helpers, reached by
 * reflection, must round-trip text.
 */
using System.Reflection;
using Xunit;

namespace Ixmeria.Validate.Tests
{
    public class ValidateTests
    {
        [Fact]
        public void ValidateVersionRefusesTheTokenItHolds()
        {
            Assert.False(Validate.ValidateVersion());
        }

        [Fact]
        public void DESDecryptReadsBackWhatDESEncryptWrote()
        {
            string encrypted = Call("DESEncrypt", "OtherCMS", "testkey1", "testiv12");

            // The ciphertext must hold %2B, a URL-encoded plus sign.
            Assert.Contains("%2B", encrypted);
            Assert.Equal("OtherCMS", Call("DESDecrypt", encrypted, "testkey1", "testiv12"));
            // Input that isn't valid ciphertext must decrypt to an empty string.
            Assert.Equal("", Call("DESDecrypt", "ABCDEFGHIJKLMNO", "testkey1", "testiv12"));
            // A wrong key must yield null instead.
            Assert.Null(Call("DESDecrypt", encrypted, "otherkey", "testiv12"));
        }

        private static string Call(string name, string value, string key, string IV)
        {
            MethodInfo method = typeof(Validate).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
            return (string)method.Invoke(null, new object[] { value, key, IV });
        }
    }
}
