using System.ServiceModel;

namespace PrisaZa
{
    /// <summary>
    /// Servico principal do manager: login e pulso; as respostas chegam pelo IReceiveService
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IReceiveService))]
    public interface IService
    {
        /// <summary>
        /// Valida o manager (cliente no banco principal, usuario no banco do cliente); o retorno
        /// chega em StartValidaUserADMReturn, nulo quando invalido
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void StartValidaUserADM(string nome, string senha, string email_cliente, string senha_cliente);

        /// <summary>
        /// Pulso do manager; retorna ReceivePulsoManager
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SendPulsoManager(int idcadcliente, int idcadusuarioManager);
    }
}
