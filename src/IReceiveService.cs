using PrisaZa.Class;
using System.Collections.Generic;
using System.ServiceModel;

namespace PrisaZa {  
   
    /// <summary>
    /// metodo de interface de comunicação do cliente com a classe ReceiveService
    /// </summary>
    public interface IReceiveService
    {
        /// <summary>
        /// Retorno do cadastro do usuário, seja ele criado por nos de forma manual ou automatica via registry
        /// 
        /// 
        /// //Status
        //False (Inválida) - 0
        //True (Válida) - 1
        //True (Conectado) - 2
        //True (Não permitido) - 3
        //True (Servidor não ativo) - 4
        //True (Cliente na lista de bloqueio) - 5
        //True (Cliente bloqueou) - 6
        //True (Service Reiniciado) - 7
        //True (Service Parado) - 8
        //True (Update está ocorrendo neste momento) - 9
        //Error - 99
        /// </summary>
        /// <param name="cadUsuarioLocal"></param>
        [OperationContract(IsOneWay = true)]
        void InsertUsuarioReturn(CadUsuarioServer cadUsuarioLocal);

        /// <summary>
        /// One-way return of the user validation. The result arrives as a separate call rather than
        /// as a return value, so the caller must match it to its request through the
        /// CadUsuarioServer data it carries.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void StartValidaUserReturn(CadUsuarioServer cadUsuarioLocal);

        /// <summary>
        /// Same one-way return pattern for validating a manager user. No status is returned to the
        /// sender of the original request.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void StartValidaUserADMReturn(CadUsuarioManager cadusuarioManager);

        /// <summary>
        /// One-way return of the client contract validation. Since the sender gets no reply on this
        /// call, any failure must be signalled inside CadClienteContrato.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ValidaDadosClienteReturn(CadClienteContrato cadClient);


        #region[Inicio comandos CMD Viewer Remoto]
        /// <summary>
        /// Recebe o comando iniciado pelo client manager ou por outro meio e direciona ao client host
        /// </summary>
        /// <param name="nomeUsuarioOrigem"></param>
        /// <param name="idcadUserOrigem"></param>
        /// <param name="idcadUserDestino"></param>
        /// <param name="comando"></param>
        /// <param name="value"></param>
        /// <param name="value2"></param>
        /// <param name="value3"></param>
        [OperationContract(IsOneWay = true)]
        void ReceiveComando(string nomeUsuarioOrigem, int idcadUserOrigem, int idcadUserDestino, string comando, string value, string value2, int value3);
        #endregion

        /// <summary>
        /// HostTVPulso
        /// </summary>
        /// <param name="idcadusuario"></param>
        [OperationContract(IsOneWay = true)]
        void ReceivePulso(int idcadusuario);

        /// <summary>
        /// ManagerPulso
        /// </summary>
        /// <param name="idcadcliente"></param>
        /// <param name="idcadusuarioManager"></param>
        [OperationContract(IsOneWay = true)]
        void ReceivePulsoManager(int idcadcliente, int idcadusuarioManager);

        /// <summary>
        /// Update old dados from user
        /// </summary>
        /// <param name="cadUsuarioServer"></param>
        [OperationContract(IsOneWay = true)]
        void ReceiveCadUsuarioUpdate(CadUsuarioServer cadUsuarioServer);


        /// <summary>
        /// Recebe a versão do software manager atual antigo para analizar a necessidade de updatear no manager
        /// </summary>
        /// <param name="versaoManager"></param>
        [OperationContract(IsOneWay = true)]
        void ReceiveVersaoManager(int versaoManager);

        #region[Info notebook and Desktop]
        /// <summary>
        /// Envia para o client manager principal
        /// </summary>
        /// <param name="listaUsuarios"></param>
        [OperationContract(IsOneWay = true)]
        void ReceiveListaTodosUsersReturn(List<CadUsuarioServer> listaUsuarios);

        /// <summary>
        /// Retorna a lista de lembretes para o cliente manager
        /// </summary>
        /// <param name="idcadUserEmitente"></param>
        /// <param name="listaCadLembrete"></param>
        [OperationContract(IsOneWay = true)]
        void ReturnListaLembrete(int idcadUserEmitente, List<CadLembrete> listaCadLembrete);

        /// <summary>
        /// Retorna a lista de notas para o cliente manager
        /// </summary>
        /// <param name="idcadUserEmitente"></param>
        /// <param name="listaCadNotas"></param>
        [OperationContract(IsOneWay = true)]
        void ReturnListaNotas(int idcadUserEmitente, List<CadNotas> listaCadNotas);

        /// <summary>
        /// Retorna a lista de logs para o cliente manager
        /// </summary>
        /// <param name="idcadUserEmitente"></param>
        /// <param name="listaCadLogDB"></param>
        [OperationContract(IsOneWay = true)]
        void ReturnListaCadLog(int idcadUserEmitente, List<CadLog> listaCadLogDB);


