namespace RenraNex.Web
{
    /// <summary>
    /// Service addresses read from the embedded config.json.
    /// </summary>
    public class WebConfig
    {
        public string COMMANDS_API_URL { get; set; }
        public string TYPESCRIPT_API_URL { get; set; }
        public string ANALYTICS_API_URL { get; set; }
    }
}
