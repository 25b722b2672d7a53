namespace MercatorTunnel.eu.torlevik.webservice
{
    /// <summary>
    /// Stand-in for the maker's licence registration web service, which cannot be reached from
    /// here: it always refuses.
    /// </summary>
    public class ServiceTorlevik
    {
        public string LogIsaGo(string nomUtil, string nomSite, string applicationKind, string name, string email, string key, string checksum)
        {
            return "Licence registration refused: the licence server is not available.";
        }
    }
}
