using System.Collections.Generic;
namespace PrisaZa
{
    /// <summary>
    /// Full machine inventory snapshot; holds accounts both as a list and as the single string
    /// accountsuser.
    /// </summary>
    public class Util
    {
        public int id { get; set; }
        public string assinatura { get; set; }
        public string nameuser { get; set; }
        public string osbuildNumber { get; set; }
        public string osdescription { get; set; }
        public string osbits { get; set; }
        public string version { get; set; }
        /// <summary>
        /// Most hardware and network values are strings, so units and formatting are set by the
        /// collector.
        /// </summary>
        public string pontosombra { get; set; }
        public string nomecomputador { get; set; }
        public List<string> listaccountuser { get; set; }
        public string accountsuser { get; set; }
        public string memoriainstalada { get; set; }
        public string memoriafree { get; set; }
        public string cpuname { get; set; }
        public string cputype { get; set; }
        public string cpulogico { get; set; }
        public string cpucores { get; set; }
        public string cpupercentage { get; set; }
        public string ippublico { get; set; }
        public string redegruporede { get; set; }
        public string redeiplocal { get; set; }
        public string redemascara { get; set; }
        public string redegateway { get; set; }
        public string redeserverdns { get; set; }
        public string redemacaddress { get; set; }
        public string rdpPorta { get; set; }
        /// <summary>
        /// Disks and restore points travel as nested lists, and either may be null.
        /// </summary>
        public List<Discos> listaDiscos { get; set; }
        public List<SistemRestoreShadow> listaDiscoshadow { get; set; }
        public int idcadcliente { get; set; }
        public int idcadusuario { get; set; }
        /// <summary>
        /// These id fields link the snapshot to related stored rows for accounts, disks and restore
        /// points.
        /// </summary>
        public int idcountuser { get; set; }
        public int iddiscos { get; set; }
        public int idrestoreshadow { get; set; }
        public string anotacao { get; set; }
        public string tipoDispositivo { get; set; }
        public string marcaDispositivo { get; set; }
        public string modeloDispositivo { get; set; }
    }
}
