using System.Runtime.Serialization;

namespace PrisaZa
{
    /// <summary>
    /// Manager user held by the server: the stored fields plus its callbacks and runtime state.
    /// The callbacks stay on the server and are not sent to the console.
    /// </summary>
    public class CadUsuarioManager : CadUsuarioManagerSemCallback
    {
        public string database { get; set; }
        public string versao { get; set; }
        [IgnoreDataMember]
        public IReceiveService callback { get; set; }
        [IgnoreDataMember]
        public IReceiveServiceGlobal callbackGlobal { get; set; }
        [IgnoreDataMember]
        public IReceiveServiceGlobal CallbackGlobalManager { get; set; }
        [IgnoreDataMember]
        public IReceiveIServiceMonitorView CallbackMonitorView { get; set; }
        [IgnoreDataMember]
        public object CallbackTransfer { get; set; }
        public bool managerOnline { get; set; }
        public int countPulsoManager { get; set; }
        public string managerrunning { get; set; }
        public string userManagerSsid { get; set; }
        public string chaveAutoriazaInstallManager { get; set; }
    }
}
