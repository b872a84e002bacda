using System.Collections.Generic;
using System.ServiceModel;

namespace PrisaZa
{
    /// <summary>
    /// A physical disk; sizes are strings, so they must be parsed before arithmetic.
    /// </summary>
    public class Discos
    {
        public string serialnumber { get; set; }
        public string deviceid { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string volumeName { get; set; }
        public string fileSystem { get; set; }
        public string size { get; set; }
        public string tamanhouso { get; set; }
        public string freeSpace { get; set; }
        public string mediaType { get; set; }
        public string interfaceType { get; set; }
        public string model { get; set; }
        /// <summary>
        /// Partitions come nested per disk; the partition type carries no fields, so entries hold
        /// no data.
        /// </summary>
        public List<DiscosParticao> listaParticoes { get; set; }

    }
}
