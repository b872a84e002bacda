namespace PrisaZa
{
    /// <summary>
    /// Manager (operator console) user as stored in cad_usuario_manager, without callbacks, so it
    /// can travel to the consoles.
    /// </summary>
    public class CadUsuarioManagerSemCallback
    {
        public int id { get; set; }
        public string nome { get; set; }
        public string senha { get; set; }
        public int idcliente { get; set; }
        public string email_cliente { get; set; }
        public string senha_cliente { get; set; }
        public bool tipo_adm { get; set; }
        public bool habilitado { get; set; }
        public string data_cadastro { get; set; }
        public bool oneview_monitor { get; set; }
        public bool anotacao { get; set; }
        public bool dashboard { get; set; }
        public bool processos { get; set; }
        public bool servicos { get; set; }
        public bool reiniciapc { get; set; }
        public bool desligapc { get; set; }
        public bool ti { get; set; }
        public bool cmd { get; set; }
        public bool explorerremoto { get; set; }
        public bool logonfalhaevento { get; set; }
        public bool log { get; set; }
        public bool configura_inicia { get; set; }
        public int configura_idcaduser { get; set; }
        public string configura_acao { get; set; }
    }
}
