/*
 * Describes one file or directory item for exchange over a WCF service: its name, source and
 * relative paths, sizes, hash and packet count. Only the properties marked as data members are
 * serialized, and the parameterless constructor leaves every value at its default.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;

namespace PrisaZa
{
    /// <summary>
    /// With a data contract, only properties marked as data members travel, under their property
    /// names, so renaming one changes the serialized contract that the other side expects.
    /// </summary>
    [DataContract]
    public class DadosInfoArquivo
    {
        [DataMember]
        public int id { get; set; }

        [DataMember]
        public string nomeItem { get; set; }

        [DataMember]
        public string pathFullArquivoOrigem { get; set; }

        [DataMember]
        public string pathFullDiretorioOrigem { get; set; }

        [DataMember]
        public string pathFullDiretorioRelativo { get; set; }

        [DataMember]
        public string LocalOriginal { get; set; }

        /// <summary>
        /// Sizes and counts are 64-bit so totals above 2 GB do not overflow.
        /// </summary>
        [DataMember]
        public Int64 byteSomaTotalArquivos { get; set; }

        [DataMember]
        public int tamanhoLista { get; set; }

        [DataMember]
        public bool tipoDiretorio { get; set; }

        [DataMember]
        public string nomeUserManager { get; set; }

        [DataMember]
        public string hashArquivo { get; set; }

        [DataMember]
        public Int64 TotalPacotes { get; set; }

        [DataMember]
        public Int64 tamanhoArquivo { get; set; }

        public DadosInfoArquivo()
        {
        }

    }
}
