// The signed-in STUDIO account as seen from Rhino.
using STUDIO.Auth.Cognito;

namespace STUDIO.RhinoCommon.Auth
{
    public static class RhinoActiveAccount
    {
        // True when a session is valid, or can be renewed from the locally stored tokens.
        public static Task<bool> EnsureValidAuthenticationAsync() => STUDIOAuthenticationManager.Instance.IsAuthenticatedAsync();
    }
}
