using System.Collections.Generic;

namespace PrisaZa
{
    /// <summary>
    /// Dashboard row with fixed slots for up to six disks; hd5 has no numeric _int field, unlike
    /// the others.
    /// </summary>
    public class DashboardTI
    {
        public int id { get; set; }
        public string assinatura { get; set; }
        public int idcadusuario { get; set; }
        public int id_cadgrupo { get; set; }
        public string descricaocadusuario { get; set; }
        public bool statusService { get; set; }
        public string meminstalada { get; set; }
        public string memfree { get; set; }
        /// <summary>
        /// Numeric copies such as mempercent and cpu_Int sit beside the text values so they can be
        /// compared or sorted without parsing.
        /// </summary>
        public int mempercent { get; set; }
        public string cpu { get; set; }
        public int cpu_Int { get; set; }
        public string hd { get; set; }
        public int hd_int { get; set; }
        public string hdLetter { get; set; }
        public string hdLabel { get; set; }
        public string hdShadow { get; set; }
        /// <summary>
        /// Disk slots hd1 to hd5 repeat the hd pattern of text, number, letter, label and shadow;
        /// an unused slot stays null or zero.
        /// </summary>
        public string hd1 { get; set; }
        public int hd1_int { get; set; }
        public string hd1Letter { get; set; }
        public string hd1Label { get; set; }
        public string hd1Shadow { get; set; }
        public string hd2 { get; set; }
        public int hd2_int { get; set; }
        public string hd2Letter { get; set; }
        public string hd2Label { get; set; }
        public string hd2Shadow { get; set; }
        public string hd3 { get; set; }
        public int hd3_int { get; set; }
        public string hd3Letter { get; set; }
        public string hd3Label { get; set; }
        public string hd3Shadow { get; set; }
        public string hd4 { get; set; }
        public int hd4_int { get; set; }
        public string hd4Letter { get; set; }
        public string hd4Label { get; set; }
        public string hd4Shadow { get; set; }
        public string hd5 { get; set; }
        public string hd5Letter { get; set; }
        public string hd5Label { get; set; }
        public string hd5Shadow { get; set; }
        /// <summary>
        /// Full restore-point details; the hd*Shadow strings hold only one summary per slot.
        /// </summary>
        public List<SistemRestoreShadow> sistemrestoreshadow { get; set; }
        /// <summary>
        /// The parameterless constructor leaves every field at its default, so the list starts
        /// null.
        /// </summary>
        public DashboardTI() { }
    }
}
