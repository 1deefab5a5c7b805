/*
 * Plain holder for the values that one successful host query used; GetConnectSpecs later copies
 * them into a connect spec.
 */
namespace pellaZa
{
    internal class HostInfo
    {
        public string Hostname;
        public int Port;
        public string SslThumbprint;
        public string Username;
        public string Password;

        public HostInfo(string hostname, int port, string sslThumbprint, string username, string password)
        {
            Hostname = hostname;
            Port = port;
            SslThumbprint = sslThumbprint;
            Username = username;
            Password = password;
        }
    }
}
