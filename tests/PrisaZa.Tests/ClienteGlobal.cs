using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace PrisaZa.Tests
{
    /// <summary>
    /// A host or manager of the tests on the global service: its callbacks are kept as lines of
    /// text, in the order they arrived.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class ClienteGlobal : IReceiveServiceGlobal
    {
        public readonly List<string> recebidos = new List<string>();
        public readonly IServiceGlobal canal;

        public ClienteGlobal()
        {
            canal = new DuplexChannelFactory<IServiceGlobal>(new InstanceContext(this), CallbackServer.CreateBinding(),
                new EndpointAddress("net.tcp://127.0.0.1:4776/ServiceGlobal")).CreateChannel();
        }

        public void ReceivePulso(int idcadusuario) { Anota("pulso " + idcadusuario); }

        public void ReceiveComandoGlobal(string nomeUserManager, int idcadUserManager, string comando, string valueStr, string valueStrAux, int value2, int value3)
        {
            Anota("comando " + nomeUserManager + " " + idcadUserManager + " " + comando + " " + valueStr);
        }

        public void ReceiveComandoGlobalCmd(string nomeUserManager, int idcadUserOrigem, int idcadUserDestino, string comando, string valueStr, string valueStrAux, int value2, int value3)
        {
            Anota("cmd " + nomeUserManager + " " + idcadUserOrigem + ">" + idcadUserDestino + " " + comando + " " + valueStr);
        }

        public void ReceiveCheckUpdateSistema(int idcadusuario, CadFileUpdate cadFileUpdate, bool isFileLast)
        {
            Anota("update " + cadFileUpdate.filename + " " + cadFileUpdate.filebyte.Length + " " + isFileLast);
        }

        private void Anota(string linha)
        {
            lock (recebidos) recebidos.Add(linha);
        }

        public bool Recebeu(string linha)
        {
            return Servidor.Espera(() => { lock (recebidos) return recebidos.Contains(linha); });
        }
    }
}
