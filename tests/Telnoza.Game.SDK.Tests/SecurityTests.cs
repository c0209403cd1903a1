/*
 * Checks the SDK's security helpers against a settings resource written once at module load. Both
 * ciphers must round-trip, and CoreHelper must not recover EncryptHelper's output. In the editor,
 * the key getters must return the resource's values. The device test switches the process-wide
 * Platform.Editor flag so keys come from the stubbed Java bridge, and restores it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using App.Strings;
using Newtonsoft.Json;
using Telnoza.Game.SDK;
using Xunit;

namespace Telnoza.Game.SDK.Tests
{
    // One class: LocalData and Platform are process-wide.
    public class SecurityTests
    {
        /// <summary>
        /// These go into the resource under i, e, e2 and map, and the editor test expects each
        /// getter to return them unchanged.
        /// </summary>
        const string SignKey = "test-sign-key";
        const string SecretKey = "test-secret-key";
        const string SecretKey2 = "test-secret-key-2";
        const string Message = "test-message";

        // Writes the game's settings resource before LocalData first loads it.
        [ModuleInitializer]
        internal static void WriteSettings()
        {
            // The stub's Resources.Load matches file names without their extension, so this file
            // is what a load of StringPool.ResourcePath() finds.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", StringPool.ResourcePath() + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonConvert.SerializeObject(new
            {
                i = SignKey,
                e = SecretKey,
                e2 = SecretKey2,
                map = new Dictionary<string, string> { [SecurityConst.RandomIndex] = Message }
            }));
        }

        [Fact]
        public void EncryptHelperRoundTrips()
        {
            foreach (string text in new[] { "", "some text", "héllo 世界 🎮", new string('x', 32) })
                Assert.Equal(text, EncryptHelper.Decrypt(EncryptHelper.Encrypt(text)));
            // Two encryptions of the same text are required to differ.
            Assert.NotEqual(EncryptHelper.Encrypt("same"), EncryptHelper.Encrypt("same"));
        }

        [Fact]
        public void CoreHelperRoundTripsUnderItsOwnKey()
        {
            foreach (string text in new[] { "", "some text" })
                Assert.Equal(text, CoreHelper.Decrypt(CoreHelper.Encrypt(text)));

            string cipher = EncryptHelper.Encrypt("some text");
            string back = null;
            // A wrong key may throw or yield other text; Record.Exception swallows any throw so
            // only the result is checked.
            Record.Exception(() => back = CoreHelper.Decrypt(cipher));
            Assert.NotEqual("some text", back);

            Assert.Throws<FormatException>(() => CoreHelper.Decrypt("not base64!"));
        }

        [Fact]
        public void EditorReadsTheSettingsResource()
        {
            Assert.Equal(SecretKey, SecurityConst.GetSecretKey());
            Assert.Equal(SecretKey2, SecurityConst.GetSecretKey2());
            Assert.Equal(SignKey, SecurityConst.GetSignKey());
            Assert.Equal(Message, SecurityConst.GetRandomMsg());
        }

        [Fact]
        public void DeviceAsksTheJavaHelper()
        {
            bool editor = Platform.Editor;
            // The flag is shared by the whole process, so the old value is put back in finally
            // even when an assertion fails.
            Platform.Editor = false;
            try
            {
                string key = SecurityConst.GetSecretKey();
                // The stub answers with a SHA-1 of the call, so a repeated call gives the same
                // key, while the three getters are expected to differ.
                Assert.Equal(key, SecurityConst.GetSecretKey());
                Assert.NotEqual(key, SecurityConst.GetSecretKey2());
                Assert.NotEqual(key, SecurityConst.GetSignKey());
                // Encryption must still round-trip with bridge keys.
                Assert.Equal("some text", EncryptHelper.Decrypt(EncryptHelper.Encrypt("some text")));
            }
            finally
            {
                Platform.Editor = editor;
            }
        }
    }
}
