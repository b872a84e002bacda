/*
 * Connects to a net.tcp service as a duplex client and turns the service's callbacks into calls on
 * public Action fields. A caller assigns handlers to those fields, then calls CreateChannelManager
 * or StartUser. Each of those builds a DuplexChannelFactory tied to this instance and stores the
 * outgoing proxy in onViewerClient. When the service calls back, WCF runs the matching
 * IReceiveService method, which hands its arguments unchanged to the corresponding field if one is
 * set and prints any exception to the console. Handlers must be assigned before callbacks arrive,
 * since a callback that finds its field null is dropped. ChannelOnViewerFaulted rebuilds the proxy
 * from the stored factory, so one of the two connection methods must have run first.
 */
using System;
using System.ServiceModel;
using PrisaZa;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;

namespace PrisaZa
{
	/// <summary>
	/// An instance is both the callback target of the duplex channel and the holder of the outgoing
	/// proxy, so creating several instances gives several independent connections.
	/// </summary>
	public class CallbackServer : IReceiveService
	{

        /// <summary>
        /// Each public Action field is the subscriber slot for one callback: assigning with =
        /// replaces any earlier handler, while += chains several handlers.
        /// </summary>
        public Action<int> ReceivePulsoServer;
        /// <summary>
        /// Receives the seven arguments of IReceiveService.ReceiveComando in the same order, so
        /// handler parameters map by position: origin user name, origin id, destination id,
        /// comando, value, value2, value3.
        /// </summary>
        public Action<string, int, int, string, string, string, int> ReceiveComandoServer;
        public Action<int, int> ReceivePulsoManagerServer;
        /// <summary>
        /// Filled by ReturnListaDashboardti with the destination id first and the list second.
        /// </summary>
        public Action<int, List<DashboardTI>> ReciveListaDashboardTI;
        public Action<int, List<ProcessUtil>> RecevieReturnListaProcessUserPc;
        public Action<int, List<ServicesUtil>> RecevieReturnListaServiceesUserPc;
        public Action<List<CadUsuarioServer>> ReceiveUpdateComputadorGrupoReturn;
        public Action<int, Util> ReciveOneUtil;
        public Action<int, List<CadLembrete>> ReceiveListaLembrete;
        public Action<int, List<CadNotas>> ReceiveListaNotas;
        public Action<int, List<CadLog>> ReceiveListaCadLog;
        public Action<int, List<CadFalhaEventoLogon>> ReceiveNumeroEventosLogonFalha;
        /// <summary>
        /// The three ints arrive in the order idcadcliente, idcadUserEmitente,
        /// idCadUserManagerDestino, followed by the list.
        /// </summary>
        public Action<int, int, int, List<EventoLogonFalha>> ReceiveReturnListaEventosLogonFalha;
        /// <summary>
        /// Same three-id order as ReceiveReturnListaEventosLogonFalha, followed by the list of
        /// UsuarioSistemOperacional records.
        /// </summary>
        public Action<int, int, int, List<UsuarioSistemOperacional>> ReceiveListaUsuarioSistemOperacional;
        public Action<List<CadGrupo>> ReceiveListaCadGrupoReturn;
        public Action<CadUsuarioServer> ReceiveCadUsuarioUpdateAux;
        public Action<List<CadUsuarioServer>> ReceiveListaTodosUsersReturn;
        public Action<List<CadUsuarioManagerSemCallback>> ReceiveListaUserManagerReturn;
        public Action<CadUsuarioManagerSemCallback> ReceiveCadUsuarioManagerUpdate;
        public Action<CadGrupo> ReceiveCadGruporInsertReturn;
        public Action<CadGrupo> ReceiveCadGruporUpdateReturn;
        public Action<CadUsuarioServer> ReceiveInsertUsuarioReturn;
        public Action<int> ReceiveVersaoManagerReturn;
        public Action<CadUsuarioServer> ReceiveStartValidaUserReturn;
        public Action<CadUsuarioManager> ReceiveStartValidaUserAdmReturn;
        public Action<CadClienteContrato> ReceiveValidaDadosCliente;

