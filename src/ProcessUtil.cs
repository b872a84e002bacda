using System.ServiceModel;
using System.Drawing;

namespace PrisaZa
{
    /// <summary>
    /// Running process entry; the text fields are for display and the Int and Long fields are typed
    /// copies for sorting.
    /// </summary>
    public class ProcessUtil
    {
        public string name { get; set; }
        public string description { get; set; }
        public string status { get; set; }
        public string pid { get; set; }
        public string cpu { get; set; }
        public string nameUser { get; set; }
        public string idSession { get; set; }
        public string commandLine { get; set; }
        /// <summary>
        /// The icon is held both as bytes and as a Bitmap; a Bitmap is not plain data, so the byte
        /// form is the one suited to transfer.
        /// </summary>
        public byte[] IconeByte { get; set; }
        public Bitmap Icone { get; set; }
        public string memoria { get; set; }
        public string memoriainstalada { get; set; }
        public string disco { get; set; }
        public string rede { get; set; }

        public int pidInt { get; set; }
        public int cpuInt { get; set; }
        public long memoriaLong { get; set; }
        public string memoriaMb { get; set; }
        public bool processoRunning { get; set; }
    }
}
