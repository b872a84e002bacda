using System.Collections.Generic;

namespace PrisaZa
{
    /// <summary>
    /// Record for one monitored client user exchanged between the service and its consoles; the
    /// lists and nested objects stay null unless a caller sets them.
    /// </summary>
    public class CadUsuarioServer
    {
        public int id { get; set; }
        public string assinatura { get; set; }
        public string descricao { get; set; }
        public string nome { get; set; }
        public string senha { get; set; }
        public string grupo { get; set; }
        public int id_cadgrupo { get; set; }
        public bool tipo_adm { get; set; }
        public bool habilitado { get; set; }
        /// <summary>
        /// Dates in this record are carried as strings, so their format is fixed by whoever fills
        /// them, not by this type.
        /// </summary>
        public string datainstalacao { get; set; }
        public int idcliente { get; set; }
        public string emailcliente { get; set; }
        public string senhacliente { get; set; }
        public string versao { get; set; }
        public string database { get; set; }
        public bool monitoramentotela { get; set; }
        public string pathsistemalocal { get; set; }
        /// <summary>
        /// The list can be null; consumers should check before iterating over the monitors.
        /// </summary>
        public List<Monitores> listaMonitores { get; set; }
        public int monitornumber { get; set; }
        public int boundScreenWidth { get; set; }
        public int boundScreenHeight { get; set; }
        public bool statusServiceGlobal { get; set; }
        public bool statusRemoto { get; set; }
        public bool statusRemotoRuning { get; set; }
        /// <summary>
        /// Pulse counters are plain ints with no reset here, so any rollover or reset rule lives
        /// with the caller.
        /// </summary>
        public int countPulsoServicoGlobal { get; set; }
        public int countPulsoRemoto { get; set; }
        public string consultorRemotoRuning { get; set; }
        public string consultorUltimoRemotoRuning { get; set; }
        public string dataInicioRemotoRuning { get; set; }
        public string dataFimRemotoRuning { get; set; }
        public bool PaisSt { get; set; }
        public bool RegiaoSt { get; set; }
        public bool CidadeSt { get; set; }
        public bool EnderecoSt { get; set; }
        public string ultimaDataOnline { get; set; }
        public string ippublico { get; set; }
        public int speedInternet { get; set; }
        public bool visualizouImg { get; set; }
        public int idcadsetor { get; set; }
        /// <summary>
        /// Current desktop snapshot, kept apart from the history snapshot held in utilHistoricoDb.
        /// </summary>
        public UtilDesktop utilDesktop { get; set; }
        public Util utilHistoricoDb { get; set; }
        public CadAnotacao cadAnotacao { get; set; }
        public List<CadLembrete> listaCadLembrete { get; set; }
        public List<CadNotas> listaCadNotas { get; set; }
    }
}
