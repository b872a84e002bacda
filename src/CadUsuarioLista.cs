using System.Collections.Generic;

namespace PrisaZa
{
    /// <summary>
    /// In-memory record of one monitored host on the server: the stored fields of CadUsuarioServer
    /// plus the callbacks, pulse counters and flags the services keep for it while it runs.
    /// </summary>
    public class CadUsuarioLista : CadUsuarioServer
    {
        public IReceiveServiceGlobal callbackGlobal { get; set; }
        public IReceiveServiceGlobal CallbackGlobalRemotoAtivo { get; set; }
        public IReceiveIServiceMonitorView CallbackMonitorView { get; set; }
        /// <summary>
        /// Callbacks of the remote, file and transfer services; here they are only closed and
        /// cleared.
        /// </summary>
        public object CallbackRemoto { get; set; }
        public object CallbackRemotoAtivo { get; set; }
        public object CallbackRemotoAtivoAux { get; set; }
        public object CallbackRemotoAtivoFile { get; set; }
        public object CallbackRemotoFile { get; set; }
        public object CallbackTransfer { get; set; }
        public object CallbackTransferView { get; set; }
        public int countPulsoServicoGlobalVivo { get; set; }
        public bool registroGlobalRegedit { get; set; }
        public string miviTroUpdateVersion { get; set; }
        public int numeroEventosLogonFalha { get; set; }
        public int countPulsoRemotoRuning { get; set; }
        public bool statusRemoteFileHost { get; set; }
        public int countPulsoRemoteFileHost { get; set; }
        public bool statusTransferHost { get; set; }
        public int countPulsoHostTransfer { get; set; }
        public bool statusMonitorView { get; set; }
        public int countPulsoMonitorView { get; set; }
        public bool statusMonitorViewRuning { get; set; }
        public int countPulsoMonitorViewRuning { get; set; }
        public string consultorMonitorViewRuning { get; set; }
        /// <summary>
        /// Set when the managers must be told of a change of state.
        /// </summary>
        public bool update { get; set; }
        public int idcadinformacaoutil { get; set; }
        public Util utilMonitor { get; set; }
        public List<CadLog> listaCadLogAbertos { get; set; }
        public List<ProcessUtil> listaProcessUserPc { get; set; }
        public List<ServicesUtil> listaServicesUserPc { get; set; }
        public string comunicado { get; set; }
        public string dataleituracomunicado { get; set; }
    }
}
