namespace PrisaZa
{
    /// <summary>
    /// Reminder for a user; diariamente repeats it and solicita_confirmacao pairs with
    /// leitura_confirmada to track acknowledgement.
    /// </summary>
    public class CadLembrete
    {
        public int id { get; set; }
        public string titulo { get; set; }
        public string data_execucao { get; set; }
        public string anotacao { get; set; }
        public bool habilitado { get; set; }
        public string tipo_acao { get; set; }
        public int id_cadusuario { get; set; }
        public bool diariamente{ get; set; }
        public bool solicita_confirmacao { get; set; }
        public int id_usermanager_criacao { get; set; }
        public string usermanager_alteracao { get; set; }
        public bool leitura_confirmada { get; set; }
    }
}