        /// <summary>
        /// Outgoing proxy to the service. It is null until CreateChannelManager or StartUser
        /// succeeds, and those two methods and ChannelOnViewerFaulted replace it. The channel opens
        /// implicitly on the first call made through it.
        /// </summary>
        public IService onViewerClient;
        /// <summary>
        /// Kept so that ChannelOnViewerFaulted can create a replacement proxy with the same
        /// binding, address and callback instance.
        /// </summary>
        public DuplexChannelFactory<IService> factoryService;

        /// <summary>
        /// Builds the binding used by CreateChannelManager. Client and service must agree on
        /// security mode and transfer mode for the channel to open.
        /// </summary>
        public static NetTcpBinding CreateBinding()
        {
            NetTcpBinding binding = new NetTcpBinding();

            binding.OpenTimeout = TimeSpan.FromMinutes(2);
            binding.CloseTimeout = TimeSpan.FromMinutes(2);
            //sem limite: o mono passa o tempo ao socket em milissegundos num int, e TimeSpan.MaxValue nao cabe
            binding.SendTimeout = TimeSpan.FromMilliseconds(int.MaxValue);
            // TimeSpan.MaxValue keeps an idle channel from being dropped by the receive timeout
            // while it waits for callbacks.
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            // Accepts messages up to int.MaxValue bytes, about 2 GB. In buffered mode
            // MaxBufferSize must equal MaxReceivedMessageSize, so both get the same value.
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.MaxBufferPoolSize = 2147483647777;

            // Reader quotas go to int.MaxValue so that large lists in callbacks, such as process,
            // service or log lists, are not rejected by the XML reader's default limits.
            binding.ReaderQuotas.MaxDepth = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
            binding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;

            // No transport or message security is applied, so the service endpoint must also use
            // SecurityMode.None.
            binding.Security.Mode = SecurityMode.None;
            binding.TransferMode = TransferMode.Buffered;
            binding.TransactionProtocol = TransactionProtocol.Default;
            // With flow disabled, no transaction context is sent with calls, so the protocol
            // chosen above has no effect on the messages.
            binding.TransactionFlow = false;
            binding.PortSharingEnabled = false;
            binding.MaxConnections = 10000;
            return binding;
        }

        /// <summary>
        /// Sequence: build the binding, build the address, create the factory, then create the
        /// proxy. Any exception is printed and swallowed, so the caller can detect failure only by
        /// onViewerClient staying unchanged.
        /// </summary>
        public void CreateChannelManager(Guid guid)
        {
            try
            {
                NetTcpBinding binding = CreateBinding();

                // The host is read from IpVersaoServer.ipglobalprimario when this line runs, so
                // that field must be set beforehand. A malformed host makes the address
                // constructor throw, and the catch below logs it.
                EndpointAddress address = new EndpointAddress("net.tcp://" + IpVersaoServer.ipglobalprimario + ":4775/Service");
                // InstanceContext(this) routes every callback from the service to this object's
                // IReceiveService methods. Assigning a new factory drops this field's reference to
                // any earlier one.
                factoryService = new DuplexChannelFactory<IService>(new InstanceContext(this), binding, address);

                // If CreateChannel throws, factoryService already points to the new factory while
                // onViewerClient keeps its previous value.
                onViewerClient = factoryService.CreateChannel();
                Console.WriteLine("CallbackServer CreateChannelManager ipglobalprimario: " + IpVersaoServer.ipglobalprimario);
            }
            catch (Exception ex)
            {
                Console.WriteLine("CallbackServer Erro - StartUserAdm: " + ex.Message + " trace: " + ex.StackTrace);

            }
        }

