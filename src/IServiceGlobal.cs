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
        [OperationContract(IsOneWay = true)]
        void StartUser(int idcadcliente, int idcadusuario, string assinatura, string versao, bool registroGlobalRegedit, string origem);

        [OperationContract(IsOneWay = true)]
        void StartUserManager(int idcadcliente, int idcadusuario, string versao);

        [OperationContract(IsOneWay = true)]
        void StartUserManagerWiew(int idcadcliente, int idcadusuario);

        [OperationContract(IsOneWay = true)]
        void UpdateUtil(int idcadcliente, int idcadusuario, string assinaturaLocal, int idcadUserDestinoAdm, Util utilMonitor);

        [OperationContract(IsOneWay = true)]
        void SendPulso(int idcadcliente, int idcadusuario, bool monitoramentotela, string version, string MiviTroUpdateVersion, int numeroEventosLogonFalha);

        [OperationContract(IsOneWay = true)]
        void SendPulsoManager(int idcadcliente, int idcadusuarioManager);

        [OperationContract(IsOneWay = true)]
        void SendComandoGlobal(int idcadcliente, string nomeUserManager, int idcadUserManager, int idcadUserDestino, string comando, string valueStr, string valueStrAux, int value2, int value3);

        [OperationContract(IsOneWay = true)]
        void SendComandoGlobalCmd(int idcadcliente, string nomeUserManager, int idcadUserOrigem, int idcadUserDestino, string comando, string valueStr, string valueStrAux, int value2, int value3, bool paraManagerCmd);

        [OperationContract(IsOneWay = true)]
        void CheckUpdateSistema(int idcadcliente, int idcadusuario, string versao);

        [OperationContract(IsOneWay = true)]
        void SendListaProcessoInformationIndividual(int idcadUserEmitente, int idcadcliente, int idcadUsuarioAdm, List<ProcessUtil> listaProcessUserPc);

        [OperationContract(IsOneWay = true)]
        void SendListaServicesIndividual(int idcadUserEmitente, int idcadcliente, int idcadUsuarioAdm, List<ServicesUtil> listaServicesUserPc);

        [OperationContract(IsOneWay = true)]
        void SendListaEventosLogonFalha(int idcadcliente, int idcadUserEmitente, int idcadUserDestinoAdm, List<EventoLogonFalha> listaEventosLogonFalha);

        [OperationContract(IsOneWay = true)]
        void SendListaUsuarioSistemOperacional(int idcadcliente, int idcadUserEmitente, int idCadUserDestino, List<UsuarioSistemOperacional> ListarUsuariosSistemaOperacional);

        [OperationContract(IsOneWay = true)]
        void LogofUserManager(int idcadcliente, int idcadusuarioManager, string email_cliente, string senha_cliente);
    }
}
