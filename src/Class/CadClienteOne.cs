namespace PrisaZa.Class
{
    /// <summary>
    /// The device's own registration as kept in the registry; senha holds the decrypted password.
    /// </summary>
    public class CadClienteOne
    {
        public int id { get; set; }
        public string assinatura { get; set; }
        public string descricao { get; set; }
        public string nome { get; set; }
        public string senha { get; set; }
        public string grupo { get; set; }
        public string emailcliente { get; set; }
        public int idcliente { get; set; }
        public string datainstalacao { get; set; }
        public bool viewtela { get; set; }
        public bool remototela { get; set; }
    }
}
