using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Xunit;

namespace PrisaZa.Tests
{
    /// <summary>
    /// What a test client got through its callbacks, as lines of text in the order they arrived.
    /// </summary>
    public class Recebidos
    {
        public readonly List<string> recebidos = new List<string>();

        protected void Anota(string linha)
        {
            lock (recebidos) recebidos.Add(linha);
        }

        public int Conta(string linha)
        {
            lock (recebidos) return recebidos.Count(r => r == linha);
        }

        public bool Recebeu(string linha)
        {
            return Servidor.Espera(() => Conta(linha) > 0);
        }
    }

    /// <summary>
    /// A host or manager of the tests on the global service.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class ClienteGlobal : Recebidos, IReceiveServiceGlobal
    {
        public readonly IServiceGlobal canal;

        public ClienteGlobal()
        {
            canal = new DuplexChannelFactory<IServiceGlobal>(new InstanceContext(this), CallbackServer.CreateBinding(),
                new EndpointAddress("net.tcp://127.0.0.1:4776/ServiceGlobal")).CreateChannel();
            Servidor.abertos.Add((ICommunicationObject)canal);
        }

        /// <summary>
        /// A host of client 1 logged in, and seen online.
        /// </summary>
        public static ClienteGlobal Host(int idcadusuario)
        {
            ClienteGlobal host = new ClienteGlobal();
            host.canal.StartUser(1, idcadusuario, "ass" + idcadusuario, "1.0", true, "teste");
            Assert.True(Servidor.Espera(() => ServiceGlobal.listClienteContrato[1].listaUsuariosDic[idcadusuario].statusServiceGlobal));
            return host;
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
    }

    /// <summary>
    /// A manager console of client 1 logged in to the main service through CallbackServer.
    /// </summary>
    public class ConsoleManager : Recebidos
    {
        public readonly CallbackServer callback = new CallbackServer();
        public CadUsuarioManager retorno;

        public ConsoleManager(string nome, string senha)
        {
            ManualResetEventSlim chegou = new ManualResetEventSlim();
            callback.ReceiveStartValidaUserAdmReturn = m => { retorno = m; chegou.Set(); };
            callback.ReceivePulsoManagerServer = (idcliente, idmanager) => Anota("pulso " + idmanager);
            callback.ReceiveCadUsuarioUpdateAux = u => Anota("update " + u.id + " " + u.statusServiceGlobal);
            callback.ReceiveListaTodosUsersReturn = l => Anota("lista " + string.Join(",", l.Select(u => u.descricao)));
            callback.RecevieReturnListaProcessUserPc = (id, l) => Anota("processos " + id + " " + string.Join(",", l.Select(p => p.name)));
            callback.RecevieReturnListaServiceesUserPc = (id, l) => Anota("servicos " + id + " " + string.Join(",", l.Select(s => s.Name)));
            callback.ReceiveReturnListaEventosLogonFalha = (c, id, m, l) => Anota("eventos " + id + ">" + m + " " + string.Join(",", l.Select(e => e.TargetUserName)));
            callback.ReceiveListaUsuarioSistemOperacional = (c, id, m, l) => Anota("usuariosso " + id + ">" + m + " " + string.Join(",", l.Select(u => u.Nome)));
            callback.ReceiveComandoServer = (origem, o, d, comando, v, v2, v3) => Anota("comando " + origem + " " + comando);
            callback.CreateChannelManager(Guid.NewGuid());
            Servidor.abertos.Add((ICommunicationObject)callback.onViewerClient);
            callback.onViewerClient.StartValidaUserADM(nome, senha, "um@cliente", "senha1");
            Assert.True(chegou.Wait(10000));
        }
    }
}
