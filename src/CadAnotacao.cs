namespace PrisaZa
{
    /// <summary>
    /// Free-text annotations for a user, split by general, maintenance and pending items.
    /// </summary>
    public class CadAnotacao
    {
        public int id { get; set; }
        public string anotacao { get; set; }
        public string anotacao_manutencao { get; set; }
        public string anotacao_pendencias { get; set; }
    }
}
