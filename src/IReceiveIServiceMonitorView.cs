using PrisaZa.Class;
using System.Collections.Generic;
using System.ServiceModel;

namespace PrisaZa
{
    /// <summary>
    /// metodo de interface de comunicação do cliente com o wcf interno
    /// </summary>
    public interface IReceiveIServiceMonitorView
    {
        /// <summary>
        /// Recebe as informações dos monitores e inves do monitor
        /// </summary>
        /// <param name="idcadusuario"></param>
        /// <param name="listaMonitores"></param>
        [OperationContract(IsOneWay = true)]
        void ReceiveMonitorHostInfo(int idcadusuario, List<Monitores> listaMonitores);

        /// <summary>
        /// One-way, so the caller neither waits nor learns whether the host handled the call. Like
        /// every IsOneWay operation, it must stay void.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ReceivePulso(int idcadusuario);

        /// <summary>
        /// Retorno para o comando remoto
        /// </summary>
        /// <param name="idUserManager"></param>
        /// <param name="nomeUserManager"></param>
        /// <param name="idcadUserDestino"></param>
        /// <param name="comando"></param>
        /// <param name="valueStr"></param>
        /// <param name="valueStrAux"></param>
        /// <param name="value2"></param>
        /// <param name="value3"></param>
        [OperationContract(IsOneWay = true)]
        void ReceiveComandoRemoto(int idUserManager, string nomeUserManager, int idcadUserDestino, string comando, string valueStr, string valueStrAux, int value2, int value3);

        /// <summary>
        /// Recebe o comando para screem na tecnica print screen para a view a partir do client pai
        /// </summary>
        /// <param name="classResolucao"></param>
        /// <param name="idcadUserOrigem"></param>
        [OperationContract(IsOneWay = true)]
        void ReceiveScreenPrintScreenManual(ClassResolucao classResolucao, int idcadUserOrigem);

         /// <summary>
        /// Recebe o comando para screem na tecnica webrtc a partir do client pai
        /// </summary>
        /// <param name="idcadcliente"></param>
        /// <param name="idcadUserOrigem"></param>
        /// <param name="idcadUserDestino"></param>
        /// <param name="imgWeb"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        [OperationContract(IsOneWay = true)]
        void ReceiveScreenWebManual(int idcadcliente, int idcadUserOrigem, int idcadUserDestino, byte[] imgWeb, int width, int height);

        /// <summary>
        /// Recebe o audio do cliente host para o manager
        /// </summary>
        /// <param name="idcadcliente"></param>
        /// <param name="idcadUserOrigem"></param>
        /// <param name="idcadUserDestino"></param>
        /// <param name="audioWeb"></param>
        [OperationContract(IsOneWay = true)]
        void ReceiveScreenAudioManual(int idcadcliente, int idcadUserOrigem, int idcadUserDestino, byte[] audioWeb);

        /// <summary>
        /// Recebe e retorna a lista de log do usuario Host a partir do cliente local host
        /// </summary>
        /// <param name="idcadcliente"></param>
        /// <param name="idcadUserHost"></param>
        /// <param name="novaLista"></param>
        /// <returns></returns>
        [OperationContract]
        List<string> GetListaLogHost(int idcadcliente, int idcadUserHost, bool novaLista);

        #region[Chat Support remoto]
        /// <summary>
        /// Text arrives as bytes under a parameter named imgByte. Encoding and decoding must agree
        /// on both ends, because a one-way call returns no error if they do not.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ReceiveText(int idcadUserOrigem, byte[] imgByte);

        /// <summary>
        /// One-way call carrying raw image bytes. Large images depend on the message size limits of
        /// the binding, and a message rejected on that account is not reported back to the sender.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ReceiveImage(int idcadUserOrigem, byte[] imgByte);
        #endregion

    }
}
