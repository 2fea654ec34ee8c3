/*
 * Holds the single process-wide Cognito session and persists it so a later run can restore it
 * without a password. Login picks the first-time or remembered-device flow depending on whether
 * device.json exists. Assigning User writes the current tokens to a hidden token file under local
 * application data. IsAuthenticated and IsAuthenticatedAsync accept an unexpired in-memory session
 * first, then fall back to TryAuthFromLocalToken. That method needs both files, takes the e-mail
 * claim of the stored ID token and refreshes through CognitoHelper. LogOut clears User and deletes
 * the token file but keeps the device file, so the next login uses the remembered device.
 */
using System;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Amazon.Extensions.CognitoAuthentication;
using Amazon.CognitoIdentityProvider.Model;

namespace STUDIO.Auth.Cognito
{
    public sealed class STUDIOAuthenticationManager : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Created when the type is first used; the private constructor keeps this the only
        /// instance.
        /// </summary>
        private static readonly STUDIOAuthenticationManager instance = new STUDIOAuthenticationManager();

        private CognitoUser _user;

        public static STUDIOAuthenticationManager Instance { get { return instance; } }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each non-null assignment persists the tokens before PropertyChanged fires; assigning
        /// null, as LogOut does, only notifies.
        /// </summary>
        internal CognitoUser User
        {
            get { return _user; }
            set
            {
                _user = value;
                if (_user != null)
                {
                    StoreLocalToken();
                }
                OnPropertyChanged(nameof(User));
            }
        }

