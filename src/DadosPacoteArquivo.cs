/*
 * Carries one chunk of a file's bytes over a WCF service, together with its size, sequence number,
 * checksum and progress. The flags on the packet mark the last chunk and a finished file.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace PrisaZa
{
    [DataContract]
    public class DadosPacoteArquivo
    {
        [DataMember]
        public int id { get; set; }

        [DataMember]
        public string fullNomeItem { get; set; }

        [DataMember]
        public long tamanhoArquivo { get; set; }

        /// <summary>
        /// The data contract serializer encodes the byte array as base64 in XML, which enlarges
        /// each chunk on the wire.
        /// </summary>
        [DataMember]
        public byte[] buffer { get; set; }

        [DataMember]
        public int bytesRead { get; set; }

        /// <summary>
        /// This is 64-bit, unlike the per-chunk count, so running totals past 2 GB fit.
        /// </summary>
        [DataMember]
        public Int64 totalBytesRead { get; set; }

        [DataMember]
        public int percentualTransferencia { get; set; }

        [DataMember]
        public int NumeroPacote { get; set; }

        [DataMember]
        public string Checksum { get; set; }

        [DataMember]
        public bool UltimoPacote { get; set; }

        [DataMember]
        public bool finalizouArquivo { get; set; }

        public DadosPacoteArquivo()
        {
        }

    }
}
