// Stand-in for AWSSDK.CognitoIdentityProvider (not served): the client and the model types STUDIO.Auth uses. No call reaches a service.
using Amazon.Runtime;

namespace Amazon.CognitoIdentityProvider
{
    public class AmazonCognitoIdentityProviderClient
    {
        public AmazonCognitoIdentityProviderClient(AWSCredentials credentials, RegionEndpoint region)
        {
            Credentials = credentials;
            Region = region;
        }

        public AWSCredentials Credentials { get; }

        public RegionEndpoint Region { get; }
    }

    public class AuthFlowType : ConstantClass
    {
        /// <summary>
        /// Only this flow name is defined here. The real AuthFlowType also has others, such as
        /// USER_SRP_AUTH.
        /// </summary>
        public static readonly AuthFlowType REFRESH_TOKEN_AUTH = new AuthFlowType("REFRESH_TOKEN_AUTH");

        public AuthFlowType(string value) : base(value) { }
    }

    public class ChallengeNameType : ConstantClass
    {
        public static readonly ChallengeNameType NEW_PASSWORD_REQUIRED = new ChallengeNameType("NEW_PASSWORD_REQUIRED");

        public ChallengeNameType(string value) : base(value) { }
    }
}

namespace Amazon.CognitoIdentityProvider.Model
{
    public class DeviceType
    {
        public string DeviceKey { get; set; }
    }

    public class NewDeviceMetadataType
    {
        public string DeviceKey { get; set; }
        public string DeviceGroupKey { get; set; }
    }

    public class AuthenticationResultType
    {
        public string IdToken { get; set; }
        public string AccessToken { get; set; }
        public NewDeviceMetadataType NewDeviceMetadata { get; set; }
    }

    public class ConfirmDeviceResponse : AmazonWebServiceResponse
    {
    }

    /// <summary>The answer the service gives to wrong credentials or a refused token.</summary>
    public class NotAuthorizedException : AmazonServiceException
    {
        public NotAuthorizedException(string message) : base(message) { }
    }
}
