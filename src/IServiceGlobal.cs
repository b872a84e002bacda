using System.Collections.Generic;
using System.ServiceModel;

namespace PrisaZa
{
    /// <summary>
    /// Servico global: login, pulso, informações e comandos dos hosts e managers
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IReceiveServiceGlobal))]
    public interface IServiceGlobal
    {
        [OperationContract]
        void StartUser(int idcadcliente, int idcadusuario, string assinatura, string versao, bool registroGlobalRegedit, string origem);

        [OperationContract]
        void StartUserManager(int idcadcliente, int idcadusuario, string versao);

        [OperationContract]
        void StartUserManagerWiew(int idcadcliente, int idcadusuario);

        [OperationContract]
        void UpdateUtil(int idcadcliente, int idcadusuario, string assinaturaLocal, int idcadUserDestinoAdm, Util utilMonitor);

        [OperationContract]
        void SendPulso(int idcadcliente, int idcadusuario, bool monitoramentotela, string version, string MiviTroUpdateVersion, int numeroEventosLogonFalha);

        [OperationContract]
        void SendPulsoManager(int idcadcliente, int idcadusuarioManager);

        [OperationContract]
        void SendComandoGlobal(int idcadcliente, string nomeUserManager, int idcadUserManager, int idcadUserDestino, string comando, string valueStr, string valueStrAux, int value2, int value3);

        [OperationContract]
        void SendComandoGlobalCmd(int idcadcliente, string nomeUserManager, int idcadUserOrigem, int idcadUserDestino, string comando, string valueStr, string valueStrAux, int value2, int value3, bool paraManagerCmd);

        [OperationContract]
        void CheckUpdateSistema(int idcadcliente, int idcadusuario, string versao);

        [OperationContract]
        void SendListaProcessoInformationIndividual(int idcadUserEmitente, int idcadcliente, int idcadUsuarioAdm, List<ProcessUtil> listaProcessUserPc);

        [OperationContract]
        void SendListaServicesIndividual(int idcadUserEmitente, int idcadcliente, int idcadUsuarioAdm, List<ServicesUtil> listaServicesUserPc);

        [OperationContract]
        void SendListaEventosLogonFalha(int idcadcliente, int idcadUserEmitente, int idcadUserDestinoAdm, List<EventoLogonFalha> listaEventosLogonFalha);

        [OperationContract]
        void SendListaUsuarioSistemOperacional(int idcadcliente, int idcadUserEmitente, int idCadUserDestino, List<UsuarioSistemOperacional> ListarUsuariosSistemaOperacional);

        [OperationContract]
        void LogofUserManager(int idcadcliente, int idcadusuarioManager, string email_cliente, string senha_cliente);
    }
}
