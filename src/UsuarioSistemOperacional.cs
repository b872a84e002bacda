namespace PrisaZa
{
    /// <summary>
    /// Local operating system account and whether it is disabled or an administrator.
    /// </summary>
    public class UsuarioSistemOperacional
    {
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public bool Disabilitado { get; set; }
        public bool TipoAdministrador { get; set; }
    }
}