        /// <summary>
        /// Retorna o tempo de stardup e shutdown do usuario ou computador
        /// </summary>
        /// <param name="idcadUserOrigem"></param>
        /// <param name="classUtil"></param>
        [OperationContract(IsOneWay = true)]
        void ReceiveUtil(int idcadUserOrigem, Util classUtil);

        /// <summary>
        /// Retorna o dashboard por dia do usuário
        /// </summary>
        /// <param name="idCadUserManagerDestino"></param>
        /// <param name="listaDashboardti"></param>
        [OperationContract(IsOneWay = true)]
        void ReturnListaDashboardti(int idCadUserManagerDestino, List<DashboardTI> listaDashboardti);

        #endregion

        #region[Dados de processos e services individual]
        /// <summary>
        /// Envia a lista de processos do computador host para o computador manager
        /// </summary>
        /// <param name="idcadUserEmitente"></param>
        /// <param name="listaProcessUserPc"></param>

        [OperationContract(IsOneWay = true)]
        void ReturnListaProcessoInformationIndividual(int idcadUserEmitente, List<ProcessUtil> listaProcessUserPc);

        /// <summary>
        /// Envia a lista de servicos para o computador manager
        /// </summary>
        /// <param name="idcadUserEmitente"></param>
        /// <param name="listaServicesUserPc"></param>
        [OperationContract(IsOneWay = true)]
        void ReturnListaServicesIndividual(int idcadUserEmitente, List<ServicesUtil> listaServicesUserPc);
        #endregion

        #region[Usuarios manager view restrição]

        /// <summary>
        /// Retorno do insert ou update de usuario manager
        /// </summary>
        /// <param name="cadUsuarioManager"></param>
        [OperationContract(IsOneWay = true)]
        void ReturnInserUpdatetUsuarioManager(CadUsuarioManagerSemCallback cadUsuarioManager);

        /// <summary>
        /// Retorno da lista de usuario manager
        /// </summary>
        /// <param name="listaUsuarioManager"></param>
        [OperationContract(IsOneWay = true)]
        void ReturnGetListaUsuarioManager(List<CadUsuarioManagerSemCallback> listaUsuarioManager);
        #endregion

        #region[Grupos manager]

        /// <summary>
        /// Retorno do insert de grupo
        /// </summary>
        /// <param name="cadGrupo"></param>
        [OperationContract(IsOneWay = true)]
        void ReturnInsertGrupo(CadGrupo cadGrupo);

        /// <summary>
        /// Retorno do update de grupo
        /// </summary>
        /// <param name="cadGrupo"></param>
        [OperationContract(IsOneWay = true)]
        void ReturnUpdateGrupo(CadGrupo cadGrupo);

        /// <summary>
        /// Retorno do update de grupo dos computadores
        /// </summary>
        /// <param name="listaIdCadUsuarioServer"></param>
        [OperationContract(IsOneWay = true)]
        void ReturnUpdateComputadorGrupo(List<CadUsuarioServer> listaIdCadUsuarioServer);

        /// <summary>
        /// Retorno da lista de grupos cadastrados
        /// </summary>
        /// <param name="listaCadGrupo"></param>
        [OperationContract(IsOneWay = true)]
        void ReturnGetListaCadGrupo(List<CadGrupo> listaCadGrupo);
        #endregion

        #region[Eventos logon falhos do windows]
        /// <summary>
        /// Retorna se existe falha eventos logon log1
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ReceiveNumeroEventosLogonFalha(int idcadUserManager, List<CadFalhaEventoLogon> listaCadFalhaEventoLogon);

        /// <summary>
        /// Retorna falhas dos eventos de login do usuario selecionado
        /// </summary>
        /// <param name="idcadcliente"></param>
        /// <param name="idcadUserEmitente"></param>
        /// <param name="idCadUserManagerDestino"></param>
        /// <param name="listaEventosLogonFalha"></param>
        [OperationContract(IsOneWay = true)]
        void ReceiveListaEventosLogonFalha(int idcadcliente, int idcadUserEmitente, int idCadUserManagerDestino, List<EventoLogonFalha> listaEventosLogonFalha);
        #endregion

        #region[Usuarios do Sistema Operacional]
        /// <summary>
        /// Retorna lista de usuarios do sistema operacional
        /// </summary>
        /// <param name="idcadcliente"></param>
        /// <param name="idcadUserEmitente"></param>
        /// <param name="idCadUserManagerDestino"></param>
        /// <param name="ListarUsuariosSistemaOperacional"></param>
        [OperationContract(IsOneWay = true)]
        void ReceiveListaUsuarioSistemOperacional(int idcadcliente, int idcadUserEmitente, int idCadUserManagerDestino, List<UsuarioSistemOperacional> ListarUsuariosSistemaOperacional);
        #endregion

    }
}
