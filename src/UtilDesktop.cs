using System.Collections.Generic;
namespace PrisaZa {
    /// <summary>
    /// Lighter desktop snapshot: the same machine fields as Util without the account, restore-point
    /// and annotation data.
    /// </summary>
    public class UtilDesktop {
        public int idcadcliente { get; set; }
        public int idcadusuario { get; set; }
        public int id { get; set; }
        public string osbuildNumber { get; set; }
        public string osdescription { get; set; }
        public string osbits { get; set; }
        public string version { get; set; }
        public string pontosombra { get; set; }
        public string nomecomputador { get; set; }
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
        public string tipoDispositivo { get; set; }
        public string marcaDispositivo { get; set; }
        public string modeloDispositivo { get; set; }
        /// <summary>
        /// Can be null when no disk details were sent.
        /// </summary>
        public List<Discos> listaDiscos { get; set; }
    }
}
