namespace PrisaZa
{
    /// <summary>
    /// Note on a user; creation records a manager id while alteration records a name string.
    /// </summary>
    public class CadNotas
    {
        public int id { get; set; }
        public string descricao { get; set; }
        public string data_criacao { get; set; }
        public string data_alteracao { get; set; }
        public bool habilitado { get; set; }
        public int id_cadusuario { get; set; }
        public int id_usermanager_criacao { get; set; }
        public string usermanager_alteracao { get; set; }

    }
}
