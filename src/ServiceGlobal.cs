/*
 * Hosts a duplex WCF service that keeps every client contract with its users and managers in
 * static memory shared by all sessions, loaded from the databases by the preenche methods.
 * Endpoint calls look up a contract and then a user or manager by id, store the caller's callback
 * channel, and relay commands, update files and status snapshots to the other side through stored
 * callbacks. Incoming pulses reset per-user counters that CheckUserStatusUsuario raises on each
 * call, so a user missing two sweeps is marked offline and managers are sent the change. Failures
 * are appended to named in-memory string lists that the log methods read and trim.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading.Tasks;
using System.IO;
using System.ServiceModel.Channels;
using System.Timers;

namespace PrisaZa
{
    /// <summary>
    /// PerSession gives each client session its own ServiceGlobal object, so instance fields are
    /// not seen by other sessions and all state shared between sessions here is static.
    /// ConcurrencyMode.Multiple lets WCF run several calls of one session at the same time, on top
    /// of the calls arriving from other sessions.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ServiceGlobal : IServiceGlobal
    {
        //atributos gerais
        private static string versaoOne = "0";
        private int versaoManager = 1110;
        /// <summary>
        /// Registry of contracts keyed by contract id. Each value carries listaUsuariosDic, with
        /// users keyed by user id, and listaUsuarioManagerDic, with managers keyed by manager id.
        /// Most methods here resolve a caller by looking up the contract first and then the user or
        /// manager, and do nothing when either key is absent. preencheListaClienteServer assigns a
        /// new dictionary, so code still holding the previous one keeps seeing the previous
        /// contracts.
        /// </summary>
        public static ConcurrentDictionary<int, CadClienteContrato> listClienteContrato = new ConcurrentDictionary<int, CadClienteContrato>();

        /// <summary>
        /// Error lists, one per service area. GetListaLogErros reads them by the names service,
        /// serviceMonitorView, serviceGlobal, serviceRemoto, serviceTransfer and conexaoBanco.
        /// ClearListaLogErros trims or empties them, and preencheListaClienteServer replaces four
        /// of them with new lists on reload.
        /// </summary>
        public static List<string> listaErroServiceRemoto = new List<string>();
        public static List<string> listaErroServiceMonitorView= new List<string>();
        public static List<string> listaErrosService = new List<string>();
        public static List<string> listaErrosServiceGlobal = new List<string>();
        public static List<string> listaErrosServiceTransfer = new List<string>();
        public static List<string> listaErrosConexaoBanco = new List<string>();
        //Global
        public static List<string> listaGlobalLoginLog = new List<string>();
        /// <summary>
        /// Together with listaGlobalLoginLog these are the event logs of this service: StartUser
        /// writes logins, CheckUpdateSistema writes update steps, CheckUserStatusUsuario writes
        /// set-offline events and SendPulso writes callback rebinds. GetListaLogGlobalTabInternoLog
        /// reads them under the names login, update, setoff and pulso.
        /// </summary>
        public static List<string> listaGlobalUpdateLog = new List<string>();
        public static List<string> listaGlobalSetOffLog = new List<string>();
        public static List<string> listaGlobalPulsoLog = new List<string>();

        /// <summary>
        /// Set only by SetNumeroVersao. CheckUpdateSistemaManualNoLogon pushes files only once it
        /// is true; CheckUpdateSistema does not look at it and compares directly against versaoOne,
        /// which starts as "0".
        /// </summary>
        private static bool setouVersoes = false;

        /// <summary>
        /// Registers a user's session. The stored entry must match the contract id, user id and
        /// signature; then this session's callback becomes the user's callbackGlobal, its liveness
        /// counters restart, and the version, origin and registry flag are recorded. The online
        /// date is written to the user's database and a snapshot is pushed to every connected
        /// manager of the contract. An unknown contract or user id returns without any log entry; a
        /// known id whose entry fails the checks is logged to listaGlobalLoginLog.
        /// </summary>
        void IServiceGlobal.StartUser(int idcadcliente, int idcadusuario, string assinatura, string versao, bool registroGlobalRegedit, string origem)
        {
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cadClienteContrato = listClienteContrato[idcadcliente];
                    // The entry is read only after ContainsKey succeeds. Another thread could
                    // remove the key between the two calls, and the indexer would then throw into
                    // the catch below.
                    if (cadClienteContrato != null && cadClienteContrato.listaUsuariosDic.ContainsKey(idcadusuario))
                    {
                        CadUsuarioLista cadusuario = cadClienteContrato.listaUsuariosDic[idcadusuario];
                        // Both the id stored in the entry and the signature must match; finding
                        // the key in the dictionary is not taken as proof of identity on its own.
                        if (cadusuario != null && cadusuario.id == idcadusuario && cadusuario.assinatura.Equals(assinatura))
                        {
                            // GetCallbackChannel returns the channel back to the client of the
                            // session making this call. Storing it lets later calls from other
                            // sessions, such as SendComandoGlobal or a manager's command, reach
                            // this client.
                            cadusuario.callbackGlobal = OperationContext.Current.GetCallbackChannel<IReceiveServiceGlobal>();
                            cadusuario.statusServiceGlobal = true;
                            // Zeroing countPulsoServicoGlobal restarts the offline countdown that
                            // CheckUserStatusUsuario advances on each sweep.
                            // countPulsoServicoGlobalVivo counts pulses received since this login,
                            // and SendPulso wraps it after 1000.
                            cadusuario.countPulsoServicoGlobal = 0;
                            cadusuario.countPulsoServicoGlobalVivo = 0;
                            // A user starting here is always recorded as not administrative,
                            // whatever value the entry held before.
                            cadusuario.tipo_adm = false;
                            cadusuario.registroGlobalRegedit = registroGlobalRegedit;
                            // The date uses month/day/year order, whereas CadLog dates and
                            // AddNovoUsuario use year-month-day, so ultimaDataOnline can hold
                            // either layout depending on which method wrote it last.
                            cadusuario.ultimaDataOnline = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                            cadusuario.versao = versao;
                            // The log line records the new channel's state when there is one; the
                            // other branch only notes that GetCallbackChannel returned no channel.
                            if (cadusuario.callbackGlobal != null)
                            {
                                listaGlobalLoginLog.Add(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "| ServiceGlobal Start Id: " + cadusuario.id.ToString() + " descricao: " + cadusuario.descricao + " state: " + ((ICommunicationObject)cadusuario.callbackGlobal).State.ToString() + " versao: " + versao + " origem: " + origem);
                            }
                            else
                            {
                                listaGlobalLoginLog.Add(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "| ServiceGlobal Start Id: " + cadusuario.id.ToString() + " descricao: " + cadusuario.descricao + " state: cadusuario.callbackGlobal null  versao: " + versao + " origem: " + origem);
                            }

                            // Users without a database name are kept only in memory. For the
                            // others the online date is persisted before managers are told; a
                            // failed write is logged by updateCadUsuarioDataOnline and does not
                            // stop the manager notification.
                            if (!String.IsNullOrEmpty(cadusuario.database)) updateCadUsuarioDataOnline(cadusuario.database, cadusuario.id, cadusuario.ultimaDataOnline);
                            // Broadcasts the refreshed user to all managers of the contract whose
                            // callback is Opened and clears the user's update flag.
                            EnviaCadUsuarioUpdateParaManager(cadusuario, cadusuario.idcliente);
                        }
                        else
                        {
                            // Reached when the entry is null, when its id differs from the
                            // requested one, or when the signature does not match; the last two
                            // cases produce the same message text.
                            if (cadusuario != null)
                            {
                                listaGlobalLoginLog.Add("ServiceGlobal cadusuario.id != idcadusuarioStart  Id: " + idcadusuario.ToString() + " cadusuario.id: " + cadusuario.id.ToString() + " descricao: " + cadusuario.descricao + " versao: " + versao + " origem: " + origem + "data: " + cadusuario.ultimaDataOnline);

                            }
                            else
                            {
                                listaGlobalLoginLog.Add("ServiceGlobal Start cadusuario null idcadcliente: " + idcadcliente.ToString() + " idcadusuario: " + idcadusuario.ToString() + " assinatura: " + assinatura + " + versao: " + versao + "origem: " + origem);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from the lookups, the callback capture or the state read end here;
                // the database and broadcast helpers catch and log their own. The entry goes to
                // listaGlobalLoginLog, not to listaErrosServiceGlobal.
                Console.WriteLine("ServiceGlobal StartUser Error: " + e.Message);
                listaGlobalLoginLog.Add("ServiceGlobal StartUser Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        //StartUserManager - login do manager receop o callback e a versão do manager
        void IServiceGlobal.StartUserManager(int idcadcliente, int idcadusuario, string versao)
        {
            // Manager login. The manager must already be in listaUsuarioManagerDic for the
            // contract, and only its id is checked, with no signature. The current session's
            // channel becomes callbackGlobal, which SendPulsoManager later rebinds when it is
            // neither Opened nor Created; managerOnline and countPulsoManager are not touched
            // here.
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null && cliente.listaUsuarioManagerDic.ContainsKey(idcadusuario))
                    {
                        CadUsuarioManager usuario = cliente.listaUsuarioManagerDic[idcadusuario];
                        if (usuario != null && usuario.id == idcadusuario)
                        {
                            usuario.versao = versao;
                            usuario.callbackGlobal = OperationContext.Current.GetCallbackChannel<IReceiveServiceGlobal>();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("IServiceGlobal StartUserManager Error: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal StartUserManager Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        //StartUserManagerWiewGlobal - abertura do monitoramento de tela manager callbackremoton
        void IServiceGlobal.StartUserManagerWiew(int idcadcliente, int idcadusuario)
        {
            // Opens a screen-monitoring session for a user. The channel is stored in
            // CallbackGlobalRemotoAtivo, leaving callbackGlobal untouched, and statusRemoto is
            // raised with its counter at zero. CheckUserStatusUsuario lowers statusRemoto again
            // after two sweeps in which countPulsoRemoto is not reset, and once
            // statusServiceGlobal is also false it drops CallbackGlobalRemotoAtivo.
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null && cliente.listaUsuariosDic.ContainsKey(idcadusuario))
                    {
                        CadUsuarioLista usuario = cliente.listaUsuariosDic[idcadusuario];
                        if (usuario != null && usuario.id == idcadusuario)
                        {
                            usuario.CallbackGlobalRemotoAtivo = OperationContext.Current.GetCallbackChannel<IReceiveServiceGlobal>();
                            usuario.statusRemoto = true;
                            usuario.countPulsoRemoto = 0;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("IServiceGlobal StartUserManagerWiew Error: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal StartUserManagerWiew Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        //UpdateUtil - atualizacão de informacaoes do pc do cliente
        void IServiceGlobal.UpdateUtil(int idcadcliente, int idcadusuario, string assinaturaLocal, int idcadUserDestinoAdm, Util utilMonitor)
        {
            // Receives the machine inventory a user's client sends. A matching signature is
            // required, and the call also counts as a pulse, keeping statusServiceGlobal on. The
            // report becomes utilMonitor, a field-by-field copy becomes utilDesktop for manager
            // snapshots, and a database row is written only when the network details differ from
            // the known baseline. A null report still refreshes the liveness fields but changes
            // nothing else.
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null && cliente.listaUsuariosDic.ContainsKey(idcadusuario))
                    {
                        CadUsuarioLista cadusuario = cliente.listaUsuariosDic[idcadusuario];
                        if (cadusuario != null && cadusuario.id == idcadusuario && cadusuario.assinatura.Equals(assinaturaLocal))
                        {
                            // Like SendPulso, an inventory report zeroes the counter
                            // CheckUserStatusUsuario raises, so a client reporting here stays
                            // online even between pulses.
                            cadusuario.statusServiceGlobal = true;
                            cadusuario.countPulsoServicoGlobal = 0;
                            if (utilMonitor != null)
                            {
                                cadusuario.ippublico = utilMonitor.ippublico;
                                // The ids on the incoming report are overwritten from the server's
                                // entry, so the row written below is keyed by the contract, user
                                // and information-row ids this server holds, not by ids the client
                                // supplied.
                                utilMonitor.idcadcliente = cadusuario.idcliente;
                                utilMonitor.idcadusuario = cadusuario.id;
                                utilMonitor.id = cadusuario.idcadinformacaoutil;
                                cadusuario.utilMonitor = utilMonitor;

                                if (cadusuario.utilMonitor != null && !String.IsNullOrEmpty(cadusuario.utilMonitor.ippublico)) cadusuario.ippublico = cadusuario.utilMonitor.ippublico;

                                //carrega informacao do desktop
                                cadusuario.utilDesktop = new UtilDesktop();
                                // utilDesktop is rebuilt on every call from the incoming report
                                // and is what the manager snapshots carry; its ids come from the
                                // values just stamped onto the report.
                                cadusuario.utilDesktop.idcadcliente = utilMonitor.idcadcliente;
                                cadusuario.utilDesktop.idcadusuario = utilMonitor.idcadusuario;
                                cadusuario.utilDesktop.id = utilMonitor.id;
                                cadusuario.utilDesktop.osbuildNumber = utilMonitor.osbuildNumber;
                                cadusuario.utilDesktop.osdescription = utilMonitor.osdescription;
                                cadusuario.utilDesktop.osbits = utilMonitor.osbits;
                                cadusuario.utilDesktop.version = utilMonitor.version;
                                cadusuario.utilDesktop.pontosombra = utilMonitor.pontosombra;
                                cadusuario.utilDesktop.nomecomputador = utilMonitor.nomecomputador;
                                cadusuario.utilDesktop.memoriainstalada = utilMonitor.memoriainstalada;
                                cadusuario.utilDesktop.memoriafree = utilMonitor.memoriafree;
                                cadusuario.utilDesktop.cpuname = utilMonitor.cpuname;
                                cadusuario.utilDesktop.cputype = utilMonitor.cputype;
                                cadusuario.utilDesktop.cpulogico = utilMonitor.cpulogico;
                                cadusuario.utilDesktop.cpucores = utilMonitor.cpucores;
                                cadusuario.utilDesktop.cpupercentage = utilMonitor.cpupercentage;
                                cadusuario.utilDesktop.ippublico = utilMonitor.ippublico;
                                cadusuario.utilDesktop.redegruporede = utilMonitor.redegruporede;
                                cadusuario.utilDesktop.redeiplocal = utilMonitor.redeiplocal;
                                cadusuario.utilDesktop.redemascara = utilMonitor.redemascara;
                                cadusuario.utilDesktop.redegateway = utilMonitor.redegateway;
                                cadusuario.utilDesktop.redeserverdns = utilMonitor.redeserverdns;
                                cadusuario.utilDesktop.redemacaddress = utilMonitor.redemacaddress;
                                cadusuario.utilDesktop.rdpPorta = utilMonitor.rdpPorta;
                                cadusuario.utilDesktop.tipoDispositivo = utilMonitor.tipoDispositivo;
                                cadusuario.utilDesktop.marcaDispositivo = utilMonitor.marcaDispositivo;
                                cadusuario.utilDesktop.modeloDispositivo = utilMonitor.modeloDispositivo;
                                cadusuario.utilDesktop.listaDiscos = utilMonitor.listaDiscos;

                                //fim desktop

                                //atualiza no banco de dados ip rdp rede
                                if (!String.IsNullOrEmpty(cadusuario.database))
                                {
                                    //Verifica se ip mudou
                                    if (cadusuario.utilHistoricoDb == null || cadusuario.utilHistoricoDb.ippublico != cadusuario.utilDesktop.ippublico 
                                        || cadusuario.utilHistoricoDb.rdpPorta != cadusuario.utilDesktop.rdpPorta 
                                        || cadusuario.utilHistoricoDb.redeiplocal != cadusuario.utilDesktop.redeiplocal)
                                    {
                                        // Writes only when there is no baseline or when public IP,
                                        // RDP port or local IP differ from it. Example: baseline
                                        // port 3389 and the client now reports 3390, so the port
                                        // test is true and a row is written. The returned id
                                        // replaces idcadinformacaoutil;
                                        // InsertUpdateCadInformacaoUtilBanco returns 0 when it
                                        // cannot connect or fails, and that 0 is what gets stored.
                                        cadusuario.idcadinformacaoutil = InsertUpdateCadInformacaoUtilBanco(cadusuario.database, utilMonitor);
                                    }
                                }

                                // The baseline is filled here only when it was empty, as for a
                                // user with no row loaded by preencheListaUsuarioServerUtil; an
                                // existing baseline is left as it is.
                                if (cadusuario.utilHistoricoDb == null)
                                {
                                    cadusuario.utilHistoricoDb = utilMonitor;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("IServiceGlobal Error - UpdateUtil: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal UpdateUtil Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        /// <summary>
        /// Liveness call from a user's client; no signature is checked, only that the id is known.
        /// It zeroes the counter CheckUserStatusUsuario raises, stores the version and the status
        /// values the client reports, and answers with ReceivePulso on the calling session's own
        /// channel. It then replaces callbackGlobal with that channel when the stored one is
        /// missing or no longer Opened, so a client whose first channel broke becomes reachable
        /// again after its next pulse.
        /// </summary>
        void IServiceGlobal.SendPulso(int idcadcliente, int idcadusuario, bool monitoramentotela, string version, string MiviTroUpdateVersion, int numeroEventosLogonFalha)
        {
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null && cliente.listaUsuariosDic.ContainsKey(idcadusuario))
                    {
                        CadUsuarioLista cadUsuario = cliente.listaUsuariosDic[idcadusuario];
                        if (cadUsuario != null && cadUsuario.id == idcadusuario)
                        {
                            cadUsuario.statusServiceGlobal = true;
                            cadUsuario.countPulsoServicoGlobal = 0;
                            // Counts pulses since StartUser zeroed it; it only appears in the
                            // set-offline log line and is wrapped a few lines below.
                            cadUsuario.countPulsoServicoGlobalVivo++;
                            cadUsuario.miviTroUpdateVersion = MiviTroUpdateVersion;
                            cadUsuario.monitoramentotela = monitoramentotela;
                            cadUsuario.numeroEventosLogonFalha = numeroEventosLogonFalha;

                            cadUsuario.versao = version;
                            // The reply goes to the current session's channel, not to
                            // callbackGlobal, so it reaches the sender even when the stored
                            // channel is faulted. If the send throws, the outer catch logs it and
                            // the rebind below is skipped for this pulse.
                            OperationContext.Current.GetCallbackChannel<IReceiveServiceGlobal>().ReceivePulso(idcadusuario);
                            // Wraps the counter: the pulse that takes it to 1001 sets it back to
                            // 0, so it stays within 0 to 1000.
                            if (cadUsuario.countPulsoServicoGlobalVivo > 1000) cadUsuario.countPulsoServicoGlobalVivo = 0;
                            try
                            {
                                //Logica para contornar erro do callback ser nulo
                                if (cadUsuario.callbackGlobal == null || (cadUsuario.callbackGlobal != null && ((ICommunicationObject)cadUsuario.callbackGlobal).State != CommunicationState.Opened))
                                {
                                    // Rebind: a null or non-Opened stored channel is swapped for
                                    // the one this pulse arrived on. Any exception here is written
                                    // to the pulse log without failing the rest of the call.
                                    cadUsuario.callbackGlobal = OperationContext.Current.GetCallbackChannel<IReceiveServiceGlobal>();
                                    listaGlobalPulsoLog.Add("LogServiceGlobal.log SendPulso ReceivePulso cadUsuario.callbackGlobal refeito null state Faulted: " + cadUsuario.descricao);
                                }
                            }
                            catch (Exception)
                            {
                                listaGlobalPulsoLog.Add("LogServiceGlobal.log SendPulso ReceivePulso Exception: " + cadUsuario.descricao);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal SendPulso Error: " + e.Message);
                listaGlobalPulsoLog.Add("ServiceGlobal SendPulso Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        //envia pulso para todos managers do grupo do
        void IServiceGlobal.SendPulsoManager(int idcadcliente, int idcadusuarioManager)
        {
            // Manager liveness call. It replies through the calling session's channel and rebinds
            // callbackGlobal when it is null or in a state other than Opened or Created, logging
            // the old state to listaErrosService first. It neither sets managerOnline nor resets
            // countPulsoManager, which CheckUserStatusUsuario advances.
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null && cliente.listaUsuarioManagerDic.ContainsKey(idcadusuarioManager))
                    {
                        CadUsuarioManager cadUsuarioManager = cliente.listaUsuarioManagerDic[idcadusuarioManager];
                        if (cadUsuarioManager != null && cadUsuarioManager.id == idcadusuarioManager)
                        {
                            OperationContext.Current.GetCallbackChannel<IReceiveServiceGlobal>().ReceivePulso(idcadusuarioManager);
                            // Created is accepted here as well as Opened, unlike SendPulso, which
                            // rebinds anything that is not Opened.
                            if (cadUsuarioManager.callbackGlobal == null || (cadUsuarioManager.callbackGlobal != null && ((ICommunicationObject)cadUsuarioManager.callbackGlobal).State != CommunicationState.Opened && ((ICommunicationObject)cadUsuarioManager.callbackGlobal).State != CommunicationState.Created))
                            {
                                try
                                {
                                    if (cadUsuarioManager.callbackGlobal != null)
                                    {
                                        listaErrosService.Add("LogServiceGlobal.log SendPulsoManager cadusuarioManager.callbackGlobal refeito != null: " + cadUsuarioManager.id.ToString() + " Nome: " + cadUsuarioManager.nome + " state: " + ((ICommunicationObject)cadUsuarioManager.callbackGlobal).State.ToString());
                                    }
                                    else
                                    {
                                        listaErrosService.Add("LogServiceGlobal.log SendPulsoManager cadusuarioManager.callbackGlobal refeito == null: " + cadUsuarioManager.id.ToString() + " Nome: " + cadUsuarioManager.nome);
                                    }
                                }
                                catch { }
                                // The rebind still happens when writing the log line failed,
                                // because the empty catch above swallows that failure.
                                cadUsuarioManager.callbackGlobal = OperationContext.Current.GetCallbackChannel<IReceiveServiceGlobal>();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal SendPulsoManager erro: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal SendPulsoManager Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        /// <summary>
        /// Forwards a manager's command to one user. It goes through only when the user's
        /// statusServiceGlobal is true and its callbackGlobal is Opened; otherwise the command is
        /// dropped with no log entry or reply. For $resetPc and $powerPc, when valueStr equals
        /// gravarLog$, a CadLog entry naming the manager is also written through
        /// Service.InsertCadLogBanco after the command is sent.
        /// </summary>
        public void SendComandoGlobal(int idcadcliente, string nomeUserManager, int idcadUserManager, int idcadUserDestino, string comando, string valueStr, string valueStrAux, int value2, int value3)
        {
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null && cliente.listaUsuariosDic.ContainsKey(idcadUserDestino))
                    {
                        CadUsuarioLista cadUser = cliente.listaUsuariosDic[idcadUserDestino];
                        if (cadUser != null && cadUser.statusServiceGlobal == true)
                        {
                            // The user's own id is compared again with the requested id, in
                            // addition to the dictionary key, before anything is sent.
                            if (cadUser.id == idcadUserDestino && cadUser.callbackGlobal != null && ((ICommunicationObject)cadUser.callbackGlobal).State == CommunicationState.Opened)
                            {
                                // The call to the client comes first, so a failure while writing
                                // the log below never holds back the command; an exception from
                                // this call skips the log write and is handled by the outer catch.
                                cadUser.callbackGlobal.ReceiveComandoGlobal(nomeUserManager, idcadUserManager, comando, valueStr, valueStrAux, value2, value3);
                                //Grava log Reset Pc e Power Pc
                                try
                                {
                                    if (!String.IsNullOrEmpty(comando) && (comando.Equals("$resetPc") || comando.Equals("$powerPc")))
                                    {
                                        // tipoAcao and descricaoAlteracao are chosen from the
                                        // command name; the enclosing test guarantees that exactly
                                        // one of the two branches below runs.
                                        string tipoAcao = null;
                                        string descricaoAlteracao = null;

                                        if (comando.Equals("$resetPc"))
                                        {
                                            descricaoAlteracao = "Reiniciou o Computador";
                                            tipoAcao = "tipo_reset_pc";
                                        }
                                        else if (comando.Equals("$powerPc"))
                                        {
                                            descricaoAlteracao = "Desligou o Computador";
                                            tipoAcao = "tipo_power_pc";
                                        }

                                        // The record is written only when the manager asked for it
                                        // through valueStr. Both dates are set to the send time in
                                        // year-month-day form, and Concluido starts as false.
                                        if (!String.IsNullOrEmpty(valueStr) && (valueStr.Equals("gravarLog$")))
                                        {
                                            CadLog newlog = new CadLog
                                            {
                                                Id = 0,
                                                Descricao = descricaoAlteracao,
                                                DataInicio = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                                                DataFim = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                                                TipoAcao = tipoAcao,
                                                IdCadUsuario = idcadUserDestino,
                                                IdUserManager = idcadUserManager,
                                                NomeConsultorRuning = nomeUserManager,
                                                Concluido = false
                                            };
                                            PrisaZa.Service.InsertCadLogBanco(idcadcliente, idcadUserDestino, nomeUserManager, newlog);
                                        }

                                    }
                                }
                                catch (Exception e)
                                {
                                    // A failed log write is only printed to the console and is not
                                    // added to any list; the command has already been delivered by
                                    // then.
                                    Console.WriteLine("ServiceGlobal SendComandoGlobal Grava CadLog erro: " + e.StackTrace);
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("IServiceGlobal SendComandoGlobal Erro: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal SendComandoGlobal Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        /// <summary>
        /// Routes a command either to a user (paraManagerCmd false) or to a manager (true), both
        /// looked up by idcadUserDestino in the matching dictionary. The target's callbackGlobal is
        /// used when it exists and is in any state but Faulted, so Created, Opening, Closing or
        /// Closed channels are attempted, and an exception from them ends in the catch.
        /// </summary>
        void IServiceGlobal.SendComandoGlobalCmd(int idcadcliente, string nomeUserManager, int idcadUserOrigem, int idcadUserDestino, string comando, string valueStr, string valueStrAux, int value2, int value3, bool paraManagerCmd)
        {
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (!paraManagerCmd)
                    {
                        if (cliente != null && cliente.listaUsuariosDic.ContainsKey(idcadUserDestino))
                        {
                            CadUsuarioLista usuario = cliente.listaUsuariosDic[idcadUserDestino];
                            if (usuario != null && usuario.id == idcadUserDestino)
                            {
                                if (usuario.callbackGlobal != null && ((ICommunicationObject)usuario.callbackGlobal).State != CommunicationState.Faulted)
                                {
                                    usuario.callbackGlobal.ReceiveComandoGlobalCmd(nomeUserManager, idcadUserOrigem, idcadUserDestino, comando, valueStr, valueStrAux, value2, value3);
                                }
                            }
                        }
                    }
                    else if (paraManagerCmd)
                    {
                        if (cliente != null && cliente.listaUsuarioManagerDic.ContainsKey(idcadUserDestino))
                        {
                            CadUsuarioManager usuario = cliente.listaUsuarioManagerDic[idcadUserDestino];
                            if (usuario != null && usuario.id == idcadUserDestino)
                            {
                                if (usuario.callbackGlobal != null && ((ICommunicationObject)usuario.callbackGlobal).State != CommunicationState.Faulted)
                                {
                                    // For a manager target the name passed on is the manager's own
                                    // stored name, not nomeUserManager from the caller; the user
                                    // branch passes nomeUserManager unchanged.
                                    usuario.callbackGlobal.ReceiveComandoGlobalCmd(usuario.nome, idcadUserOrigem, idcadUserDestino, comando, valueStr, valueStrAux, value2, value3);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("IServiceGlobal SendComandoCmd Erro: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal SendComandoCmd Erro: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        /// <summary>
        /// Pushes update files to a user whose reported version differs from versaoOne. Every file
        /// in the Update/MiviTro folder under the application base directory is read in full and
        /// sent with ReceiveCheckUpdateSistema on the user's callbackGlobal, at most one call per
        /// file. Until SetNumeroVersao runs, versaoOne is "0", so any version other than "0"
        /// triggers a push.
        /// </summary>
        void IServiceGlobal.CheckUpdateSistema(int idcadcliente, int idcadusuario, string versao)
        {
            try
            {
                if (!versaoOne.Equals(versao))
                {
                    // The folder is read before the user is looked up, so a missing folder raises
                    // DirectoryNotFoundException, which is logged to listaGlobalUpdateLog even for
                    // an unknown user.
                    string pathUpdate = AppDomain.CurrentDomain.BaseDirectory + "Update/MiviTro";
                    DirectoryInfo d = new DirectoryInfo(pathUpdate);
                    FileInfo[] Files = d.GetFiles();
                    FileInfo lastFile = null;
                    if(Files != null && Files.Count() > 0)
                    {
                          // The final entry in the order GetFiles returns is the one flagged as
                          // last; GetFiles does not promise a sort order. Example: files returned
                          // as a, b, c are sent with the flags false, false, true.
                          lastFile = Files.Last();
                    }
                    if (listClienteContrato.ContainsKey(idcadcliente))
                    {
                        CadClienteContrato cliente = listClienteContrato[idcadcliente];
                        if (cliente != null && cliente.listaUsuariosDic.ContainsKey(idcadusuario))
                        {
                            CadUsuarioLista cadusuario = cliente.listaUsuariosDic[idcadusuario];
                            // The user must already have a callbackGlobal. Its state is tested
                            // again before each file, since it may change between sends, and a
                            // file is skipped with an update-log line when the channel is not
                            // Opened.
                            if (cadusuario != null && cadusuario.id == idcadusuario && cadusuario.callbackGlobal != null)
                            {
                                foreach (FileInfo fi in Files)
                                {
                                    if (fi.Exists)
                                    {
                                        Boolean isFileLast = false;
                                        if (lastFile != null && fi.Equals(lastFile))
                                        {
                                            isFileLast = true;
                                        }
                                        try
                                        {
                                            // A file that reads as null or empty is skipped with
                                            // no message; if that is the last file, no call
                                            // carries the true flag. A read or send failure for
                                            // one file is logged and the loop carries on with the
                                            // next file.
                                            byte[] readByte = UtilDiversos.ConvertFileToByte(fi.Name, fi.FullName);
                                            if (readByte != null && readByte.Length > 0)
                                            {
                                                CadFileUpdate cadFileUpdate = new CadFileUpdate();
                                                cadFileUpdate.filename = fi.Name;
                                                cadFileUpdate.filelen = fi.Length;
                                                cadFileUpdate.filebyte = readByte;
                                                if (cadusuario.callbackGlobal != null && ((ICommunicationObject)cadusuario.callbackGlobal).State == CommunicationState.Opened)
                                                {
                                                    cadusuario.callbackGlobal.ReceiveCheckUpdateSistema(idcadusuario, cadFileUpdate, isFileLast);
                                                }
                                                else
                                                {
                                                    listaGlobalUpdateLog.Add("ServiceGlobal CheckUpdateSistema ReceiveCheckUpdateSistema state falha" + cadusuario.descricao);
                                                }
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            listaGlobalUpdateLog.Add("ServiceGlobal CheckUpdateSistema listaArquivos read file Error: User" + cadusuario.descricao + " - " + e.StackTrace);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("IServiceGlobal Error - CheckUpdateSistema: " + e.Message);
                listaGlobalUpdateLog.Add("ServiceGlobal CheckUpdateSistema Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        /// <summary>
        /// Same file push as CheckUpdateSistema, but for a user object already in hand, and only
        /// once SetNumeroVersao has run. Files that meet a channel not in the Opened state are
        /// skipped with no log line, and errors go to listaErrosServiceGlobal rather than the
        /// update log.
        /// </summary>
        private void CheckUpdateSistemaManualNoLogon(CadUsuarioLista cadUsuario, string versao)
        {
            try
            {
                if (setouVersoes && !versaoOne.Equals(versao))
                {
                    string pathUpdate = AppDomain.CurrentDomain.BaseDirectory + "Update/MiviTro";
                    DirectoryInfo d = new DirectoryInfo(pathUpdate);
                    FileInfo[] Files = d.GetFiles(); 
                    FileInfo lastFile = null;
                    if (Files != null && Files.Count() > 0)
                    {
                        // As in CheckUpdateSistema, the last element of the array returned by
                        // GetFiles is the one sent with the true flag.
                        lastFile = Files.Last();
                    }
                    if (cadUsuario != null && cadUsuario.callbackGlobal != null)
                    {
                        foreach (FileInfo fi in Files)
                        {
                            if (fi.Exists)
                            {
                                Boolean isFileLast = false;
                                if (lastFile != null && fi.Equals(lastFile))
                                {
                                    isFileLast = true;
                                }
                                try
                                {
                                    byte[] readByte = UtilDiversos.ConvertFileToByte(fi.Name, fi.FullName);
                                    if (readByte != null && readByte.Length > 0)
                                    {
                                        CadFileUpdate cadFileUpdate = new CadFileUpdate();
                                        cadFileUpdate.filename = fi.Name;
                                        cadFileUpdate.filelen = fi.Length;
                                        cadFileUpdate.filebyte = readByte;
                                        if (cadUsuario.callbackGlobal != null && ((ICommunicationObject)cadUsuario.callbackGlobal).State == CommunicationState.Opened)
                                        {
                                            cadUsuario.callbackGlobal.ReceiveCheckUpdateSistema(cadUsuario.id, cadFileUpdate, isFileLast);
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    listaErrosServiceGlobal.Add("ServiceGlobal CheckUpdateSistemaManualNoLogon Error: UserId" + cadUsuario.id.ToString() + " - " + e.StackTrace);
                                }
                            }
                            // This line sits inside the loop and outside the Exists test, so one
                            // entry is added to listaErrosServiceGlobal for each file in the
                            // folder.
                            listaErrosServiceGlobal.Add("ServiceGlobal CheckUpdateSistemaManualNoLogon Id: " + cadUsuario.id.ToString() + " trace: " + cadUsuario.descricao);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal CheckUpdateSistemaManualNoLogon Error: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal CheckUpdateSistemaManualNoLogon Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        /// <summary>
        /// Relays a user's process list to one manager. The sender must be known under the contract
        /// and carry the same contract id, and the manager is reached through its callback channel,
        /// not the callbackGlobal that StartUserManager sets, and only when that channel is Opened.
        /// When any lookup or check fails, the list is dropped with no reply.
        /// </summary>
        void IServiceGlobal.SendListaProcessoInformationIndividual(int idcadUserEmitente, int idcadcliente, int idcadUsuarioAdm, List<ProcessUtil> listaProcessUserPc)
        {
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null && cliente.listaUsuariosDic.ContainsKey(idcadUserEmitente))
                    {
                        CadUsuarioLista cadusuarioGlobal = cliente.listaUsuariosDic[idcadUserEmitente];
                        // The idcliente test rejects an entry filed under this contract whose own
                        // contract id is different.
                        if (cadusuarioGlobal != null && cadusuarioGlobal.id == idcadUserEmitente && cadusuarioGlobal.idcliente == idcadcliente)
                        {
                            if(cliente.listaUsuarioManagerDic.ContainsKey(idcadUsuarioAdm)){
                                CadUsuarioManager managerGlobal = cliente.listaUsuarioManagerDic[idcadUsuarioAdm];
                                if (managerGlobal != null && managerGlobal.id == idcadUsuarioAdm)
                                {
                                    if (managerGlobal.callback != null && ((ICommunicationObject)managerGlobal.callback).State == CommunicationState.Opened)
                                        managerGlobal.callback.ReturnListaProcessoInformationIndividual(cadusuarioGlobal.id, listaProcessUserPc);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal ListaProcessoInformationIndividual Erro: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal SendListaProcessoInformationIndividual Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        /// <summary>
        /// Same relay as the process list, for the list of services, calling
        /// ReturnListaServicesIndividual on the manager's callback after the same sender and
        /// manager checks.
        /// </summary>
        void IServiceGlobal.SendListaServicesIndividual(int idcadUserEmitente, int idcadcliente, int idcadUsuarioAdm, List<ServicesUtil> listaServicesUserPc)
        {
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null && cliente.listaUsuariosDic.ContainsKey(idcadUserEmitente))
                    {
                        CadUsuarioLista cadusuarioGlobal = cliente.listaUsuariosDic[idcadUserEmitente];
                        if (cadusuarioGlobal != null && cadusuarioGlobal.id == idcadUserEmitente && cadusuarioGlobal.idcliente == idcadcliente)
                        {
                            if (cliente.listaUsuarioManagerDic.ContainsKey(idcadUsuarioAdm))
                            {
                                CadUsuarioManager managerGlobal = cliente.listaUsuarioManagerDic[idcadUsuarioAdm];
                                if (managerGlobal != null && managerGlobal.id == idcadUsuarioAdm)
                                {
                                    if (managerGlobal.callback != null && ((ICommunicationObject)managerGlobal.callback).State == CommunicationState.Opened)
                                        managerGlobal.callback.ReturnListaServicesIndividual(cadusuarioGlobal.id, listaServicesUserPc);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal ListaProcessoInformationIndividual Erro: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal SendListaServicesIndividual Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }

        /// <summary>
        /// Relays a user's failed-logon events to one manager with the same checks as the process
        /// list. The manager receives the contract id and user id taken from the server's entries,
        /// not from the arguments.
        /// </summary>
        void IServiceGlobal.SendListaEventosLogonFalha(int idcadcliente, int idcadUserEmitente, int idcadUserDestinoAdm, List<EventoLogonFalha> listaEventosLogonFalha)
        {
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null && cliente.listaUsuariosDic.ContainsKey(idcadUserEmitente))
                    {
                        CadUsuarioLista cadusuarioGlobal = cliente.listaUsuariosDic[idcadUserEmitente];
                        if (cadusuarioGlobal != null && cadusuarioGlobal.id == idcadUserEmitente && cadusuarioGlobal.idcliente == idcadcliente)
                        {
                            if (cliente.listaUsuarioManagerDic.ContainsKey(idcadUserDestinoAdm))
                            {
                                CadUsuarioManager managerGlobal = cliente.listaUsuarioManagerDic[idcadUserDestinoAdm];
                                if (managerGlobal != null && managerGlobal.id == idcadUserDestinoAdm)
                                {
                                    if (managerGlobal.callback != null && ((ICommunicationObject)managerGlobal.callback).State == CommunicationState.Opened)
                                        managerGlobal.callback.ReceiveListaEventosLogonFalha(cadusuarioGlobal.idcliente, cadusuarioGlobal.id, managerGlobal.id, listaEventosLogonFalha);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal SendListaEventosLogonFalha Erro: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal SendListaEventosLogonFalha Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }

        /// <summary>
        /// Relays the user's operating-system accounts to a manager, with the same sender checks as
        /// the other relays; the manager receives the ids from the server's entries.
        /// </summary>
        void IServiceGlobal.SendListaUsuarioSistemOperacional(int idcadcliente, int idcadUserEmitente, int idCadUserDestino, List<UsuarioSistemOperacional> ListarUsuariosSistemaOperacional)
        {
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null && cliente.listaUsuariosDic.ContainsKey(idcadUserEmitente))
                    {
                        CadUsuarioLista cadusuarioGlobal = cliente.listaUsuariosDic[idcadUserEmitente];
                        if (cadusuarioGlobal != null && cadusuarioGlobal.id == idcadUserEmitente && cadusuarioGlobal.idcliente == idcadcliente)
                        {
                            // Unlike the other relays, the manager is read with the indexer and no
                            // ContainsKey test, so an unknown idCadUserDestino throws
                            // KeyNotFoundException, which the catch logs to
                            // listaErrosServiceGlobal.
                            CadUsuarioManager managerGlobal = cliente.listaUsuarioManagerDic[idCadUserDestino];
                            if (managerGlobal != null && managerGlobal.id == idCadUserDestino)
                            {
                                if (managerGlobal.callback != null && ((ICommunicationObject)managerGlobal.callback).State == CommunicationState.Opened)
                                    managerGlobal.callback.ReceiveListaUsuarioSistemOperacional(cadusuarioGlobal.idcliente, cadusuarioGlobal.id, idCadUserDestino, ListarUsuariosSistemaOperacional);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal SendListaUsuarioSistemOperacional Erro: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal SendListaUsuarioSistemOperacional Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        //preenche Lista ClienteContrato
        public List<CadClienteContrato> preencheListaClienteServer()
        {
            // Rebuilds the contract registry from the miviTro database and has to run before the
            // user and manager loaders, which fill the empty dictionaries it creates. It returns
            // the list read from the database, or null when the connection fails or an exception
            // occurs; in both of those cases listClienteContrato has already been replaced with an
            // empty dictionary.
            List<CadClienteContrato> listClienteContratoAux = null;
            try
            {
                listClienteContrato = new ConcurrentDictionary<int, CadClienteContrato>();
                // Four of the log lists start afresh on reload; the transfer and monitor-view
                // error lists and the event logs keep their contents.
                listaErrosService = new List<string>();
                listaErrosServiceGlobal = new List<string>();
                listaErroServiceRemoto = new List<string>();
                listaErrosConexaoBanco = new List<string>();
                ConexaoBanco conexaoBd = new ConexaoBanco();
                if (conexaoBd.conecta("miviTro")) {
                    listClienteContratoAux = conexaoBd.GetListaClientesServer();
                    if (listClienteContratoAux != null && listClienteContratoAux.Count > 0)
                    {
                        foreach (CadClienteContrato clienteContrato in listClienteContratoAux)
                        {
                            // Every contract gets new empty user and manager dictionaries, so
                            // users and managers, with their callbacks and counters, are absent
                            // until preencheListaUsuarioManager and preencheListaUsuarioServer run
                            // again.
                            clienteContrato.listaUsuarioManagerDic = new Dictionary<int, CadUsuarioManager>();
                            clienteContrato.listaUsuariosDic = new Dictionary<int, CadUsuarioLista>();
                            // TryAdd keeps the first contract when two rows share an id; the later
                            // one stays in the returned list but does not enter the registry.
                            listClienteContrato.TryAdd(clienteContrato.id, clienteContrato);
                        }
                    }
                    if (conexaoBd != null) conexaoBd.fechar_conexao();
                }
            }
            catch (Exception e) {
                Console.WriteLine("ServiceGlobal - preencheListaClienteServer: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal SendListaServicesIndividual Error: " + e.Message + " trace: " + e.StackTrace);
            }
            return listClienteContratoAux;
        }
        /*
        Preenche ListaUsuarioManager
        */
        public void preencheListaUsuarioManager()
        {
            // Loads managers from each contract's own database into a freshly created
            // listaUsuarioManagerDic, keeping only rows whose idcliente equals the contract id and
            // stamping them with that database name. One try wraps the whole loop, so an exception
            // for one contract, such as a duplicate manager id rejected by Add, stops the load for
            // every contract still to come.
            try
            {
                //Verifica se vai tem cliente adicionado CadClienteContrato
                foreach (KeyValuePair<int, CadClienteContrato> lista in listClienteContrato)
                {
                    //Recebe listagem de todos clientes
                    CadClienteContrato unCadClienteContrato = lista.Value;
                    // Contracts without a database name are skipped and keep whatever manager
                    // dictionary they already had.
                    if (unCadClienteContrato != null && !String.IsNullOrEmpty(unCadClienteContrato.database))
                    {
                        //limpa lista de usuario manager
                        unCadClienteContrato.listaUsuarioManagerDic = new Dictionary<int, CadUsuarioManager>();
                        // The dictionary was replaced before connecting, so a contract whose
                        // database cannot be reached ends up with no managers at all.
                        ConexaoBanco conexaoBd = new ConexaoBanco();
                        if (conexaoBd.conecta(unCadClienteContrato.database))
                        {
                            List<CadUsuarioManager> listaCadUsersManager = conexaoBd.GetListaUsuarioManager();
                            foreach (CadUsuarioManager cadUsuarioManager in listaCadUsersManager)
                            {
                                //Pertence ao banco de dados
                                if (unCadClienteContrato.id == cadUsuarioManager.idcliente)
                                {
                                    // Add throws ArgumentException on an id already present, which
                                    // ends the whole load through the outer catch.
                                    cadUsuarioManager.database = unCadClienteContrato.database;
                                    unCadClienteContrato.listaUsuarioManagerDic.Add(cadUsuarioManager.id, cadUsuarioManager);
                                }
                            }
                            if (conexaoBd != null) conexaoBd.fechar_conexao();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal - PreencheListaUsuarioServer: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal - PreencheListaUsuarioServer: " + e.Message);
            }
        }
        /// <summary>
        /// Loads users from each contract's database into listaUsuariosDic, which this method does
        /// not clear: it relies on preencheListaClienteServer having just created empty
        /// dictionaries. Run twice without that reset, Add meets ids already present, throws
        /// ArgumentException, and the shared try ends the load for every remaining contract.
        /// </summary>
        public void preencheListaUsuarioServer()
        {
            try
            {
                //Vrifica se tem cliente adicionado CadClienteContrato
                foreach (KeyValuePair<int, CadClienteContrato> lista in listClienteContrato)
                {
                    CadClienteContrato unCadClienteContrato = lista.Value;
                    if (unCadClienteContrato != null && !String.IsNullOrEmpty(unCadClienteContrato.database))
                    {
                        //preenche 
                        ConexaoBanco conexaoBd = new ConexaoBanco();
                        if (conexaoBd.conecta(unCadClienteContrato.database))
                        {
                            List<CadUsuarioLista> listaCadUsers = conexaoBd.GetListaUsuariosServer();
                            foreach (CadUsuarioLista user in listaCadUsers)
                            {
                                if (unCadClienteContrato.id == user.idcliente)
                                {
                                    // Each user gets the database name and empty collections for
                                    // open logs, processes, services, monitors and notes;
                                    // CheckUserStatusUsuario, for one, searches and removes from
                                    // listaCadLogAbertos.
                                    user.database = unCadClienteContrato.database;
                                    user.listaCadLogAbertos = new List<CadLog>();
                                    user.listaProcessUserPc = new List<ProcessUtil>();
                                    user.listaServicesUserPc = new List<ServicesUtil>();
                                    user.listaMonitores = new List<Monitores>();
                                    user.listaCadNotas = new List<CadNotas>();
                                    unCadClienteContrato.listaUsuariosDic.Add(user.id, user);
                                }
                            }
                            if (conexaoBd != null) conexaoBd.fechar_conexao();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal - PreencheListaUsuarioServer: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal - PreencheListaUsuarioServer: " + e.Message);
            }
        }

        public void preencheListaUsuarioServerUtil()
        {
            try
            {
                // Loads each user's stored machine snapshot as the baseline UpdateUtil compares
                // against, so it has to run after preencheListaUsuarioServer. One connection per
                // contract serves all of its users, and only users whose contract id and database
                // name match the contract are read.
                foreach (KeyValuePair<int, CadClienteContrato> lista in listClienteContrato)
                {
                    //recupera lista de cada cliente
                    CadClienteContrato unCadClienteContrato = lista.Value;
                    //verifica se database exite no cliente da listagem
                    if (unCadClienteContrato != null && !String.IsNullOrEmpty(unCadClienteContrato.database))
                    {
                        //preenche lista cliente database
                        ConexaoBanco conexaoBd = new ConexaoBanco();
                        //abre conexcao cliente database
                        if (conexaoBd.conecta(unCadClienteContrato.database))
                        {
                            //listagem de todos usuarios cliente
                            foreach(KeyValuePair<int, CadUsuarioLista> listaUsuarios in unCadClienteContrato.listaUsuariosDic)
                            {
                                //verifica se eh cliente da unCadClienteContrato
                                if(unCadClienteContrato.id ==  listaUsuarios.Value.idcliente && listaUsuarios.Value.database.Equals(unCadClienteContrato.database))
                                {
                                    // utilMonitor starts as the loaded baseline; the first
                                    // UpdateUtil assigns the client's new report to utilMonitor
                                    // and leaves utilHistoricoDb as loaded here.
                                    listaUsuarios.Value.utilHistoricoDb = conexaoBd.GetCadInformacaoUtil(listaUsuarios.Value.id);
                                    listaUsuarios.Value.utilMonitor = listaUsuarios.Value.utilHistoricoDb;
                                }
                            }
                            if(conexaoBd != null) conexaoBd.fechar_conexao();
                        }
                    }
                }
            }
            catch(Exception e)
            {
                Console.WriteLine("ServiceGlobal - preencheListaUsuarioServerUtil: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal preencheListaUsuarioServerUtil Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        //Logs and Errors
        public List<String> GetListaLogErros(String serviceName)
        {
            // Returns one error list chosen by name. A list with more than 200 entries yields only
            // its newest 100; up to 200 yields all of them. Example: 250 entries gives Skip(150),
            // entries 151 to 250. An unknown name yields an empty list, and a null name throws
            // inside the try, is logged, and also returns an empty list.
            List<String> listaErros = new List<string>();
            try
            {
                if (serviceName.Equals("service"))
                {
                    if(listaErrosService != null && listaErrosService.Count > 200)
                    {
                        foreach (String erros in listaErrosService.Skip(listaErrosService.Count - 100))
                        {
                            listaErros.Add(erros);
                        }
                    }
                    else
                    {
                        // ToList makes a new list, so the result does not change with later
                        // appends or when ClearListaLogErros replaces the field.
                        listaErros = listaErrosService.ToList();
                    }
                }
                else if (serviceName.Equals("serviceMonitorView"))
                {
                    if(listaErroServiceMonitorView != null && listaErroServiceMonitorView.Count > 200)
                    {
                        foreach (string erros in listaErroServiceMonitorView.Skip(listaErroServiceMonitorView.Count - 100))
                        {
                            listaErros.Add(erros);
                        }
                    }
                    else
                    {
                        listaErros = listaErroServiceMonitorView.ToList();
                    }
                }
                else if (serviceName.Equals("serviceGlobal"))
                {
                    if(listaErrosServiceGlobal != null && listaErrosServiceGlobal.Count > 200)
                    {
                        foreach (String erros in listaErrosServiceGlobal.Skip(listaErrosServiceGlobal.Count - 100))
                        {
                            listaErros.Add(erros);
                        }
                    }
                    else
                    {
                        listaErros = listaErrosServiceGlobal.ToList();
                    }
                   
                }
                else if (serviceName.Equals("serviceRemoto"))
                {
                    if(listaErroServiceRemoto != null && listaErroServiceRemoto.Count > 200)
                    {
                        foreach (String erros in listaErroServiceRemoto.Skip(listaErroServiceRemoto.Count - 100))
                        {
                            listaErros.Add(erros);
                        }

                    }
                    else
                    {
                        listaErros = listaErroServiceRemoto.ToList();
                    }
                }
                else if (serviceName.Equals("serviceTransfer"))
                {
                    if(listaErrosServiceTransfer != null && listaErrosServiceTransfer.Count > 200)
                    {
                        foreach (String erros in listaErrosServiceTransfer.Skip(listaErrosServiceTransfer.Count - 100))
                        {
                            listaErros.Add(erros);
                        }
                    }
                    else
                    {
                        listaErros = listaErrosServiceTransfer.ToList();
                    }
                }
                else if (serviceName.Equals("conexaoBanco"))
                {
                    if(listaErrosConexaoBanco != null && listaErrosConexaoBanco.Count > 200)
                    {
                        foreach (String erros in listaErrosConexaoBanco.Skip(listaErrosConexaoBanco.Count - 100))
                        {
                            listaErros.Add(erros);
                        }
                    }
                    else
                    {
                        listaErros = listaErrosConexaoBanco.ToList();
                    }
                }
            }
            catch(Exception e)
            {
                Console.WriteLine("ServiceGlobal - GetListaLogErros: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal GetListaLogErros Error: " + e.Message + " trace: " + e.StackTrace);
            }
            return listaErros;
        }
        //limpa lista de logs
        public void ClearListaLogErros(String serviceName, Boolean limpezaAutomatica)
        {
            // The work runs in Task.Run and the method returns before any list is touched. The
            // catch here only sees failures to start the task; an exception inside the task is not
            // caught by this handler.
            try
            {
                Task.Run(() =>
                {
                    int count = 0;
                    //Limpa lista automaticamente
                    if (limpezaAutomatica)
                    {
                        // Automatic mode ignores serviceName and checks all ten lists; one with
                        // more than 500 entries is replaced by a new list holding a single line
                        // with the old count. Example: listaGlobalPulsoLog at 612 entries becomes
                        // a one-line list reading Itens deletados: 612 after a timestamp.
                        if (listaErrosService.Count > 500)
                        {
                            count = listaErrosService.Count;
                            listaErrosService = new List<string>();
                            listaErrosService.Add(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "| Service Itens deletados: " + count.ToString());
                        }

                        if (listaErrosServiceGlobal.Count > 500)
                        {
                            count = listaErrosServiceGlobal.Count;
                            listaErrosServiceGlobal = new List<string>();
                            listaErrosServiceGlobal.Add(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "| ServiceGlobal Itens deletados: " + count.ToString());
                        }

                        if (listaErroServiceRemoto.Count > 500)
                        {
                            count = listaErroServiceRemoto.Count;
                            listaErroServiceRemoto = new List<string>();
                            listaErroServiceRemoto.Add(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "| ServiceRemoto Itens deletados: " + count.ToString());
                        }

                        if(listaErroServiceMonitorView.Count > 500)
                        {
                            count = listaErroServiceMonitorView.Count;
                            listaErroServiceMonitorView = new List<string>();
                            listaErroServiceMonitorView.Add(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "| ServiceMonitorView Itens deletados: " + count.ToString());
                        }

                        if (listaErrosServiceTransfer.Count > 500)
                        {
                            count = listaErrosServiceTransfer.Count;
                            listaErrosServiceTransfer = new List<string>();
                            listaErrosServiceTransfer.Add(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "| ServiceTransfer Itens deletados: " + count.ToString());
                        }

                        if (listaErrosConexaoBanco.Count > 500)
                        {
                            count = listaErrosConexaoBanco.Count;
                            listaErrosConexaoBanco = new List<string>();
                            listaErrosConexaoBanco.Add(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "| ServiceBanco Itens deletados: " + count.ToString());
                        }

                        if (listaGlobalLoginLog.Count > 500)
                        {
                            count = listaGlobalLoginLog.Count;
                            listaGlobalLoginLog = new List<string>();
                            listaGlobalLoginLog.Add(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "| GlobalLoginErro Itens deletados: " + count.ToString());
                        }

                        if (listaGlobalPulsoLog.Count > 500)
                        {
                            count = listaGlobalPulsoLog.Count;
                            listaGlobalPulsoLog = new List<string>();
                            listaGlobalPulsoLog.Add(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "| GlobalPultoItens deletados: " + count.ToString());
                        }

                        if (listaGlobalUpdateLog.Count > 500)
                        {
                            count = listaGlobalUpdateLog.Count;
                            listaGlobalUpdateLog = new List<string>();
                            listaGlobalUpdateLog.Add(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "| GlobalUpdateErro Itens deletados: " + count.ToString());
                        }

                        if (listaGlobalSetOffLog.Count > 500)
                        {
                            count = listaGlobalSetOffLog.Count;
                            listaGlobalSetOffLog = new List<string>();
                            listaGlobalSetOffLog.Add(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "| GlobalSefOffItens deletados: " + count.ToString());
                        }
                    }
                    else if (!limpezaAutomatica)
                    {
                        // Manual mode clears one list by name. The names for the global lists
                        // differ from GetListaLogErros: global_falha clears
                        // listaErrosServiceGlobal, and global_login, global_pulso, global_setoff
                        // and global_update clear the event logs, while serviceGlobal matches
                        // nothing. Clear also empties the previous instance, so any other holder
                        // of it sees it empty, before a new list is assigned. An unknown name does
                        // nothing.
                        if (serviceName.Equals("service"))
                        {
                            listaErrosService.Clear();
                            listaErrosService = new List<string>();
                        }
                        else if (serviceName.Equals("serviceMonitorView"))
                        {
                            listaErroServiceMonitorView.Clear();
                            listaErroServiceMonitorView = new List<string>();
                        }
                        else if (serviceName.Equals("serviceRemoto"))
                        {
                            listaErroServiceRemoto.Clear();
                            listaErroServiceRemoto = new List<string>();
                        }
                        else if (serviceName.Equals("serviceTransfer"))
                        {
                            listaErrosServiceTransfer.Clear();
                            listaErrosServiceTransfer = new List<string>();
                        }
                        else if (serviceName.Equals("conexaoBanco"))
                        {
                            listaErrosConexaoBanco.Clear();
                            listaErrosConexaoBanco = new List<string>();
                        }
                        else if (serviceName.Equals("global_falha"))
                        {
                            listaErrosServiceGlobal.Clear();
                            listaErrosServiceGlobal = new List<string>();
                        }
                        else if (serviceName.Equals("global_login"))
                        {
                            listaGlobalLoginLog.Clear();
                            listaGlobalLoginLog = new List<string>();
                        }
                        else if (serviceName.Equals("global_pulso"))
                        {
                            listaGlobalPulsoLog.Clear();
                            listaGlobalPulsoLog = new List<string>();
                        }
                        else if (serviceName.Equals("global_setoff"))
                        {
                            listaGlobalSetOffLog.Clear();
                            listaGlobalSetOffLog = new List<string>();
                        }
                        else if (serviceName.Equals("global_update"))
                        {
                            listaGlobalUpdateLog.Clear();
                            listaGlobalUpdateLog = new List<string>();
                        }
                    }
                });
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal ClearListaLogErros Erro: " + e.Message);
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogServer.txt", "ServiceGlobal ClearListaLogErros Erro: " + e.Message + " trace: " + e.StackTrace + " - " + DateTime.Now.ToString() + Environment.NewLine);
                listaErrosServiceGlobal.Add("ServiceGlobal ClearListaLogErros Erro: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        public List<String> GetListaLogGlobalTabInternoLog(String listaName)
        {
            // Reads one event list by the names login, pulso, update, falha and setoff, with the
            // same rule as GetListaLogErros: more than 200 entries returns the newest 100,
            // otherwise all of them; falha reads listaErrosServiceGlobal. The comparison uses ==,
            // so a null or unknown name returns an empty list without error.
            List<String> listaLog = new List<string>();
            try
            {
                if (listaName == "login")
                {
                    if(listaGlobalLoginLog != null && listaGlobalLoginLog.Count > 200)
                    {
                        foreach (String log in listaGlobalLoginLog.Skip(listaGlobalLoginLog.Count - 100))
                        {
                            listaLog.Add(log);
                        }
                    }
                    else
                    {
                        listaLog = listaGlobalLoginLog.ToList();
                    }
                }
                else if (listaName == "pulso")
                {
                    if (listaGlobalPulsoLog != null && listaGlobalPulsoLog.Count > 200)
                    {
                        foreach (String log in listaGlobalPulsoLog.Skip(listaGlobalPulsoLog.Count - 100))
                        {
                            listaLog.Add(log);
                        }
                    }
                    else
                    {
                        listaLog = listaGlobalPulsoLog.ToList();
                    }
                }
                else if (listaName == "update")
                {
                    if(listaGlobalUpdateLog != null && listaGlobalUpdateLog.Count > 200)
                    {
                        foreach (String log in listaGlobalUpdateLog.Skip(listaGlobalUpdateLog.Count - 100))
                        {
                            listaLog.Add(log);
                        }
                    }
                    else
                    {
                        listaLog = listaGlobalUpdateLog.ToList();
                    }
                    
                }
                else if (listaName == "falha")
                {
                    if(listaErrosServiceGlobal != null && listaErrosServiceGlobal.Count > 200)
                    {
                        foreach (String log in listaErrosServiceGlobal.Skip(listaErrosServiceGlobal.Count - 100))
                        {
                            listaLog.Add(log);
                        }
                    }
                    else
                    {
                        listaLog = listaErrosServiceGlobal.ToList();
                    }
                }
                else if (listaName == "setoff")
                {
                    if(listaGlobalSetOffLog != null && listaGlobalSetOffLog.Count > 200)
                    {
                        foreach (String log in listaGlobalSetOffLog.Skip(listaGlobalSetOffLog.Count - 100))
                        {
                            listaLog.Add(log);
                        }
                    }
                    else
                    {
                        listaLog = listaGlobalSetOffLog.ToList();
                    }
                }
            }
            catch(Exception e)
            {
                Console.WriteLine("ServiceGlobal - GetListaLogGlobalTabInternaErro: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal GetListaLogGlobalTabInternaErro Error: " + e.Message + " trace: " + e.StackTrace);
            }
            
            return listaLog;
        }
        //area adm
        public void CheckVersao(int idcadcliente, int id_cadusuario, string versaoatual)
        {
            // Asks one user's client to check its version by sending the command checkUpdate$ with
            // versaoOne as valueStr, no manager name and manager id 0. The user must have a
            // positive id, belong to the contract and have an Opened callbackGlobal; otherwise
            // nothing is sent.
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null && cliente.listaUsuariosDic.ContainsKey(id_cadusuario))
                    {
                        CadUsuarioLista cadusuario = cliente.listaUsuariosDic[id_cadusuario];
                        if (cadusuario != null && id_cadusuario > 0)
                        {
                            if (cadusuario.idcliente == idcadcliente && cadusuario.id == id_cadusuario &&
                                cadusuario.callbackGlobal != null && ((ICommunicationObject)cadusuario.callbackGlobal).State == CommunicationState.Opened)
                            {
                                cadusuario.callbackGlobal.ReceiveComandoGlobal(null, 0, "checkUpdate$", versaoOne, null, 0, 0);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal Error - getListClientesServer: " + e.Message + " trace: " + e.StackTrace);
                listaErrosServiceGlobal.Add("ServiceGlobal CheckVersao Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        public void ResetPC(int idcadcliente, int id_cadusuario)
        {
            // Sends $resetPc to one user on behalf of adm_server with manager id 0. Unlike
            // SendComandoGlobal, it accepts any channel state except Faulted and writes no CadLog
            // entry; the user must still be flagged online through statusServiceGlobal.
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null && cliente.listaUsuariosDic.ContainsKey(id_cadusuario))
                    {
                        CadUsuarioLista cadusuario = cliente.listaUsuariosDic[id_cadusuario];
                        if (cadusuario != null && id_cadusuario > 0)
                        {
                            //verifica ses usuario esta conectado
                            if (cadusuario.idcliente == idcadcliente && cadusuario.id == id_cadusuario && cadusuario.callbackGlobal != null && ((ICommunicationObject)cadusuario.callbackGlobal).State != CommunicationState.Faulted && cadusuario.statusServiceGlobal)
                            {
                                //informa para o user reset
                                cadusuario.callbackGlobal.ReceiveComandoGlobal("adm_server", 0, "$resetPc", null, null, 0, 0);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal Error - ResetPC: " + e.Message + " trace: " + e.StackTrace);
                listaErrosServiceGlobal.Add("ServiceGlobal ResetPC Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        #region Metodos
        private Boolean updateCadUsuarioDataIpVersao(String database, int idcadusuario, String dataOnline, String ipPublico, String versao)
        {
            // Persists the offline time, public IP and version of a user in its contract's
            // database. Returns false when the connection fails, when the id is not positive, or
            // when an exception occurs, which is also logged; otherwise returns what ConexaoBanco
            // reports.
            Boolean retorno = false;
            try
            {
                ConexaoBanco conn = new ConexaoBanco();
                if (conn.conecta(database))
                {
                    if (idcadusuario > 0)
                        retorno = conn.updateCadUsuarioDataIpVersao(idcadusuario, dataOnline, ipPublico, versao);
                    if (conn != null) conn.fechar_conexao();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Service - updateCadUsuarioDataIpVersao: " + e.Message + " trace: " + e.StackTrace);
                listaErrosServiceGlobal.Add("ServiceGlobal updateCadUsuarioDataIpVersao Error: " + e.Message + " trace: " + e.StackTrace);
                return false;
            }
            return retorno;
        }
        //others
        public List<CadUsuarioManager> getListUsuarioManager(int idcadcliente)
        {
            // Returns the managers of one contract whose own idcliente matches it; the list holds
            // the registry's own objects, not copies. An unknown contract gives an empty list, and
            // the dictionary is copied with ToList before the loop runs.
            List<CadUsuarioManager> cadusuariosManager = new List<CadUsuarioManager>();
            try
            {
                //faz varredura em todos clientes e seus usurios
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato clienteContrato = listClienteContrato[idcadcliente];
                    if (clienteContrato != null)
                    {
                        foreach (KeyValuePair<int, CadUsuarioManager> lista in clienteContrato.listaUsuarioManagerDic.ToList())
                        {
                            CadUsuarioManager cadUsuarioManager = lista.Value;
                            //verifica se cadastro pertence de createrby manager 
                            if (cadUsuarioManager.idcliente == idcadcliente)
                                cadusuariosManager.Add(cadUsuarioManager);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal Error - getListUsuarioManager: " + e.Message + " trace: " + e.StackTrace);
                listaErrosServiceGlobal.Add("ServiceGlobal getListUsuarioManager Error: " + e.Message + " trace: " + e.StackTrace);
            }

            return cadusuariosManager;
        }
        
        public List<CadUsuarioLista> getListClientesServerAndCheck(int idcadcliente)
        {
            // Collects a contract's users on a thread-pool task and waits up to 30 seconds for it.
            // On timeout it returns null while the task keeps running; an unknown contract gives
            // an empty list, so a caller can tell the two cases apart. An exception inside the
            // task is written to LogServer.txt and the console, and the users gathered before it
            // are returned.
            Task<List<CadUsuarioLista>> task = Task.Run<List<CadUsuarioLista>>(() =>
            {
                
                List<CadUsuarioLista> cadusuariosServer = new List<CadUsuarioLista>();
                try
                {
                    if (listClienteContrato.ContainsKey(idcadcliente))
                    {
                        CadClienteContrato clienteContrato = listClienteContrato[idcadcliente];
                        if (clienteContrato != null)
                        {
                            foreach (KeyValuePair<int, CadUsuarioLista> lista in clienteContrato.listaUsuariosDic.ToList())
                            {
                                CadUsuarioLista cadUsuario = lista.Value;
                                if (cadUsuario.idcliente == idcadcliente)
                                {
                                    cadusuariosServer.Add(cadUsuario);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("ServiceGlobal getListClientesServerAndCheck Erro: " + e.Message + " trace: " + e.StackTrace);
                    File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogServer.txt", "ServiceGlobal getListClientesServerAndCheck Erro: " + e.Message + " trace: " + e.StackTrace + " - " + DateTime.Now.ToString() + Environment.NewLine);
                }

                return cadusuariosServer;
            });
            List<CadUsuarioLista> listaUsuarios;

            // O método Wait recebe um TimeSpan como argumento e se o tempo for ultrapassado ele retorna false
            if (task.Wait(TimeSpan.FromSeconds(30)))
            {
                // Execução concluída em menos de 30 segundos
                listaUsuarios = task.Result;
            }
            else
            {
                // Execução tomou mais de 30 segundos, retorna null
                Console.WriteLine("Timeout atingido. Retornando null.");
                // The task is not cancelled here; it finishes in the background and its result is
                // discarded.
                listaUsuarios = null;
            }

            return listaUsuarios;
            

        }
        /// <summary>
        /// One sweep of the liveness check for one contract; each call is a tick, and the work runs
        /// in Task.Run, so the method returns at once. Each active user status has a counter that
        /// this sweep raises and a matching pulse call resets: global service, remote, remote
        /// running, file host, transfer, monitor view and monitor-view running each drop on their
        /// second tick without a reset. A manager's managerOnline drops on its fourth tick, and
        /// users whose update flag ends up true are broadcast to the managers.
        /// </summary>
        public void CheckUserStatusUsuario(int idcadcliente)
        {
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    Task.Run(() =>
                    {
                        CadClienteContrato clienteContrato = listClienteContrato[idcadcliente];
                        CadUsuarioLista cadusuario;

                        if (clienteContrato != null)
                        {
                            foreach (KeyValuePair<int, CadUsuarioLista> lista in clienteContrato.listaUsuariosDic.ToList())
                            {
                                // Each user has its own try, so one user's failure is logged as
                                // cod002 and the sweep goes on with the next user.
                                try
                                {
                                    
                                    cadusuario = lista.Value;
                                    if (cadusuario.statusServiceGlobal == true)
                                    {
                                        cadusuario.countPulsoServicoGlobal++;
                                        // Threshold of two ticks: a pulse sets the counter to 0,
                                        // the next sweep makes it 1, the one after makes it 2 and
                                        // the user is set offline. A pulse between sweeps starts
                                        // the count again.
                                        if (cadusuario.countPulsoServicoGlobal >= 2)
                                        {
                                            cadusuario.statusServiceGlobal = false;
                                            cadusuario.countPulsoServicoGlobal = 0;
                                            try
                                            {
                                                // The offline time, the public IP and the version
                                                // are written to the database; the IP from the
                                                // latest inventory report is used when it has one,
                                                // otherwise the ippublico field.
                                                cadusuario.ultimaDataOnline = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                                                listaGlobalSetOffLog.Add("ServiceGlobal CheckUserStatusUsuario SetOff descricao: " + cadusuario.descricao + " countPulsoServicoGlobal: " + cadusuario.countPulsoServicoGlobal + " countPulsoServicoGlobalVivo: " + cadusuario.countPulsoServicoGlobalVivo + " ultimaDataOnline: " + cadusuario.ultimaDataOnline);
                                                if (cadusuario.utilMonitor != null && !String.IsNullOrEmpty(cadusuario.utilMonitor.ippublico))
                                                {
                                                    updateCadUsuarioDataIpVersao(cadusuario.database, cadusuario.id, cadusuario.ultimaDataOnline, cadusuario.utilMonitor.ippublico, cadusuario.versao);
                                                }
                                                else
                                                {
                                                    updateCadUsuarioDataIpVersao(cadusuario.database, cadusuario.id, cadusuario.ultimaDataOnline, cadusuario.ippublico, cadusuario.versao);
                                                }

                                                if (cadusuario.utilMonitor != null && !String.IsNullOrEmpty(cadusuario.utilMonitor.ippublico))
                                                {
                                                    updateCadUsuarioDataIpVersao(cadusuario.database, cadusuario.id, cadusuario.ultimaDataOnline, cadusuario.utilMonitor.ippublico, cadusuario.versao);
                                                }


                                                // update marks the user for the manager broadcast at
                                                // the end of this user's pass;
                                                // EnviaCadUsuarioUpdateParaManager clears it once it
                                                // runs to completion.
                                                cadusuario.update = true; // Manager
                                            }
                                            catch (Exception e)
                                            {
                                                Console.WriteLine("ServiceGlobal Error001 - CheckUserStatusUsuario: " + e.Message);
                                                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogServer.txt", "ServiceGlobal CheckUserStatusUsuario foreach erro: " + e.Message + " trace: " + e.StackTrace + " - " + DateTime.Now.ToString() + Environment.NewLine);
                                                listaErrosServiceGlobal.Add("ServiceGlobal CheckUserStatusUsuario Error cod001: " + e.Message + " trace: " + e.StackTrace);
                                            }
                                        }

                                    }
                                    // When both the global service and the remote session are off,
                                    // every remote, transfer and monitor-view channel reference is
                                    // dropped, and statusRemoto, statusRemotoRuning,
                                    // statusRemoteFileHost, statusTransferHost and
                                    // statusMonitorView go false with their counters at 0. This
                                    // runs on each sweep for such a user, and a user set offline
                                    // just above lands here in the same sweep when statusRemoto
                                    // was already false. The channels are only dereferenced here,
                                    // not closed.
                                    if (cadusuario.statusServiceGlobal == false && cadusuario.statusRemoto == false)
                                    {
                                        //Todas as variaveis de remoto
                                        cadusuario.countPulsoRemoto = 0;
                                        cadusuario.statusRemoto = false;
                                        cadusuario.CallbackRemoto = null;
                                        cadusuario.CallbackRemotoAtivo = null;
                                        cadusuario.CallbackGlobalRemotoAtivo = null;
                                        cadusuario.CallbackMonitorView = null;
                                        cadusuario.CallbackRemotoAtivoAux = null;
                                        cadusuario.CallbackRemotoAtivoFile = null;
                                        cadusuario.CallbackTransfer = null;
                                        cadusuario.CallbackTransferView = null;
                                        cadusuario.countPulsoRemotoRuning = 0;
                                        cadusuario.statusRemotoRuning = false;
                                        cadusuario.countPulsoRemoteFileHost = 0;
                                        cadusuario.statusRemoteFileHost = false;
                                        cadusuario.countPulsoHostTransfer = 0;
                                        cadusuario.statusTransferHost = false;
                                        cadusuario.countPulsoMonitorView = 0;
                                        cadusuario.statusMonitorView = false;
                                    }
                                    else
                                    {
                                        //verifica se existe  usuario com statusRemoto = true
                                        if (cadusuario.statusRemoto == true)
                                        {
                                            // These checks run only while the global service or
                                            // the remote session is still on. The remote session
                                            // ends on its second tick without a reset, and the
                                            // manager broadcast is requested. statusRemotoRuning
                                            // is lowered here directly, so the running block below
                                            // finds it false and does not act in this sweep.
                                            cadusuario.countPulsoRemoto++;
                                            if (cadusuario.countPulsoRemoto >= 2)
                                            {
                                                cadusuario.countPulsoRemoto = 0;
                                                cadusuario.statusRemoto = false;
                                                cadusuario.update = true; // Manager
                                                //Desliga Helper do usurio
                                                cadusuario.statusRemotoRuning = false;
                                                try
                                                {
                                                    listaGlobalSetOffLog.Add("ServiceGlobal CheckUserStatusUsuario REMOTO SetOff descricao: " + cadusuario.descricao + " countPulsoRemoto: " + cadusuario.countPulsoRemoto + " DateNow: " + DateTime.Now.ToString());
                                                    if (cadusuario.CallbackRemoto != null)
                                                    {
                                                        try
                                                        {
                                                            ICommunicationObject callbackRemotoAux = cadusuario.CallbackRemoto as ICommunicationObject;
                                                            if (callbackRemotoAux != null)
                                                            {
                                                                if (callbackRemotoAux.State != CommunicationState.Closed && callbackRemotoAux.State != CommunicationState.Faulted)
                                                                {
                                                                    try
                                                                    {
                                                                        // Close runs on its own task and gets 10 seconds; if
                                                                        // it has not finished by then, or it throws, Abort
                                                                        // tears the channel down. A channel already Closed
                                                                        // or Faulted goes straight to Abort. The reference
                                                                        // stays on the user until a sweep finds both
                                                                        // statuses false. The file, transfer and
                                                                        // monitor-view blocks below repeat this pattern.
                                                                        var closeTask = Task.Run(() => callbackRemotoAux.Close());
                                                                        if (!closeTask.Wait(TimeSpan.FromSeconds(10)))
                                                                        {
                                                                            callbackRemotoAux.Abort();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                        callbackRemotoAux.Abort();
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    callbackRemotoAux.Abort(); // Garante que está fechado
                                                                }
                                                            }
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogServer.txt", "ServiceGlobal CheckUserStatusUsuario Exception REMOTO SetOff Erro: " + e.Message + " trace: " + e.StackTrace + " - " + DateTime.Now.ToString() + Environment.NewLine);
                                                            listaGlobalSetOffLog.Add("ServiceGlobal CheckUserStatusUsuario Exception REMOTO SetOff descricao: " + e.StackTrace + " DateNow: " + DateTime.Now.ToString());
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogServer.txt", "ServiceGlobal CheckUserStatusUsuario countPulsoRemoto > 2 callback.Close erro: " + ex.Message + " trace: " + ex.StackTrace + " - " + DateTime.Now.ToString() + Environment.NewLine);
                                                    Console.WriteLine("ServiceGlobal CheckUserStatusUsuario countPulsoRemoto > 2 callback.Close Erro: " + ex.Message);
                                                    listaGlobalSetOffLog.Add("ServiceGlobal CheckUserStatusUsuario countPulsoRemoto > 2 callback.Close Erro: " + ex.Message + " trace: " + ex.StackTrace);
                                                }
                                            }
                                        }
                                        //verifica se existe usuario com statusremotoRuning = true
                                        if (cadusuario.statusRemotoRuning == true)
                                        {
                                            // A running remote session ends on its second tick
                                            // (count above 1). The consultant's name is saved in
                                            // consultorUltimoRemotoRuning and in a local copy,
                                            // because consultorRemotoRuning is cleared next and
                                            // the copy is what matches the open log entry.
                                            cadusuario.countPulsoRemotoRuning++;
                                            if (cadusuario.countPulsoRemotoRuning > 1)
                                            {
                                                string ConsultorRemotoRuningLog = cadusuario.consultorRemotoRuning;
                                                cadusuario.consultorUltimoRemotoRuning = cadusuario.consultorRemotoRuning;
                                                cadusuario.countPulsoRemotoRuning = 0;
                                                cadusuario.statusRemotoRuning = false;
                                                cadusuario.update = true; // Manager
                                                cadusuario.consultorRemotoRuning = null;
                                                cadusuario.dataFimRemotoRuning = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                                //finaliza e remove log aberto
                                                try
                                                {
                                                    // Closes the first open tipo_remoto log of that
                                                    // consultant: it is marked done with an end time,
                                                    // stored through Service.UpdateCadLogBanco only when
                                                    // it has a positive Id, and removed from the open
                                                    // list in either case. With no match nothing
                                                    // changes, and an error here is only printed to the
                                                    // console.
                                                    CadLog returnLogAberto = cadusuario.listaCadLogAbertos.FirstOrDefault(log => log.Concluido == false && log.TipoAcao == "tipo_remoto" && log.NomeConsultorRuning == ConsultorRemotoRuningLog);
                                                    if (returnLogAberto != null)
                                                    {
                                                        returnLogAberto.Concluido = true;
                                                        returnLogAberto.DataFim = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                                        if (returnLogAberto.Id > 0)
                                                            Service.UpdateCadLogBanco(idcadcliente, cadusuario.id, ConsultorRemotoRuningLog, returnLogAberto);
                                                        cadusuario.listaCadLogAbertos.Remove(returnLogAberto);
                                                    }
                                                }
                                                catch (Exception e)
                                                {
                                                    Console.WriteLine("ServiceGlobal CheckUserStatusUsuario Erro ao finalizar e remover log: " + e.Message);
                                                }
                                            }
                                        }
                                        //Verifica se existe usuario com statusRemoteFileHost = true
                                        // FIle
                                        if (cadusuario.statusRemoteFileHost == true)
                                        {
                                            // File-host timeout after two ticks, closing
                                            // CallbackRemotoFile the same way. Unlike the remote
                                            // and monitor-view blocks, this one does not set
                                            // update, so managers are not sent the change from
                                            // this block alone.
                                            cadusuario.countPulsoRemoteFileHost++;
                                            if (cadusuario.countPulsoRemoteFileHost >= 2)
                                            {
                                                cadusuario.countPulsoRemoteFileHost = 0;
                                                cadusuario.statusRemoteFileHost = false;
                                                try
                                                {
                                                    listaGlobalSetOffLog.Add("ServiceGlobal CheckUserStatusUsuario REMOTO SetOff descricao: " + cadusuario.descricao + " countPulsoRemoto: " + cadusuario.countPulsoRemoto + " DateNow: " + DateTime.Now.ToString());
                                                    if (cadusuario.CallbackRemotoFile != null)
                                                    {

                                                        try
                                                        {
                                                            ICommunicationObject callbackRemotoFileAux = cadusuario.CallbackRemotoFile as ICommunicationObject;
                                                            if (callbackRemotoFileAux != null)
                                                            {
                                                                if (callbackRemotoFileAux.State != CommunicationState.Closed && callbackRemotoFileAux.State != CommunicationState.Faulted)
                                                                {
                                                                    try
                                                                    {
                                                                        var closeTask = Task.Run(() => callbackRemotoFileAux.Close());
                                                                        if (!closeTask.Wait(TimeSpan.FromSeconds(10)))
                                                                        {
                                                                            callbackRemotoFileAux.Abort();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                        callbackRemotoFileAux.Abort();
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    callbackRemotoFileAux.Abort(); // Garante que está fechado
                                                                }
                                                            }

                                                        }
                                                        catch (Exception e)
                                                        {
                                                            File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogServer.txt", "ServiceGlobal CheckUserStatusUsuario Exception REMOTOFILE SetOff Erro: " + e.Message + " trace: " + e.StackTrace + " - " + DateTime.Now.ToString() + Environment.NewLine);
                                                            listaGlobalSetOffLog.Add("ServiceGlobal CheckUserStatusUsuario Exception REMOTOFILE SetOff descricao: " + e.StackTrace + " DateNow: " + DateTime.Now.ToString());
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogServer.txt", "ServiceGlobal CheckUserStatusUsuario countPulsoRemoteFileHost > 2 callback.Close erro: " + ex.Message + " trace: " + ex.StackTrace + " - " + DateTime.Now.ToString() + Environment.NewLine);
                                                    Console.WriteLine("ServiceGlobal CheckUserStatusUsuario countPulsoRemoteFileHost > 2 callback.Close Erro: " + ex.Message);
                                                    listaGlobalSetOffLog.Add("ServiceGlobal CheckUserStatusUsuario countPulsoRemoteFileHost > 2 callback.Close Erro: " + ex.Message + " trace: " + ex.StackTrace);
                                                }
                                            }
                                        }
                                        //Verifica se existe usuario com status statusTransferHost = true
                                        //Transfer
                                        if (cadusuario.statusTransferHost == true)
                                        {
                                            // Transfer-host timeout after two ticks, closing
                                            // CallbackTransfer the same way; it also leaves update
                                            // unchanged.
                                            cadusuario.countPulsoHostTransfer++;
                                            if (cadusuario.countPulsoHostTransfer >= 2)
                                            {
                                                cadusuario.countPulsoHostTransfer = 0;
                                                cadusuario.statusTransferHost = false;
                                                try
                                                {
                                                    listaGlobalSetOffLog.Add("ServiceGlobal CheckUserStatusUsuario TRANSFERHOST SetOff descricao: " + cadusuario.descricao + " countPulsoHostTransfer: " + cadusuario.countPulsoHostTransfer + " DateNow: " + DateTime.Now.ToString());
                                                    if (cadusuario.CallbackTransfer != null)
                                                    {
                                                        try
                                                        {
                                                            ICommunicationObject callbackTransferAux = cadusuario.CallbackTransfer as ICommunicationObject;
                                                            if (callbackTransferAux != null)
                                                            {
                                                                if (callbackTransferAux.State != CommunicationState.Closed && callbackTransferAux.State != CommunicationState.Faulted)
                                                                {
                                                                    try
                                                                    {
                                                                        var closeTask = Task.Run(() => callbackTransferAux.Close());
                                                                        if (!closeTask.Wait(TimeSpan.FromSeconds(10)))
                                                                        {
                                                                            callbackTransferAux.Abort();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                        callbackTransferAux.Abort();
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    callbackTransferAux.Abort(); // Garante que está fechado
                                                                }
                                                            }
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogServer.txt", "ServiceGlobal CheckUserStatusUsuario Exception CallbackTransfer SetOff erro: " + e.Message + " trace: " + e.StackTrace + " - " + DateTime.Now.ToString() + Environment.NewLine);
                                                            listaGlobalSetOffLog.Add("ServiceGlobal CheckUserStatusUsuario Exception CallbackTransfer SetOff descricao: " + e.StackTrace + " DateNow: " + DateTime.Now.ToString());
                                                        }
                                                    }
                                                }
                                                catch (Exception e)
                                                {
                                                    Console.WriteLine("ServiceGlobal CheckUserStatusUsuario countPulsoHostTransfer > 2 callbackTransfer.Close Erro: " + e.Message);
                                                    listaGlobalSetOffLog.Add("ServiceGlobal CheckUserStatusUsuario countPulsoHostTransfer > 2 callbackTransfer.Close Erro: " + e.Message + " trace: " + e.StackTrace);
                                                }
                                            }
                                        }

                                        //Verifica statusvizualizacao de tela - Monitor view
                                        //Monitor View
                                        if (cadusuario.statusMonitorView == true)
                                        {
                                            // Monitor-view timeout after two ticks. This one
                                            // requests the manager broadcast and closes
                                            // CallbackMonitorView, with close errors going to
                                            // listaErroServiceMonitorView.
                                            cadusuario.countPulsoMonitorView++;
                                            if (cadusuario.countPulsoMonitorView >= 2)
                                            {
                                                cadusuario.countPulsoMonitorView = 0;
                                                cadusuario.statusMonitorView = false;
                                                cadusuario.update = true; // Manager
                                                if (cadusuario.CallbackMonitorView != null)
                                                {
                                                    try
                                                    {
                                                        ICommunicationObject callbackMonitorViewAux = cadusuario.CallbackMonitorView as ICommunicationObject;
                                                        if (callbackMonitorViewAux != null)
                                                        {
                                                            if (callbackMonitorViewAux.State != CommunicationState.Closed && callbackMonitorViewAux.State != CommunicationState.Faulted)
                                                            {
                                                                try
                                                                {
                                                                    var closeTask = Task.Run(() => callbackMonitorViewAux.Close());
                                                                    if (!closeTask.Wait(TimeSpan.FromSeconds(10)))
                                                                    {
                                                                        callbackMonitorViewAux.Abort();
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                    callbackMonitorViewAux.Abort();
                                                                }
                                                            }
                                                            else
                                                            {
                                                                callbackMonitorViewAux.Abort(); // Garante que está fechado
                                                            }
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        listaErroServiceMonitorView.Add("ServiceMonitorView CheckUserStatusUsuario Exception REMOTO SetOff descricao: " + e.StackTrace + " DateNow: " + DateTime.Now.ToString());
                                                    }

                                                }
                                            }
                                        }
                                        //Monitor View Runing
                                        if (cadusuario.statusMonitorViewRuning == true)
                                        {
                                            // Monitor-view running ends on its second tick; the
                                            // saved consultant name is used to close the matching
                                            // open tipo_monitorView log in the same way as the
                                            // remote case. update is not set here.
                                            cadusuario.countPulsoMonitorViewRuning++;
                                            if (cadusuario.countPulsoMonitorViewRuning > 1)
                                            {
                                                string consultorMonitorViewRuning = cadusuario.consultorMonitorViewRuning;
                                                cadusuario.countPulsoMonitorViewRuning = 0;
                                                cadusuario.statusMonitorViewRuning = false;
                                                cadusuario.consultorMonitorViewRuning = null;

                                                //finaliza e remove log aberto
                                                try
                                                {
                                                    CadLog returnLogAberto = cadusuario.listaCadLogAbertos.FirstOrDefault(log => log.Concluido == false && log.TipoAcao == "tipo_monitorView" && log.NomeConsultorRuning == consultorMonitorViewRuning);
                                                    if (returnLogAberto != null)
                                                    {
                                                        returnLogAberto.Concluido = true;
                                                        returnLogAberto.DataFim = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                                        if (returnLogAberto.Id > 0)
                                                            Service.UpdateCadLogBanco(idcadcliente, cadusuario.id, consultorMonitorViewRuning, returnLogAberto);
                                                        cadusuario.listaCadLogAbertos.Remove(returnLogAberto);
                                                    }
                                                }
                                                catch (Exception e)
                                                {
                                                    Console.WriteLine("ServiceGlobal CheckUserStatusUsuario tipo_monitorView Erro ao finalizar e remover log: " + e.Message);
                                                }
                                            }
                                        }
                                    }
                                    //Verifica se existe usuario liberar estado
                                    if (cadusuario.update)
                                        EnviaCadUsuarioUpdateParaManager(cadusuario, cadusuario.idcliente);
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine("ServiceGlobal CheckUserStatusUsuario foreach Erro: " + e.Message + " trace: " + e.StackTrace);
                                    listaErrosServiceGlobal.Add("ServiceGlobal CheckUserStatusUsuario foreach Erro cod002: " + e.Message + " trace: " + e.StackTrace);
                                }
                            }
                        }

                        // Check status managers
                        if (clienteContrato != null)
                        {
                            // Managers flagged online go offline on the fourth sweep that finds
                            // the flag set, and the counter is zeroed. Example: the counter reads
                            // 1, 2, 3 after three sweeps, and the fourth makes it 4 and sets
                            // managerOnline false.
                            foreach (KeyValuePair<int, CadUsuarioManager> lista in clienteContrato.listaUsuarioManagerDic.ToList())
                            {
                                CadUsuarioManager cadusuarioManager = lista.Value;
                                if (cadusuarioManager.managerOnline == true)
                                {
                                    cadusuarioManager.countPulsoManager++;
                                    if (cadusuarioManager.countPulsoManager >= 4)
                                    {
                                        cadusuarioManager.managerOnline = false;
                                        cadusuarioManager.countPulsoManager = 0;
                                    }
                                }
                            }
                        }
                        // Forces a full garbage collection at the end of every sweep, on the
                        // task's thread.
                        System.GC.Collect(); // Coletor de lixo chamado

                    });
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal CheckUserStatusUsuario Erro: " + e.Message + " trace: " + e.StackTrace);
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogServer.txt", "ServiceGlobal CheckUserStatusUsuario Erro: " + e.Message + " trace: " + e.StackTrace + " - " + DateTime.Now.ToString() + Environment.NewLine);
                listaErrosServiceGlobal.Add("ServiceGlobal CheckUserStatusUsuario Erro cod002: " + e.Message + " trace: " + e.StackTrace);
            }
        }

        public void LogofUserManager(int idcadcliente, int idcadusuarioManager, string email_cliente, string senha_cliente)
        {
            // Logs a manager out after checking the contract's stored e-mail and password against
            // the arguments. The manager's callback is sent $useremuso@desconect from serverGlobal
            // when it is not Faulted, and any error from that send is ignored so the clearing
            // below always runs. All channel references and session fields of the manager are then
            // dropped and managerOnline is set false; wrong credentials or unknown ids change
            // nothing.
            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null && cliente.senha.Equals(senha_cliente) && cliente.email.Equals(email_cliente))
                    {
                        if (cliente.listaUsuarioManagerDic.ContainsKey(idcadusuarioManager))
                        {
                            CadUsuarioManager cadusuarioManager = cliente.listaUsuarioManagerDic[idcadusuarioManager];
                            if (cadusuarioManager != null && cadusuarioManager.id == idcadusuarioManager)
                            { 
                                try
                                {
                                    if (cadusuarioManager.callback != null && ((ICommunicationObject)cadusuarioManager.callback).State != CommunicationState.Faulted)
                                    {
                                        cadusuarioManager.callback.ReceiveComando("serverGlobal", cadusuarioManager.id, cadusuarioManager.id, "$useremuso@desconect", null, null, 0);
                                    }
                                }
                                catch { }
                                cadusuarioManager.chaveAutoriazaInstallManager = null;
                                // With callback null, the relays, list sends and snapshot
                                // broadcasts of this class skip the manager, since each of them
                                // requires a non-null callback.
                                cadusuarioManager.callback = null;
                                cadusuarioManager.callbackGlobal = null;
                                cadusuarioManager.CallbackGlobalManager = null;
                                cadusuarioManager.CallbackMonitorView = null;
                                cadusuarioManager.CallbackTransfer = null;
                                cadusuarioManager.countPulsoManager = 0;
                                cadusuarioManager.managerOnline = false;
                                cadusuarioManager.managerrunning = null;
                                cadusuarioManager.userManagerSsid = null;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Service LogofUserManager Error: " + e.StackTrace);
                listaErrosService.Add("Service LogofUserManager Error: " + e.StackTrace);
            }
        }

        public static void EnviaListaCadusuario(int idcadcliente, int idcadusuario)
        {
            // Builds a CadUsuarioServer for every user of the contract whose idcliente matches and
            // sends the whole list to one manager through its callback when that is Opened. The
            // list is built even when that manager is absent or not connected. utilHistoricoDb is
            // left null in these entries, while the single-user snapshots of
            // EnviaCadUsuarioUpdateParaManager carry it.
            CadUsuarioServer cadUsuarioServer = null;
            List<CadUsuarioServer> listaUsuarios = new List<CadUsuarioServer>();

            try
            {
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null)
                    {
                        foreach (KeyValuePair<int, CadUsuarioLista> listaUsers in cliente.listaUsuariosDic.ToList())
                        {
                            CadUsuarioLista cadusuarioTodos = listaUsers.Value;
                            //pertence ao manager
                            if (cadusuarioTodos.idcliente == idcadcliente)
                            {
                                // Fields are copied one by one; the listaMonitores and
                                // listaCadLembrete lists are assigned by reference, so each entry
                                // shares them with the registry record.
                                cadUsuarioServer = new CadUsuarioServer();
                                cadUsuarioServer.id = cadusuarioTodos.id;
                                cadUsuarioServer.assinatura = cadusuarioTodos.assinatura;
                                cadUsuarioServer.descricao = cadusuarioTodos.descricao;
                                cadUsuarioServer.nome = cadusuarioTodos.nome;
                                cadUsuarioServer.senha = cadusuarioTodos.senha;
                                cadUsuarioServer.grupo = cadusuarioTodos.grupo;
                                cadUsuarioServer.id_cadgrupo = cadusuarioTodos.id_cadgrupo;
                                cadUsuarioServer.tipo_adm = cadusuarioTodos.tipo_adm;
                                cadUsuarioServer.datainstalacao = cadusuarioTodos.datainstalacao;
                                cadUsuarioServer.idcliente = cadusuarioTodos.idcliente;
                                cadUsuarioServer.emailcliente = cadusuarioTodos.emailcliente;
                                cadUsuarioServer.senhacliente = cadusuarioTodos.senhacliente;
                                cadUsuarioServer.listaCadLembrete = cadusuarioTodos.listaCadLembrete;
                                cadUsuarioServer.habilitado = cadusuarioTodos.habilitado;
                                cadUsuarioServer.versao = cadusuarioTodos.versao;
                                cadUsuarioServer.ultimaDataOnline = cadusuarioTodos.ultimaDataOnline;
                                cadUsuarioServer.ippublico = cadusuarioTodos.ippublico;
                                cadUsuarioServer.speedInternet = cadusuarioTodos.speedInternet;
                                cadUsuarioServer.monitoramentotela = cadusuarioTodos.monitoramentotela;
                                cadUsuarioServer.listaMonitores = cadusuarioTodos.listaMonitores;
                                cadUsuarioServer.monitornumber = cadusuarioTodos.monitornumber;
                                cadUsuarioServer.boundScreenWidth = cadusuarioTodos.boundScreenWidth;
                                cadUsuarioServer.boundScreenHeight = cadusuarioTodos.boundScreenHeight;
                                cadUsuarioServer.statusServiceGlobal = cadusuarioTodos.statusServiceGlobal;
                                cadUsuarioServer.countPulsoServicoGlobal = cadusuarioTodos.countPulsoServicoGlobal;
                                cadUsuarioServer.statusRemoto = cadusuarioTodos.statusRemoto;
                                cadUsuarioServer.countPulsoRemoto = cadusuarioTodos.countPulsoRemoto;
                                cadUsuarioServer.statusRemotoRuning = cadusuarioTodos.statusRemotoRuning;
                                cadUsuarioServer.consultorUltimoRemotoRuning = cadusuarioTodos.consultorUltimoRemotoRuning;
                                cadUsuarioServer.dataInicioRemotoRuning = cadusuarioTodos.dataInicioRemotoRuning;
                                cadUsuarioServer.dataFimRemotoRuning = cadusuarioTodos.dataFimRemotoRuning;
                                cadUsuarioServer.consultorRemotoRuning = cadusuarioTodos.consultorRemotoRuning;
                                cadUsuarioServer.utilDesktop = cadusuarioTodos.utilDesktop;
                                cadUsuarioServer.utilHistoricoDb = null;
                                cadUsuarioServer.cadAnotacao = cadusuarioTodos.cadAnotacao;

                                listaUsuarios.Add(cadUsuarioServer);
                            }

                        }
                        //Envia lista para Adm - callbackglobal
                        if (cliente != null && cliente.listaUsuarioManagerDic.ContainsKey(idcadusuario))
                        {
                            CadUsuarioManager cadusuarioManager = cliente.listaUsuarioManagerDic[idcadusuario];
                            // The manager needs the same id as the key and an Opened callback;
                            // otherwise the built list is discarded with no log line.
                            if (cadusuarioManager != null && cadusuarioManager.id == idcadusuario && cadusuarioManager.callback != null && ((ICommunicationObject)cadusuarioManager.callback).State == CommunicationState.Opened)
                            {
                                cadusuarioManager.callback.ReceiveListaTodosUsersReturn(listaUsuarios);
                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal Error - EnviaListaTodosUsuarios: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal EnviaListaTodosUsuarios Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        public static void EnviaCadUsuarioUpdateParaManager(CadUsuarioLista cadusuarioUpdate, int idcadcliente)
        {
            // Snapshots one user into a CadUsuarioServer and sends it to every manager of the
            // contract whose callback is Opened. The update flag is cleared afterwards whether or
            // not any manager received it; if an exception interrupts the loop, the flag stays
            // true and CheckUserStatusUsuario sends the snapshot again on its next sweep.
            CadUsuarioServer user = null;

            try
            {
                user = new CadUsuarioServer();
                user.id = cadusuarioUpdate.id;
                user.assinatura = cadusuarioUpdate.assinatura;
                user.descricao = cadusuarioUpdate.descricao;
                user.nome = cadusuarioUpdate.nome;
                user.senha = cadusuarioUpdate.senha;
                user.grupo = cadusuarioUpdate.grupo;
                user.id_cadgrupo = cadusuarioUpdate.id_cadgrupo;
                user.tipo_adm = cadusuarioUpdate.tipo_adm;
                user.datainstalacao = cadusuarioUpdate.datainstalacao;
                user.idcliente = cadusuarioUpdate.idcliente;
                user.emailcliente = cadusuarioUpdate.emailcliente;
                user.senhacliente = cadusuarioUpdate.senhacliente;
                user.habilitado = cadusuarioUpdate.habilitado;
                user.listaCadLembrete = cadusuarioUpdate.listaCadLembrete;
                user.versao = cadusuarioUpdate.versao;
                user.ultimaDataOnline = cadusuarioUpdate.ultimaDataOnline;
                user.ippublico = cadusuarioUpdate.ippublico;
                user.speedInternet = cadusuarioUpdate.speedInternet;
                user.monitoramentotela = cadusuarioUpdate.monitoramentotela;
                user.listaMonitores = cadusuarioUpdate.listaMonitores;
                user.monitornumber = cadusuarioUpdate.monitornumber;
                user.boundScreenWidth = cadusuarioUpdate.boundScreenWidth;
                user.boundScreenHeight = cadusuarioUpdate.boundScreenHeight;
                user.statusServiceGlobal = cadusuarioUpdate.statusServiceGlobal;
                user.countPulsoServicoGlobal = cadusuarioUpdate.countPulsoServicoGlobal;
                user.statusRemoto = cadusuarioUpdate.statusRemoto;
                user.countPulsoRemoto = cadusuarioUpdate.countPulsoRemoto;
                user.statusRemotoRuning = cadusuarioUpdate.statusRemotoRuning;
                user.consultorRemotoRuning = cadusuarioUpdate.consultorRemotoRuning;
                user.consultorUltimoRemotoRuning = cadusuarioUpdate.consultorUltimoRemotoRuning;
                user.dataInicioRemotoRuning = cadusuarioUpdate.dataInicioRemotoRuning;
                user.dataFimRemotoRuning = cadusuarioUpdate.dataFimRemotoRuning;
                user.utilDesktop = cadusuarioUpdate.utilDesktop;
                user.utilHistoricoDb = cadusuarioUpdate.utilHistoricoDb;
                user.cadAnotacao = cadusuarioUpdate.cadAnotacao;
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null)
                    {
                        foreach (KeyValuePair<int, CadUsuarioManager> lista in cliente.listaUsuarioManagerDic.ToList())
                        {
                            CadUsuarioManager cadUsuarioManager = lista.Value;
                            // A manager whose callback is missing or not Opened is skipped; a send
                            // that throws ends the loop, so managers later in the order do not
                            // receive this snapshot.
                            if (cadUsuarioManager.idcliente == idcadcliente &&
                                cadUsuarioManager.callback != null && ((ICommunicationObject)cadUsuarioManager.callback).State == CommunicationState.Opened)
                            {
                                cadUsuarioManager.callback.ReceiveCadUsuarioUpdate(user);
                            }
                        }
                    }
                }
                cadusuarioUpdate.update = false;
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal EnviaCadUsuarioUpdateParaManager Error: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal EnviaCadUsuarioUpdateParaManager Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        //Envia para manager que gerou alteração
        public static void EnviaCadUsuarioUpdateParaUnicoManager(CadUsuarioLista cadusuarioUpdate, int idcadcliente, int idManagerSolicitante)
        {
            // Same snapshot as the broadcast version, sent only to the manager that asked for it.
            // That manager is read with the indexer, so an unknown idManagerSolicitante throws
            // KeyNotFoundException, which the catch logs, and the update flag stays set. On
            // success the flag is cleared even though other managers were not told, so the next
            // sweep will not broadcast this change.
            CadUsuarioServer user = null;

            try
            {
                user = new CadUsuarioServer();
                user.id = cadusuarioUpdate.id;
                user.assinatura = cadusuarioUpdate.assinatura;
                user.descricao = cadusuarioUpdate.descricao;
                user.nome = cadusuarioUpdate.nome;
                user.senha = cadusuarioUpdate.senha;
                user.grupo = cadusuarioUpdate.grupo;
                user.id_cadgrupo = cadusuarioUpdate.id_cadgrupo;
                user.tipo_adm = cadusuarioUpdate.tipo_adm;
                user.datainstalacao = cadusuarioUpdate.datainstalacao;
                user.idcliente = cadusuarioUpdate.idcliente;
                user.emailcliente = cadusuarioUpdate.emailcliente;
                user.senhacliente = cadusuarioUpdate.senhacliente;
                user.habilitado = cadusuarioUpdate.habilitado;
                user.listaCadLembrete = cadusuarioUpdate.listaCadLembrete;
                user.versao = cadusuarioUpdate.versao;
                user.ultimaDataOnline = cadusuarioUpdate.ultimaDataOnline;
                user.ippublico = cadusuarioUpdate.ippublico;
                user.speedInternet = cadusuarioUpdate.speedInternet;
                user.monitoramentotela = cadusuarioUpdate.monitoramentotela;
                user.listaMonitores = cadusuarioUpdate.listaMonitores;
                user.monitornumber = cadusuarioUpdate.monitornumber;
                user.boundScreenWidth = cadusuarioUpdate.boundScreenWidth;
                user.boundScreenHeight = cadusuarioUpdate.boundScreenHeight;
                user.statusServiceGlobal = cadusuarioUpdate.statusServiceGlobal;
                user.countPulsoServicoGlobal = cadusuarioUpdate.countPulsoServicoGlobal;
                user.statusRemoto = cadusuarioUpdate.statusRemoto;
                user.countPulsoRemoto = cadusuarioUpdate.countPulsoRemoto;
                user.statusRemotoRuning = cadusuarioUpdate.statusRemotoRuning;
                user.consultorRemotoRuning = cadusuarioUpdate.consultorRemotoRuning;
                user.consultorUltimoRemotoRuning = cadusuarioUpdate.consultorUltimoRemotoRuning;
                user.dataInicioRemotoRuning = cadusuarioUpdate.dataInicioRemotoRuning;
                user.dataFimRemotoRuning = cadusuarioUpdate.dataFimRemotoRuning;
                user.utilDesktop = cadusuarioUpdate.utilDesktop;
                user.utilHistoricoDb = cadusuarioUpdate.utilHistoricoDb;
                user.cadAnotacao = cadusuarioUpdate.cadAnotacao;

                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null)
                    {
                        CadUsuarioManager cadusuarioManager = cliente.listaUsuarioManagerDic[idManagerSolicitante];
                        if (cadusuarioManager != null && cadusuarioManager.id == idManagerSolicitante)
                        {
                            if (cadusuarioManager.idcliente == idcadcliente &&
                               cadusuarioManager.callback != null && ((ICommunicationObject)cadusuarioManager.callback).State == CommunicationState.Opened)
                            {
                                cadusuarioManager.callback.ReceiveCadUsuarioUpdate(user);
                            }
                        }
                    }
                }
                cadusuarioUpdate.update = false;
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal EnviaCadUsuarioUpdateParaUnicoManager Error: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal EnviaCadUsuarioUpdateParaUnicoManager Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        //add user Manager em banco ----- SystemServer
        public static void AddNovoUsuario(int idcadcliente, CadUsuarioServer cadusuario)//Manager
        {
            // Adds a user created by a manager to the in-memory registry. The entry is built from
            // the DTO with defaults: enabled, 780 by 600 screen bounds, monitor 1, no speed value,
            // empty inventory objects and empty reminder and open-log lists. If the contract is
            // unknown or the id is already present, nothing changes and an existing entry is kept
            // as it was. Nothing is written to a database here.
            try
            {
                //Cria CadUsuario e coloca em memoria
                CadUsuarioLista newcadusuario = new CadUsuarioLista();
                newcadusuario.id = cadusuario.id;
                newcadusuario.assinatura = cadusuario.assinatura;
                newcadusuario.descricao = cadusuario.descricao;
                newcadusuario.nome = cadusuario.nome;
                newcadusuario.senha = cadusuario.senha;
                newcadusuario.grupo = cadusuario.grupo;
                newcadusuario.id_cadgrupo = cadusuario.id_cadgrupo;
                newcadusuario.tipo_adm = cadusuario.tipo_adm;
                newcadusuario.datainstalacao = cadusuario.datainstalacao;
                newcadusuario.idcliente = cadusuario.idcliente;
                newcadusuario.emailcliente = cadusuario.emailcliente;
                newcadusuario.senhacliente = cadusuario.senhacliente;
                newcadusuario.cadAnotacao = cadusuario.cadAnotacao;
                newcadusuario.listaCadLembrete = new List<CadLembrete>();
                newcadusuario.listaCadLogAbertos = new List<CadLog>();
                newcadusuario.habilitado = true;
                newcadusuario.versao = cadusuario.versao;
                // This date uses year-month-day order while StartUser writes month/day/year, so
                // ultimaDataOnline can hold either layout.
                newcadusuario.ultimaDataOnline = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                newcadusuario.ippublico = cadusuario.ippublico;
                newcadusuario.speedInternet = 0;
                newcadusuario.monitoramentotela = false;
                newcadusuario.monitornumber = 1;
                newcadusuario.boundScreenWidth = 780;
                newcadusuario.boundScreenHeight = 600;
                newcadusuario.statusServiceGlobal = cadusuario.statusServiceGlobal;
                newcadusuario.countPulsoServicoGlobal = cadusuario.countPulsoServicoGlobal;
                newcadusuario.statusRemoto = cadusuario.statusRemoto;
                newcadusuario.countPulsoRemoto = cadusuario.countPulsoRemoto;
                newcadusuario.statusRemotoRuning = cadusuario.statusRemotoRuning;
                newcadusuario.consultorUltimoRemotoRuning = "";
                newcadusuario.dataInicioRemotoRuning = "";
                newcadusuario.dataFimRemotoRuning = "";
                //utilmonitor parametros
                newcadusuario.utilMonitor = new Util();
                newcadusuario.utilMonitor.listaDiscoshadow = new List<SistemRestoreShadow>();
                newcadusuario.utilMonitor.listaccountuser = new List<String>();
                newcadusuario.utilMonitor.listaDiscos = new List<Discos>();
                // An empty public IP here makes the offline write in CheckUserStatusUsuario fall
                // back to the ippublico value copied from the DTO.
                newcadusuario.utilMonitor.ippublico = "";
                //utilhistorico parametros
                newcadusuario.utilHistoricoDb = new Util();
                newcadusuario.utilHistoricoDb.listaDiscoshadow = new List<SistemRestoreShadow>();
                newcadusuario.utilHistoricoDb.listaccountuser = new List<String>();
                newcadusuario.utilHistoricoDb.listaDiscos = new List<Discos>();
                //utilDesktop parametros
                newcadusuario.utilDesktop = new UtilDesktop();
                if (listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = listClienteContrato[idcadcliente];
                    if (cliente != null)
                    {
                        if (!cliente.listaUsuariosDic.ContainsKey(newcadusuario.id))
                        {
                            // The database name comes from the contract, which lets StartUser,
                            // UpdateUtil and the sweep write this user's data.
                            newcadusuario.database = cliente.database;
                            cliente.listaUsuariosDic.Add(newcadusuario.id, newcadusuario);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal - AddUserInList: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal AddUserInList Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
        #endregion
        //banco de dados
        private int InsertUpdateCadInformacaoUtilBanco(String database, Util util)
        {
            // Stores a machine snapshot in the contract database and returns the id ConexaoBanco
            // gives back. It returns 0 when the connection fails, the snapshot is null, or an
            // exception is logged; UpdateUtil stores that result as the user's idcadinformacaoutil
            // without checking it.
            Int32 idcadinformacaoutilDatabase = 0;
            try
            {
                ConexaoBanco conn = new ConexaoBanco();
                if (conn.conecta(database))
                {
                    if (util != null) idcadinformacaoutilDatabase = conn.InsertUpdateUtilInformacao(util);
                    if (conn != null) conn.fechar_conexao();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceGlobal - InsertUpdateCadInformacaoUtilBanco: " + e.Message);
                listaErrosServiceGlobal.Add("ServiceGlobal InsertUpdateCadInformacaoUtilBanco Error: " + e.Message + " trace: " + e.StackTrace);
            }
            return idcadinformacaoutilDatabase;
        }
        private Boolean updateCadUsuarioDataOnline(String database, int idcadusuario, String dateonline)
        {
            // Writes a user's online date. Returns false for a failed connection, a non-positive
            // id or an exception, otherwise the result of UpdateCadUusuarioDataOnline; StartUser
            // does not look at the result.
            Boolean retorno = false;
            try
            {
                ConexaoBanco conn = new ConexaoBanco();
                if (conn.conecta(database))
                {
                    if (idcadusuario > 0)
                        retorno = conn.UpdateCadUusuarioDataOnline(idcadusuario, dateonline);
                    if (conn != null) conn.fechar_conexao();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Service - updateCadUsuarioDataOnline: " + e.Message + " trace: " + e.StackTrace);
                listaErrosServiceGlobal.Add("ServiceGlobal updateCadUsuarioDataOnline Error: " + e.Message + " trace: " + e.StackTrace);
                return false;
            }
            return retorno;
        }

        public void SetNumeroVersao(String versaoOneAux)
        {
            // Both fields are static, so the new version applies to every session.
            // CheckUpdateSistema and CheckVersao read versaoOne on each call and use the new value
            // from their next check, and CheckUpdateSistemaManualNoLogon starts pushing from now
            // on.
            setouVersoes = true;
            versaoOne = versaoOneAux;
        }
    }
}
