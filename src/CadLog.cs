namespace PrisaZa
{
    /// <summary>
    /// One logged action for a user; DataInicio and DataFim are strings, so an open action may have
    /// no DataFim yet.
    /// </summary>
    public class CadLog
    {
        public int Id { get; set; }
        public string Descricao { get; set; }
        public string DataInicio { get; set; }
        public string DataFim { get; set; }
        public string TipoAcao { get; set; }
        public string TipoAcaoDescricao { get; set; }
        public int IdCadUsuario { get; set; }
        public int IdUserManager { get; set; }
        public string NomeConsultorRuning { get; set; }
        public bool Concluido { get; set; }

    }

}
