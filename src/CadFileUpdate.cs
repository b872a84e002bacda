using System.ServiceModel;

namespace PrisaZa
{
    /// <summary>
    /// File payload sent whole in memory; filelen is set apart from filebyte, so the two can
    /// disagree.
    /// </summary>
    public class CadFileUpdate
    {
        public string filename { get; set; }
        public long filelen { get; set; }
        public byte[] filebyte { get; set; }
    }
}
