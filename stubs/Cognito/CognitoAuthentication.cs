// Stand-in for Amazon.Extensions.CognitoAuthentication (not served). Sign-in gates the licence, so this stand-in always
// refuses: every sign-in, device confirmation and token refresh fails as the service does for wrong credentials.
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Amazon.CognitoIdentityProvider;
using Amazon.CognitoIdentityProvider.Model;

namespace Amazon.Extensions.CognitoAuthentication
{
    public class CognitoUserPool
    {
        public CognitoUserPool(string poolId, string clientId, AmazonCognitoIdentityProviderClient provider)
        {
            PoolID = poolId;
            ClientID = clientId;
            Provider = provider;
        }

        public string PoolID { get; }
        public string ClientID { get; }
        internal AmazonCognitoIdentityProviderClient Provider { get; }
    }

    public class CognitoUser
    {
        /// <summary>
        /// The provider argument is dropped here. The real CognitoUser keeps it for its calls to
        /// the service.
        /// </summary>
        public CognitoUser(string userId, string clientId, CognitoUserPool pool, AmazonCognitoIdentityProviderClient provider)
        {
            UserID = userId;
            ClientID = clientId;
            UserPool = pool;
        }

        public string UserID { get; }
        public string ClientID { get; }
        public CognitoUserPool UserPool { get; }
        public CognitoDevice Device { get; set; }
        public CognitoUserSession SessionTokens { get; set; }

        public Task<AuthFlowResponse> StartWithSrpAuthAsync(InitiateSrpAuthRequest request)
            => Task.FromException<AuthFlowResponse>(new NotAuthorizedException("Incorrect username or password."));

        public Task<AuthFlowResponse> StartWithRefreshTokenAuthAsync(InitiateRefreshTokenAuthRequest request, CancellationToken cancellationToken = default)
            => Task.FromException<AuthFlowResponse>(new NotAuthorizedException("Invalid Refresh Token"));

        public Task<ConfirmDeviceResponse> ConfirmDeviceAsync(string accessToken, string deviceKey, string deviceName, string passwordVerifier, string salt)
            => Task.FromException<ConfirmDeviceResponse>(new NotAuthorizedException("Access Token has been revoked"));

        /// <summary>A salt and a verifier derived from the device's group, key and password.</summary>
        public DeviceSecretVerifierConfigType GenerateDeviceVerifier(string deviceGroupKey, string devicePass, string username)
        {
            var salt = new byte[16];
            using (var random = RandomNumberGenerator.Create()) random.GetBytes(salt);
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(deviceGroupKey + username + ":" + devicePass + System.Convert.ToBase64String(salt)));
                return new DeviceSecretVerifierConfigType { Salt = System.Convert.ToBase64String(salt), PasswordVerifier = System.Convert.ToBase64String(hash) };
            }
        }
    }

    public class DeviceSecretVerifierConfigType
    {
        public string Salt { get; set; }
        public string PasswordVerifier { get; set; }
    }

    public class CognitoDevice
    {
        public CognitoDevice(DeviceType device, CognitoUser user)
        {
            DeviceKey = device.DeviceKey;
            User = user;
        }

        public string DeviceKey { get; }
        public CognitoUser User { get; }
    }

    public class CognitoUserSession
    {
        public CognitoUserSession(string idToken, string accessToken, string refreshToken, DateTime issuedTime, DateTime expirationTime)
        {
            IdToken = idToken;
            AccessToken = accessToken;
            RefreshToken = refreshToken;
            IssuedTime = issuedTime;
            ExpirationTime = expirationTime;
        }

        public string IdToken { get; }
        public string AccessToken { get; }
        public string RefreshToken { get; }
        public DateTime IssuedTime { get; }
        public DateTime ExpirationTime { get; }

        public bool IsValid() => DateTime.UtcNow < ExpirationTime;
    }

    public class InitiateSrpAuthRequest
    {
        public string Password { get; set; }
        public string DeviceGroupKey { get; set; }
        public string DevicePass { get; set; }
        public string DeviceVerifier { get; set; }
    }

    public class InitiateRefreshTokenAuthRequest
    {
        public AuthFlowType AuthFlowType { get; set; }
    }

    public class AuthFlowResponse
    {
        public AuthenticationResultType AuthenticationResult { get; set; }
        public ChallengeNameType ChallengeName { get; set; }
    }
}
