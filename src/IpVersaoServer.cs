using System.Configuration;

namespace PrisaZa
{
    /// <summary>
    /// Endereço do servidor principal, lido do App.config (ipglobalprimario)
    /// </summary>
    public class IpVersaoServer
    {
        public static string ipglobalprimario = ConfigurationManager.AppSettings["ipglobalprimario"] ?? "127.0.0.1";
    }
}
