namespace PrisaZa
{
    /// <summary>
    /// User group; id is what CadUsuarioServer.id_cadgrupo refers to.
    /// </summary>
    public class CadGrupo
    {
        public int id { get; set; }
        public string descricao { get; set; }
        public bool habilitado { get; set; }
    }
}