        /// <summary>
        /// Follows the same sequence as CreateChannelManager but builds its own binding inline:
        /// open timeout 120 s, close and send timeouts 60 s, OleTransactions as the protocol and
        /// StrongWildcard host matching.
        /// </summary>
        public void StartUser(Guid guid)
        {
            try
            {
                NetTcpBinding binding = new NetTcpBinding();

                binding.OpenTimeout = TimeSpan.FromSeconds(120);
                binding.CloseTimeout = TimeSpan.FromSeconds(60);
                // Unlike CreateBinding, whose send timeout of int.MaxValue milliseconds is about
                // 24.8 days, any send here that exceeds 60 seconds fails with a timeout.
                binding.SendTimeout = TimeSpan.FromSeconds(60);
                binding.ReceiveTimeout = TimeSpan.MaxValue;
                binding.MaxReceivedMessageSize = int.MaxValue;
                binding.MaxBufferSize = int.MaxValue;
                binding.MaxBufferPoolSize = 2147483647777;

                binding.ReaderQuotas.MaxDepth = int.MaxValue;
                binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                binding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;

                binding.Security.Mode = SecurityMode.None;
                binding.TransferMode = TransferMode.Buffered;
                binding.TransactionProtocol = TransactionProtocol.OleTransactions;
                binding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
                binding.TransactionFlow = false;
                binding.PortSharingEnabled = false;
                binding.MaxConnections = 10000;
                // Same host, port 4775 and path as CreateChannelManager, so either method reaches
                // the same endpoint, only with different binding settings.
                EndpointAddress address = new EndpointAddress("net.tcp://" + IpVersaoServer.ipglobalprimario + ":4775/Service");
                factoryService = new DuplexChannelFactory<IService>(new InstanceContext(this), binding, address);

                onViewerClient = factoryService.CreateChannel();
            }
            catch (Exception ex)
            {
                // Both the stack trace and the message are printed, and the exception does not
                // reach the caller.
                Console.WriteLine("CallbackServer Erro - Start: " + ex.StackTrace);
                Console.WriteLine("CallbackServer Erro - Start: " + ex.Message);

            }
        }

        /// <summary>
        /// Matches the EventHandler signature, so it can be attached to the proxy's
        /// ICommunicationObject.Faulted event. It discards the current proxy and creates a new one
        /// from factoryService.
        /// </summary>
        private void ChannelOnViewerFaulted(object sender, EventArgs args)
        {
            try
            {

                // Uses Abort rather than Close because Close on a faulted channel throws. This
                // inner catch keeps a teardown error from stopping the recreation below.
                try
                {
                    if (onViewerClient != null)
                        ((ICommunicationObject)onViewerClient).Abort();
                    // Cleared before recreation so that, if CreateChannel throws, onViewerClient
                    // is null rather than pointing at the faulted proxy.
                    onViewerClient = null;
                }
                catch (Exception) { }

                // Needs factoryService from an earlier CreateChannelManager or StartUser. If it is
                // null, the NullReferenceException goes to the outer catch and onViewerClient
                // stays null. This method attaches no Faulted handler to the new proxy.
                onViewerClient = factoryService.CreateChannel();


                // Appends one line to LogCallbackServerFalted.log in the application's base
                // directory, using a backslash separator. It runs only after CreateChannel has
                // returned.
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogCallbackServerFalted.log", "FactoryService Create OnViewerClient cod0004 Erro: " + Environment.NewLine);
            }
            catch (Exception ex)
            {
                // Errors from CreateChannel or from the file write end up here and are only
                // printed.
                Console.WriteLine("CallbackServer ChannelyFaulted Erro : " + ex.Message);

            }
        }

