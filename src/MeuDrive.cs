using System;
using System.ServiceModel;

namespace PrisaZa
{
    /// <summary>
    /// File or directory entry in a drive listing; TipoDiretorio and TipoArquivo are separate
    /// flags.
    /// </summary>
    public class MeuDrive
    {
        public string Unidade { get; set; }
        public string Nome { get; set; }
        public string PathFull { get; set; }
        public string LocalOriginal { get; set; }
        public bool TipoDiretorio { get; set; }
        public bool TipoArquivo { get; set; }
        public long Tamanho { get; set; }
        public string Extencao { get; set; }
        public DateTime DataModificacao { get; set; }
    }
}
