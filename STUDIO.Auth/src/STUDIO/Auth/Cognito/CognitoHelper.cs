/*
 * Signs a user in to an AWS Cognito user pool and decides from the user's group membership whether
 * the account may continue. A password login runs SRP authentication, then fetches the user's
 * groups with the returned ID token and rejects free accounts. On a first login it also registers
 * the machine as a device, named from OS details and network hardware addresses. A second overload
 * signs in with a remembered device key and group, and a refresh path rebuilds a session from
 * stored tokens. The last CognitoUser created is kept in User and the latest group list in Groups,
 * for callers to read after the await.
 */
using Amazon;
using Amazon.CognitoIdentityProvider;
using Amazon.CognitoIdentityProvider.Model;
using Amazon.Extensions.CognitoAuthentication;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace STUDIO.Auth.Cognito
{
    public class CognitoHelper
    {
        /// <summary>
        /// As a static readonly false, this always selects the second identifier in each pair
        /// below.
        /// </summary>
        private static readonly bool dev = false;

        private readonly string POOL_ID = dev ? "YOUR_DEV_USER_POOL_ID" : "YOUR_USER_POOL_ID";

        private readonly string CLIENTAPP_ID = dev ? "YOUR_DEV_APP_CLIENT_ID" : "YOUR_APP_CLIENT_ID";

        /// <summary>
        /// Anonymous credentials are enough because these user pool calls are authenticated by the
        /// user's password or tokens, not by AWS request signing.
        /// </summary>
        private readonly AmazonCognitoIdentityProviderClient Provider = new(new Amazon.Runtime.AnonymousAWSCredentials(), RegionEndpoint.USEast1);

        /// <summary>
        /// Replaced by each ValidateUser or GetCredsFromRefreshAsync call, so it reflects only the
        /// most recent attempt.
        /// </summary>
        internal CognitoUser User { get; private set; }

        internal CognitoUserPool UserPool { get; private set; }

        internal List<string> Groups { get; private set; } = new List<string>();

        public CognitoHelper()
        {
            UserPool = new CognitoUserPool(POOL_ID, CLIENTAPP_ID, Provider);
        }


        /// <summary>
        /// First-time login: SRP authentication, then the free-account check, then confirmation of
        /// the new device Cognito issued. Returns null for a free account, a refused confirmation
        /// or any thrown exception; the caller reads NewDeviceMetadata from the returned response.
        /// </summary>
        public async Task<AuthFlowResponse> ValidateUser(string username, string password)
        {
            User = new CognitoUser(username, CLIENTAPP_ID, UserPool, Provider);

            var request = new InitiateSrpAuthRequest()
            {
                Password = password,
            };


            try
            {
                var authResponse = await User.StartWithSrpAuthAsync(request);

                // The group check needs this response's ID token, so it must follow
                // authentication; a response holding a challenge instead of tokens makes
                // AuthenticationResult null, and the resulting exception is caught below.
                if (await IsFreeUser(authResponse))
                {
                    return null;
                }
                else
                {
                    var newDevice = authResponse.AuthenticationResult.NewDeviceMetadata;

                    // Cognito stores the verifier and salt derived from the group key, password
                    // and device key to recognise this device later.
                    var device = User.GenerateDeviceVerifier(newDevice.DeviceGroupKey, password, newDevice.DeviceKey);
                    string deviceName = GenerateDeviceName();

                    // Only an OK status counts as a confirmed device.
                    var deviceConfirmation = await User.ConfirmDeviceAsync(authResponse.AuthenticationResult.AccessToken, newDevice.DeviceKey, deviceName, device.PasswordVerifier, device.Salt);

                    if (deviceConfirmation.HttpStatusCode != System.Net.HttpStatusCode.OK)
                    {
                        Eto.Forms.MessageBox.Show("Unable to confirm device", Eto.Forms.MessageBoxType.Information);
                        return null;
                    }

                    return authResponse;
                }

            }
            catch (Exception ex)
            {

                return null;
            }


        }


        /// <summary>
        /// Login for a machine whose device key and group were saved by an earlier first-time
        /// login. Exceptions are not caught here, so they reach the caller; a free account yields
        /// null.
        /// </summary>
        public async Task<AuthFlowResponse> ValidateUser(string username, string password, string deviceKey, string deviceGroup)
        {
            User = new CognitoUser(username, CLIENTAPP_ID, UserPool, Provider);
            var device = User.GenerateDeviceVerifier(deviceGroup, password, deviceKey);

            var request = new InitiateSrpAuthRequest()
            {
                Password = password,
                DeviceGroupKey = deviceGroup,
                DevicePass = password,
                DeviceVerifier = device.Salt,
            };

            var authResponse = await User.StartWithSrpAuthAsync(request);

            if (await IsFreeUser(authResponse))
            {                
                authResponse = null;
            }

            return authResponse;
        }


        /// <summary>
        /// Returns true when groups cannot be fetched, when the list is empty, or when any group
        /// equals the literal name below; it returns false only after a successful fetch of at
        /// least one group with no match.
        /// </summary>
        internal async Task<bool> IsFreeUser(AuthFlowResponse authResponse)
        {
            bool result = false;

            if (!await ListUserGroupsAsync(authResponse.AuthenticationResult.IdToken) || Groups.Count == 0)
            {
                result = true;
            }
            else
            {
                foreach (string group in Groups)
                {
                    if (group == "Free-User-Prod")
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Exchanges a stored refresh token for a new session on a user bound to the remembered
        /// device key. Returns null without a device key or when the exchange throws.
        /// </summary>
        public async Task<AuthFlowResponse> GetCredsFromRefreshAsync(string idToken, string accessToken, string refreshToken, string email, string deviceKey)
        {
            if (deviceKey == null) 
            { 
                return null; 
            }

            var UserPool = new CognitoUserPool(POOL_ID, CLIENTAPP_ID, Provider);
            User = new CognitoUser(email, CLIENTAPP_ID, UserPool, Provider);
            
            // Attaching the device lets the refresh request carry the device key.
            User.Device = new CognitoDevice(new Amazon.CognitoIdentityProvider.Model.DeviceType() { DeviceKey = deviceKey }, User);

            // The session is stamped as issued now and expiring one hour later, for example 12:00
            // to 13:00 UTC; the refresh below relies on the refresh token it holds.
            User.SessionTokens = new CognitoUserSession(
                        idToken, accessToken, refreshToken,
                        DateTime.UtcNow, DateTime.UtcNow.AddHours(1));

            InitiateRefreshTokenAuthRequest refreshRequest = new InitiateRefreshTokenAuthRequest
            {
                AuthFlowType = AuthFlowType.REFRESH_TOKEN_AUTH
            };
            try
            {
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                CancellationToken cancellationToken = cancellationTokenSource.Token;

                return await User.StartWithRefreshTokenAuthAsync(refreshRequest, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
               return null;
            }
        }


        /// <summary>
        /// Sends the token as a Bearer header to the groups service and parses a JSON string array
        /// into Groups. Returns true only on HTTP 200 with a parsable body. A null or empty token,
        /// or another status, clears Groups; an exception keeps the previous list.
        /// </summary>
        public async Task<bool> ListUserGroupsAsync(string token)
        {
            using (var httpClient = new System.Net.Http.HttpClient())
            {
                try
                {
                    if (token == "" || token == null)
                    {
                        Groups.Clear();
                        return false;
                    }

                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                    var response = await httpClient.GetAsync("https://user-groups-api.example/Prod/GetUserGroups");

                    if (response.StatusCode == HttpStatusCode.OK)
                    {

                        Groups = JsonSerializer.Deserialize<List<string>>(await response.Content.ReadAsStringAsync());
                        return true;
                    }
                    else
                    {
                        Groups.Clear();
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
        }


        /// <summary>
        /// Builds a short browser-style platform tag, for example "Linux; x64;" on 64-bit Linux or
        /// "Windows NT &lt;version&gt;; Win64; x64;" on 64-bit Windows.
        /// </summary>
        static string GetUserAgent()
        {
            string os, architecture;

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                os = "Windows NT " + Environment.OSVersion.Version.ToString();
                architecture = Environment.Is64BitOperatingSystem ? "Win64; x64" : "Win32; x86";
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                os = "Mac OS X";
                architecture = Environment.Is64BitOperatingSystem ? "x64" : "x86";
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                os = "Linux";
                architecture = Environment.Is64BitOperatingSystem ? "x64" : "x86";
            }
            else
            {
                // Default if the OS is not identified
                os = "Unknown";
                architecture = "Unknown";
            }

            // Crafting a user-agent string similar to a browser's user-agent format
            string userAgent = $"{os}; {architecture};";
            return userAgent;
        }


        /// <summary>
        /// The result is the platform tag and the hardware addresses joined by one space.
        /// </summary>
        public static string GenerateDeviceName()
        {
            string userAgent = GetUserAgent();

            string systemInfo = GetSystemInfo();
            string fullDeviceName = $"{userAgent} {systemInfo}";

            return fullDeviceName;
        }

        /// <summary>
        /// Joins, with no separator, the physical address of every interface that is up and not
        /// loopback, in the order the OS reports them; PhysicalAddress.ToString gives hex without
        /// dashes. Returns an empty string when no interface qualifies.
        /// </summary>
        static string GetSystemInfo()
        {
            var allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces()
                                            .Where(nic => nic.OperationalStatus == OperationalStatus.Up &&
                                                          nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                                            .Select(nic => nic.GetPhysicalAddress().ToString());


            return string.Join("", allNetworkInterfaces);
        }

    }
}
