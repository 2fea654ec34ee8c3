/*
 * Sends authenticated GET and POST requests to one of three web APIs and deserializes the JSON
 * replies. Base URLs come from a config file embedded in the assembly, read once and cached. Get
 * and Post first require a logged-in session, then Execute attaches the current token as a bearer
 * header, picks the base URL, sends the request, and turns any failure into a logged
 * HttpRequestException.
 */
using RenraNex.Logging;
using RenraNex.Projects;
using STUDIO.Core.Geometry;
using STUDIO.MaterialProperties;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Authentication;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using STUDIO.Core.IO;

namespace RenraNex.Web
{
    public static class Api
    {
        public enum ApiType 
        {
            CommandsApi,
            TypeScriptApi,
            AnalyticsApi
        }

        /// <summary>
        /// Null until CachedWebConfig is first read.
        /// </summary>
        private static WebConfig _cachedWebConfig;

        public static WebConfig CachedWebConfig
        {
            get
            {
                if (_cachedWebConfig == null)
                {
                    // The embedded config is read and parsed on first access; later reads reuse
                    // the parsed object.
                    string json = ReadEmbeddedResource("config.json");
                    _cachedWebConfig = System.Text.Json.JsonSerializer.Deserialize<WebConfig>(json);
                }
                return _cachedWebConfig;
            }
        }

        public async static Task<T> Get<T>(ApiType api, string route)
        {
            if (!STUDIO.Auth.Cognito.STUDIOAuthenticationManager.Instance.IsAuthenticated())
            {
                throw new AuthenticationException("Please login and try again.");
            }

            return await Execute<T>(api, route);
        }

        public async static Task<T> Post<T>(ApiType api, string route, string body)
        {
            if (!STUDIO.Auth.Cognito.STUDIOAuthenticationManager.Instance.IsAuthenticated())
            {
                throw new AuthenticationException("Please login and try again.");
            }

            // A null body reaches Execute as a GET, since the payload alone decides the verb.
            return await Execute<T>(api, route, body);
        }

        private async static Task<T> Execute<T>(ApiType api, string route, string payload = null)
        {
            // Everything thrown inside this try, including the token, ApiType and status errors
            // below, ends in the catch, so callers only see HttpRequestException.
            try
            {
                // A new client is created and disposed for each call.
                using (HttpClient httpClient = new HttpClient())
                {
                    string token = STUDIO.Auth.Cognito.STUDIOAuthenticationManager.Instance.CurrentToken;
                    if (token == null)
                    {
                        // A missing token logs the user out before failing.
                        STUDIO.Auth.Cognito.STUDIOAuthenticationManager.Instance.LogOut();
                        throw new HttpRequestException("Authenticated session has expired.  Please login and try again.");
                    }

                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                    string baseUrl = "";
                    switch (api)
                    {
                        case ApiType.CommandsApi:
                            baseUrl = CachedWebConfig.COMMANDS_API_URL;
                            break;
                        case ApiType.TypeScriptApi:
                            baseUrl = CachedWebConfig.TYPESCRIPT_API_URL;
                            break;
                        case ApiType.AnalyticsApi:
                            baseUrl = CachedWebConfig.ANALYTICS_API_URL;
                            break;
                        default:
                            Log.Error(RenraNexProject.ActiveProject, "61386939-7463-43A8-BF59-7FDC3A72DB70", $"Unknown ApiType provided: {api}");
                            throw new HttpRequestException($"Unknown ApiType provided: {api}");
                    }

                    HttpResponseMessage response = null;
                    if (payload != null)
                    {
                        StringContent content = new StringContent(payload, Encoding.UTF8, "application/json");
                        // The route is appended to the base URL as is, so any separator between
                        // them must already be in one of the two strings.
                        response = await httpClient.PostAsync(baseUrl + route, content);
                    }
                    else
                    {
                        response = await httpClient.GetAsync(baseUrl + route);
                    }

                    if (response.IsSuccessStatusCode)
                    {
                        string result = await response.Content.ReadAsStringAsync();
                        // Default System.Text.Json options apply, so property names must match T
                        // exactly, including case.
                        return System.Text.Json.JsonSerializer.Deserialize<T>(result);
                    }

                    // Non-success statuses report only the status code; the response body is not
                    // read.
                    throw new HttpRequestException($"HTTP Error: {response.StatusCode}");
                }
            }
            catch (Exception e)
            {
                Log.Error(RenraNexProject.ActiveProject, "0C290687-3259-457E-95C5-E5A1FA9B5043", e.Message);
                // The original exception is logged, then its full text is embedded in the new
                // message rather than kept as an inner exception.
                throw new HttpRequestException($"An error occured while attempting to communicating with the RenraNex Web API: {e}");
            }
        }

        /// <summary>
        /// Resource names follow "&lt;assembly file name without
        /// extension&gt;.Web.&lt;resourceName&gt;", for example "RenraNex.Web.config.json".
        /// </summary>
        public static string ReadEmbeddedResource(string resourceName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The prefix comes from the loaded module's file name, so renaming the built file
            // changes which resource name is looked up.
            string resourcePath = Path.GetFileNameWithoutExtension(assembly.ManifestModule.Name) + ".Web." + resourceName;

            using (Stream stream = assembly.GetManifestResourceStream(resourcePath))
            {
                if (stream == null)
                {
                    // A missing resource throws rather than returning null, so a missing
                    // config.json surfaces on first CachedWebConfig access.
                    throw new Exception($"Resource '{resourcePath}' not found.");
                }

                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }


}