        /// <summary>
        /// Root folder for both the token file and the device file; internal and settable so
        /// another folder can be used.
        /// </summary>
        internal string LocalApplicationDataPath { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>
        /// Reading this may trigger a network refresh through IsAuthenticated; it is empty when no
        /// session can be obtained.
        /// </summary>
        public string CurrentUsername
        {
            get
            {
                if (!IsAuthenticated())
                {
                    return string.Empty;
                }

                return User.UserID;
            }
        }

        /// <summary>
        /// Gives the ID token, not the access token, of the current session, or an empty string
        /// when not authenticated.
        /// </summary>
        public string CurrentToken
        {
            get
            {
                if (!IsAuthenticated())
                {
                    return string.Empty;
                }

                return User.SessionTokens.IdToken;
            }
        }

        private string LocalTokenPath
        {
            get
            {
                return Path.Combine(LocalApplicationDataPath, "STUDIO", "STUDIO_tokens.json");
            }
        }

        private STUDIOAuthenticationManager()
        {
        }

        private void OnPropertyChanged(string name = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Blocks the calling thread until the local-token restore finishes; any exception from it
        /// yields false.
        /// </summary>
        public bool IsAuthenticated()
        {
            if (HasValidSession())
            {
                return true;
            }

            try
            {
                var task = TryAuthFromLocalToken().ConfigureAwait(false);
                var awaiter = task.GetAwaiter();
                return awaiter.GetResult();
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> IsAuthenticatedAsync()
        {
            if (HasValidSession())
            {
                return true;
            }

            return await TryAuthFromLocalToken().ConfigureAwait(false);
        }


        /// <summary>
        /// Returns the Cognito response, or null on failure; User is set only when the response
        /// carries tokens. After a first-time login the device key and group are saved, so later
        /// calls take the remembered-device branch.
        /// </summary>
        public async Task<AuthFlowResponse> Login(string username, string password)
        {
            try
            {
                var cognitoHelper = new CognitoHelper();

                JsonNode deviceJson = LoadDevice();
                AuthFlowResponse response;
                
                if (deviceJson == null)
                {
                    response = await cognitoHelper.ValidateUser(username, password);


                    if (response != null && response.AuthenticationResult != null)
                    {
                    User = cognitoHelper.User;

                        // NewDeviceMetadata is non-null here, because ValidateUser already read it
                        // to confirm the device.
                        var newDevice = response.AuthenticationResult.NewDeviceMetadata;
                    StoreDevice(newDevice.DeviceKey, newDevice.DeviceGroupKey);
                }

                }
                else
                {
                    // Both keys must hold strings; a missing key throws, and the catch turns that
                    // into a null response.
                    string deviceKey = deviceJson["DeviceKey"].GetValue<string>();
                    string deviceGroup = deviceJson["DeviceGroup"].GetValue<string>();
                    response = await cognitoHelper.ValidateUser(username, password, deviceKey, deviceGroup);
                    if (response != null && response.AuthenticationResult != null)
                    {
                        User = cognitoHelper.User;
                    }
                }

                return response;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Restores a session without a password. It requires non-blank Id, Access and Refresh
        /// tokens plus a DeviceKey. On success, setting User rewrites the token file with the
        /// refreshed tokens.
        /// </summary>
        public async Task<bool> TryAuthFromLocalToken()
        {
            try
            {
                JsonObject tokens = GetLocalTokens();
                JsonNode device = LoadDevice();
                if (tokens == null || device == null)
                {
                    return false;
                }

                if (!TryGetString(tokens, "Id", out string idToken)
                    || !TryGetString(tokens, "Access", out string accessToken)
                    || !TryGetString(tokens, "Refresh", out string refreshToken)
                    || !TryGetString(device, "DeviceKey", out string deviceKey))
                {
                    return false;
                }

                // The e-mail claim serves as the username of the rebuilt CognitoUser.
                var email = GetUserNameFromIdToken(idToken);

                if (string.IsNullOrWhiteSpace(email))
                {
                    return false;
                }

                CognitoHelper cognitoHelper = new CognitoHelper();

                var response = await cognitoHelper.GetCredsFromRefreshAsync(idToken, accessToken, refreshToken, email, deviceKey).ConfigureAwait(false);

                if (response != null && response.AuthenticationResult != null)
                {
                    User = cognitoHelper.User;
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void LogOut()
        {
            User = null;
            DeleteLocalToken();
        }

        /// <summary>
        /// Decodes, without verifying it, the payload of a three-part JWT and returns its email
        /// claim. A wrong part count, bad encoding or a missing claim gives an empty string.
        /// </summary>
        internal string GetUserNameFromIdToken(string idToken)
        {
            string[] tokenParts = idToken.Split('.');
            if (idToken == string.Empty || tokenParts.Length != 3)
            {
                return string.Empty;
            }

            try
            {
                var tokenContent = Base64ToJson(tokenParts[1]);
                return tokenContent["email"].GetValue<string>();
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        private void DeleteLocalToken()
        {
            if (File.Exists(LocalTokenPath))
            {
                File.Delete(LocalTokenPath);
            }
        }
        /// <summary>
        /// Converts base64url to standard base64 and restores padding: a 10-character segment gains
        /// two '=' to reach 12, and an 11-character one gains one.
        /// </summary>
        private JsonObject Base64ToJson(string base64String)
        {
            base64String = base64String.Replace('-', '+').Replace('_', '/');

            while (base64String.Length % 4 > 0)
            {
                base64String += "=";
            }

            byte[] bytes = Convert.FromBase64String(base64String);
            string jsonString = Encoding.UTF8.GetString(bytes);
            return JsonNode.Parse(jsonString).AsObject();
        }

        /// <summary>
        /// Writes tokens only for an unexpired session. If the session has no refresh token, the
        /// one already on disk is carried over; with neither, nothing is written and any existing
        /// file stays.
        /// </summary>
        private void StoreLocalToken()
        {
            if (!HasValidSession())
            {
                return;
            }

            string refreshToken = User.SessionTokens.RefreshToken;
            if (string.IsNullOrWhiteSpace(refreshToken))
            {
                var localTokens = GetLocalTokens();
                if (localTokens != null)
                {
                    TryGetString(localTokens, "Refresh", out refreshToken);
                }
            }

            if (string.IsNullOrWhiteSpace(refreshToken))
            {
                return;
            }

            var tokens = new JsonObject
            {
                { "Access", User.SessionTokens.AccessToken },
                { "Id", User.SessionTokens.IdToken },
                { "Refresh", refreshToken },
            };

            string json = JsonSerializer.Serialize(tokens);

            if (!Directory.Exists(Path.GetDirectoryName(LocalTokenPath)))
            {
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(LocalTokenPath));
            }
            else if (File.Exists(LocalTokenPath))
            {
                // Deleting the old hidden file lets WriteAllText create it afresh; on Windows,
                // opening an existing hidden file in create mode is refused.
                DeleteLocalToken();
            }

            File.WriteAllText(LocalTokenPath, json);

            File.SetAttributes(LocalTokenPath, File.GetAttributes(LocalTokenPath) | FileAttributes.Hidden);
        }

        private JsonObject GetLocalTokens()
        {
            if (!File.Exists(LocalTokenPath))
            {
                return null;
            }

            try
            {
                string json = File.ReadAllText(LocalTokenPath);
                return JsonNode.Parse(json)?.AsObject();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the key and group Cognito issued at first login under the property names
        /// LoadDevice reads back.
        /// </summary>
        private void StoreDevice(string deviceKey, string deviceGroup)
        {
            string dirPath = Path.Combine(LocalApplicationDataPath, "STUDIO");
            if (!Directory.Exists(dirPath))
            {
                System.IO.Directory.CreateDirectory(dirPath);
            }

            string deviceFilePath = Path.Combine(dirPath, "device.json");

            var deviceData = new JsonObject
            {
                { "DeviceKey", deviceKey },
                { "DeviceGroup", deviceGroup },
            };

            string json = JsonSerializer.Serialize(deviceData);
            File.WriteAllText(deviceFilePath, json);

            File.SetAttributes(deviceFilePath, File.GetAttributes(deviceFilePath) | FileAttributes.Hidden);
        }

        private JsonNode LoadDevice()
        {
            string dirPath = Path.Combine(LocalApplicationDataPath, "STUDIO");
            string deviceFilePath = Path.Combine(dirPath, "device.json");

            if (!File.Exists(deviceFilePath))
            {
                return null;
            }

            try
            {
                string json = File.ReadAllText(deviceFilePath);
                return JsonNode.Parse(json)?.AsObject();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// IsValid is the library's expiry check on the session tokens.
        /// </summary>
        private bool HasValidSession()
        {
            return User != null && User.SessionTokens != null && User.SessionTokens.IsValid();
        }

        /// <summary>
        /// Succeeds only for a present, non-null, string-valued property that is not blank; in
        /// every other case value is empty and the result is false.
        /// </summary>
        private static bool TryGetString(JsonNode json, string propertyName, out string value)
        {
            value = string.Empty;
            if (json is not JsonObject obj || !obj.TryGetPropertyValue(propertyName, out JsonNode property) || property == null)
            {
                return false;
            }

            try
            {
                value = property.GetValue<string>();
                return !string.IsNullOrWhiteSpace(value);
            }
            catch
            {
                value = string.Empty;
                return false;
            }
        }
    }
}