        /// <summary>
        /// Each explicit IReceiveService method is what WCF dispatches when the service calls back.
        /// It passes its arguments unchanged to the matching Action field and catches any handler
        /// exception, so the exception is printed instead of leaving the callback.
        /// </summary>
        void IReceiveService.StartValidaUserReturn(CadUsuarioServer cadUsuarioLocal)
        {
            try
            {
                if (ReceiveStartValidaUserReturn != null)
                {
                    // When several handlers are chained with +=, they run in subscription order.
                    // Because the catch wraps the whole Invoke, an exception in one handler stops
                    // the rest.
                    ReceiveStartValidaUserReturn.Invoke(cadUsuarioLocal);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer StartValidaUserReturn Error: " + ex.Message);
            }
        }

        /// <summary>
        /// The parameter type here is CadUsuarioManager, whereas ReturnInserUpdatetUsuarioManager
        /// and ReturnGetListaUsuarioManager use CadUsuarioManagerSemCallback.
        /// </summary>
        void IReceiveService.StartValidaUserADMReturn(CadUsuarioManager cadUsuarioManager)
        {
            try
            {
                if (ReceiveStartValidaUserAdmReturn != null)
                {
                    ReceiveStartValidaUserAdmReturn.Invoke(cadUsuarioManager);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer StartValidaUserADMReturn Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Passes cadCliente to ReceiveValidaDadosCliente and does nothing else with it.
        /// </summary>
        void IReceiveService.ValidaDadosClienteReturn(CadClienteContrato cadCliente)
        {
            try
            {
                if (ReceiveValidaDadosCliente != null)
                {
                    ReceiveValidaDadosCliente.Invoke(cadCliente);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer ValidaDadosClienteReturn Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Passes the record to ReceiveInsertUsuarioReturn as received; a null record reaches the
        /// handler unchanged.
        /// </summary>
        void IReceiveService.InsertUsuarioReturn(CadUsuarioServer cadUsuarioLocal)
        {
            try
            {
                if (ReceiveInsertUsuarioReturn != null)
                {
                    ReceiveInsertUsuarioReturn.Invoke(cadUsuarioLocal);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CallbackServer InsertUsuarioReturn Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Being public, it can also be called directly on a CallbackServer reference, which raises
        /// ReceiveVersaoManagerReturn exactly as a callback would.
        /// </summary>
        public void ReceiveVersaoManager(int versaoManager)
        {
            try
            {
                if (ReceiveVersaoManagerReturn != null)
                {
                    ReceiveVersaoManagerReturn.Invoke(versaoManager);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer ReceiveVersaoManager Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Feeds ReceiveCadUsuarioUpdateAux, whose name differs from this method's, so search by
        /// the field name when tracing subscribers.
        /// </summary>
        void IReceiveService.ReceiveCadUsuarioUpdate(CadUsuarioServer cadUsuarioServer)
        {
            try
            {
                if (ReceiveCadUsuarioUpdateAux != null)
                {
                    ReceiveCadUsuarioUpdateAux.Invoke(cadUsuarioServer);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CallbackServer EnviaCadUsuarioUpdateTodosReturn Error: " + ex.Message);
            }
        }

        /// <summary>
        /// The list reference is handed over as is, so a null or empty list reaches the handler
        /// unchanged.
        /// </summary>
        void IReceiveService.ReceiveListaTodosUsersReturn(List<CadUsuarioServer> listaUsuarios)
        {
            try
            {
                if (ReceiveListaTodosUsersReturn != null)
                {
                    ReceiveListaTodosUsersReturn.Invoke(listaUsuarios);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CallbackServer ReceiveListaTodosUsersReturn Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Arguments are forwarded in declared order, so reordering parameters here or in
        /// ReceiveComandoServer's type would silently swap same-typed values, for example value and
        /// value2, or the two id ints.
        /// </summary>
        void IReceiveService.ReceiveComando(string nomeUsuarioOrigem, int idcadUserOrigem, int idcadUserDestino, string comando, string value, string value2,int value3)
        {
            try
            {
                if (ReceiveComandoServer != null)
                {
                    ReceiveComandoServer.Invoke(nomeUsuarioOrigem, idcadUserOrigem, idcadUserDestino, comando, value, value2, value3);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CallbackServer ReceiveComando Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards only the user id; any timing or liveness tracking is left to the
        /// ReceivePulsoServer handler.
        /// </summary>
        void IReceiveService.ReceivePulso(int idcadusuario)
        {
            try
            {
                if (ReceivePulsoServer != null)
                {
                    ReceivePulsoServer.Invoke(idcadusuario);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CallbackServer ReceivePulso Error: " + ex.Message);
            }

        }

        /// <summary>
        /// Forwards the client id, then the manager id, matching the two int slots of
        /// ReceivePulsoManagerServer in that order.
        /// </summary>
        void IReceiveService.ReceivePulsoManager(int idcadcliente, int idcadusuarioManager)
        {
            try
            {
                if (ReceivePulsoManagerServer != null)
                {
                    ReceivePulsoManagerServer.Invoke(idcadcliente, idcadusuarioManager);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CallbackServer ReceivePulsoManager Error: " + ex.Message);
            }


        }

        /// <summary>
        /// Keeps the destination id together with the list so that a handler can tell which
        /// recipient the dashboard data belongs to.
        /// </summary>
        void IReceiveService.ReturnListaDashboardti(int idcadUserDestinoAdm, List<DashboardTI> listaDashboardti)
        {
            try
            {
                if (ReciveListaDashboardTI != null)
                {

                    ReciveListaDashboardTI.Invoke(idcadUserDestinoAdm, listaDashboardti);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CallbackServer ReturnListaDashboardti Error: " + ex.Message);
            }
        }

        /// <summary>
        /// The interface maps to this explicit implementation, so callbacks run this body, which
        /// forwards to RecevieReturnListaProcessUserPc.
        /// </summary>
        void IReceiveService.ReturnListaProcessoInformationIndividual(int idcadUserEmitente, List<ProcessUtil> listaProcessUserPc)
        {
            try
            {
                if (RecevieReturnListaProcessUserPc != null)
                {

                    RecevieReturnListaProcessUserPc.Invoke(idcadUserEmitente, listaProcessUserPc);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer ReturnListaProcessoInformationIndividual Error: " + ex.Message);
            }

        }

        /// <summary>
        /// Forwards the emitter id and the services list to RecevieReturnListaServiceesUserPc,
        /// following the same pattern as the process list above.
        /// </summary>
        void IReceiveService.ReturnListaServicesIndividual(int idcadUserEmitente, List<ServicesUtil> listaServicesUserPc)
        {
            try
            {
                if (RecevieReturnListaServiceesUserPc != null)
                {

                    RecevieReturnListaServiceesUserPc.Invoke(idcadUserEmitente, listaServicesUserPc);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer ReturnListaServicesIndividual Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards a single Util object, together with the origin id, to ReciveOneUtil.
        /// </summary>
        void IReceiveService.ReceiveUtil(int idcadUserOrigem, Util classUtil)
        {
            try
            {
                if (ReciveOneUtil != null)
                {
                    ReciveOneUtil.Invoke(idcadUserOrigem, classUtil);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CallbackServer ReceiveUtil Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Has the same signature as the explicit
        /// IReceiveService.ReturnListaProcessoInformationIndividual. Interface calls go to the
        /// explicit one, so this body runs only when called directly on a CallbackServer reference,
        /// and it does nothing.
        /// </summary>
        public void ReturnListaProcessoInformationIndividual(int idcadUserEmitente, List<ProcessUtil> listaProcessUserPc)
        {

        }
        /// <summary>
        /// Unlike most handlers here, this catch also prints the stack trace.
        /// </summary>
        void IReceiveService.ReturnInserUpdatetUsuarioManager(CadUsuarioManagerSemCallback cadUsuarioManager)
        {
            try
            {
                if (ReceiveCadUsuarioManagerUpdate != null)
                {
                    ReceiveCadUsuarioManagerUpdate.Invoke(cadUsuarioManager);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CallbackServer ReturnInserUpdatetUsuarioManager Error: " + ex.Message + " trace: " + ex.StackTrace);
            }


        }

        /// <summary>
        /// Forwards the whole manager list to ReceiveListaUserManagerReturn in one call, not item
        /// by item.
        /// </summary>
        void IReceiveService.ReturnGetListaUsuarioManager(List<CadUsuarioManagerSemCallback> listaUsuarioManager)
        {
            try
            {
                if (ReceiveListaUserManagerReturn != null)
                {

                    ReceiveListaUserManagerReturn.Invoke(listaUsuarioManager);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CallbackServer ReturnGetListaUsuarioManager Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Insert results go to ReceiveCadGruporInsertReturn and update results to
        /// ReceiveCadGruporUpdateReturn, so a handler can subscribe to one without the other.
        /// </summary>
        void IReceiveService.ReturnInsertGrupo(CadGrupo cadGrupo)
        {
            try
            {
                if (ReceiveCadGruporInsertReturn != null)
                {
                    ReceiveCadGruporInsertReturn.Invoke(cadGrupo);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer ReturnInsertGrupo Error: " + ex.Message);
            }

        }

        void IReceiveService.ReturnUpdateGrupo(CadGrupo cadGrupo)
        {
            try
            {
                if (ReceiveCadGruporUpdateReturn != null)
                {
                    ReceiveCadGruporUpdateReturn.Invoke(cadGrupo);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer ReturnUpdateGrupo Error: " + ex.Message);
            }

        }

        /// <summary>
        /// Passes the list of CadUsuarioServer records to ReceiveUpdateComputadorGrupoReturn
        /// without inspecting it.
        /// </summary>
        void IReceiveService.ReturnUpdateComputadorGrupo(List<CadUsuarioServer> listaIdCadUsuarioServer)
        {
            try
            {

                if (ReceiveUpdateComputadorGrupoReturn != null)
                {

                    ReceiveUpdateComputadorGrupoReturn.Invoke(listaIdCadUsuarioServer);
                }

            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer ReturnUpdateComputadorGrupo Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards the group list to ReceiveListaCadGrupoReturn as received.
        /// </summary>
        void IReceiveService.ReturnGetListaCadGrupo(List<CadGrupo> listaCadGrupo)
        {
            try
            {
                if (ReceiveListaCadGrupoReturn != null)
                {
                    ReceiveListaCadGrupoReturn.Invoke(listaCadGrupo);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer ReturnGetListaCadGrupo Error: " + ex.Message);
            }



        }

        /// <summary>
        /// Forwards the emitter id with the reminder list, so a handler can tell whose CadLembrete
        /// records arrived.
        /// </summary>
        void IReceiveService.ReturnListaLembrete(int idcadUserEmitente, List<CadLembrete> listaCadLembrete)
        {
            try
            {
                if (ReceiveListaLembrete != null)
                {
                    ReceiveListaLembrete.Invoke(idcadUserEmitente, listaCadLembrete);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer ReturnListaLembrete Error: " + ex.Message);
            }


        }

        /// <summary>
        /// Same pattern as ReturnListaLembrete, applied to CadNotas and ReceiveListaNotas.
        /// </summary>
        void IReceiveService.ReturnListaNotas(int idcadUserEmitente, List<CadNotas> listaCadNotas)
        {
            try
            {
                if (ReceiveListaNotas != null)
                {
                    ReceiveListaNotas.Invoke(idcadUserEmitente, listaCadNotas);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer ReturnListaNotas Error: " + ex.Message);
            }


        }

        /// <summary>
        /// Public like ReceiveVersaoManager, so it can be invoked directly as well as through the
        /// interface. It forwards the emitter id and the log list to ReceiveListaCadLog.
        /// </summary>
        public void ReturnListaCadLog(int idcadUserEmitente, List<CadLog> listaCadLogDB)
        {

            try
            {
                if (ReceiveListaCadLog != null)
                {
                    ReceiveListaCadLog.Invoke(idcadUserEmitente, listaCadLogDB);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer ReturnListaNotas Error: " + ex.Message);
            }

        }

        /// <summary>
        /// Passes the manager id and the list of CadFalhaEventoLogon records to
        /// ReceiveNumeroEventosLogonFalha.
        /// </summary>
        void IReceiveService.ReceiveNumeroEventosLogonFalha(int idcadUserManager, List<CadFalhaEventoLogon> listaCadFalhaEventoLogon)
        {

            try
            {
                if (ReceiveNumeroEventosLogonFalha != null)
                {
                    ReceiveNumeroEventosLogonFalha.Invoke(idcadUserManager, listaCadFalhaEventoLogon);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer ReceiveNumeroEventosLogonFalha Error: " + ex.Message);
            }

        }

        /// <summary>
        /// The three ids are forwarded in the order idcadcliente, idcadUserEmitente,
        /// idCadUserManagerDestino, matching the three int slots of
        /// ReceiveListaUsuarioSistemOperacional.
        /// </summary>
        void IReceiveService.ReceiveListaUsuarioSistemOperacional(int idcadcliente, int idcadUserEmitente, int idCadUserManagerDestino, List<UsuarioSistemOperacional> ListarUsuariosSistemaOperacional)
        {
            try
            {
                if (ReceiveListaUsuarioSistemOperacional != null)
                {
                    ReceiveListaUsuarioSistemOperacional.Invoke(idcadcliente, idcadUserEmitente, idCadUserManagerDestino, ListarUsuariosSistemaOperacional);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer ReceiveListaUsuarioSistemOperacional Error: " + ex.Message);
            }

        }

        /// <summary>
        /// Same three-id order as the method above, here ending in the list of EventoLogonFalha
        /// records for ReceiveReturnListaEventosLogonFalha.
        /// </summary>
        void IReceiveService.ReceiveListaEventosLogonFalha(int idcadcliente, int idcadUserEmitente, int idCadUserManagerDestino, List<EventoLogonFalha> listaEventosLogonFalha)
        {

            try
            {
                if (ReceiveReturnListaEventosLogonFalha != null)
                {
                    ReceiveReturnListaEventosLogonFalha.Invoke(idcadcliente, idcadUserEmitente, idCadUserManagerDestino, listaEventosLogonFalha);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("CallbackServer ReceiveListaEventosLogonFalha Error: " + ex.Message);
            }

        }
    }
}
