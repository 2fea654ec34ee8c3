/*
 * Tests the shared sign-in manager: a password login is refused, a locally stored token is
 * refused, and LogOut deletes the token file but keeps the device file. Each test points the
 * singleton's private data path at a fresh temp folder through reflection and logs out first, so
 * no state carries over. Dispose removes the folder.
 */
using System.Reflection;
using System.Text;
using STUDIO.Auth.Cognito;
using Xunit;

namespace STUDIO.Auth.Tests
{
    public class SignInTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "studio-auth-" + Guid.NewGuid().ToString("N"));
        private readonly STUDIOAuthenticationManager manager = STUDIOAuthenticationManager.Instance;

        public SignInTests()
        {
            typeof(STUDIOAuthenticationManager).GetProperty("LocalApplicationDataPath", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(manager, folder);
            // LogOut clears any sign-in left on the shared instance by an earlier test.
            manager.LogOut();
        }

        public void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        /// <summary>
        /// The manager's files live in a STUDIO subfolder of the data path.
        /// </summary>
        private string StudioFile(string name) => Path.Combine(folder, "STUDIO", name);

        [Fact]
        public async Task LoginWithPasswordIsRefused()
        {
            var response = await manager.Login("user@example.com", "secret");

            Assert.Null(response);
            Assert.False(manager.IsAuthenticated());
            // After a refused login, the username is the empty string rather than null.
            Assert.Equal(string.Empty, manager.CurrentUsername);
        }

        [Fact]
        public async Task StoredTokenIsRefusedAndLogOutRemovesIt()
        {
            Directory.CreateDirectory(Path.Combine(folder, "STUDIO"));
            // The Id token is three dot-separated parts. Its middle part is this JSON object in
            // Base64 with the trailing '=' padding removed.
            var payload = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"email\":\"user@example.com\"}")).TrimEnd('=');
            File.WriteAllText(StudioFile("STUDIO_tokens.json"), "{\"Access\":\"a\",\"Id\":\"h." + payload + ".s\",\"Refresh\":\"r\"}");
            File.WriteAllText(StudioFile("device.json"), "{\"DeviceKey\":\"k\",\"DeviceGroup\":\"g\"}");

            // Even a well-formed stored token does not authenticate.
            Assert.False(await manager.TryAuthFromLocalToken());
            Assert.False(manager.IsAuthenticated());

            manager.LogOut();
            // LogOut removes the token file but keeps device.json.
            Assert.False(File.Exists(StudioFile("STUDIO_tokens.json")));
            Assert.True(File.Exists(StudioFile("device.json")));
        }
    }
}
