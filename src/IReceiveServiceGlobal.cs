using System.ServiceModel;

namespace PrisaZa
{
    /// <summary>
    /// metodo de interface de comunicação do servico global com o cliente host ou manager
    /// </summary>
    public interface IReceiveServiceGlobal
    {
        /// <summary>
        /// Retorno do pulso enviado pelo host ou manager
        /// </summary>
        /// <param name="idcadusuario"></param>
        [OperationContract(IsOneWay = true)]
        void ReceivePulso(int idcadusuario);

        /// <summary>
        /// Comando enviado pelo manager (ou pelo servidor) ao host
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ReceiveComandoGlobal(string nomeUserManager, int idcadUserManager, string comando, string valueStr, string valueStrAux, int value2, int value3);

        /// <summary>
        /// Comando cmd entre manager e host, em qualquer direção
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ReceiveComandoGlobalCmd(string nomeUserManager, int idcadUserOrigem, int idcadUserDestino, string comando, string valueStr, string valueStrAux, int value2, int value3);

        /// <summary>
        /// Um arquivo da atualização; isFileLast marca o último
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ReceiveCheckUpdateSistema(int idcadusuario, CadFileUpdate cadFileUpdate, bool isFileLast);
    }
}
