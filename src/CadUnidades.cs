using System;
using System.ServiceModel;

namespace PrisaZa
{
    /// <summary>
    /// Drive space summary; the two percentages are stored, not computed from the sizes.
    /// </summary>
    public class CadUnidades
    {
        public string Unidade { get; set; }
        public Int64 TotalSize { get; set; }
        public Int64 TotalFreeSpace { get; set; }
        public int PercentualUso { get; set; }
        public int PercentualLivre { get; set; }
    }
}
