using System;
using System.Threading;
using Xunit;

namespace PrisaZa.Tests
{
    [Collection("servidor")]
    public class ServiceTests
    {
        /// <summary>
        /// A manager logged in to the main service through CallbackServer, as a console does.
        /// </summary>
        public static CallbackServer Login(string nome, string senha, out CadUsuarioManager retorno)
        {
            CadUsuarioManager recebido = null;
            ManualResetEventSlim chegou = new ManualResetEventSlim();
            CallbackServer console = new CallbackServer();
            console.ReceiveStartValidaUserAdmReturn = m => { recebido = m; chegou.Set(); };
            console.CreateChannelManager(Guid.NewGuid());
            console.onViewerClient.StartValidaUserADM(nome, senha, "um@cliente", "senha1");
            Assert.True(chegou.Wait(10000));
            retorno = recebido;
            return console;
        }

        [Fact]
        public void LoginDoManagerRegistraCallbackESenhaErradaRecebeNulo()
        {
            Servidor.Recarrega();
            CadUsuarioManager manager;

            Login("ana", "a1", out manager);
            Assert.Equal(1, manager.id);
            Assert.Equal(1, manager.idcliente);
            CadUsuarioManager memoria = ServiceGlobal.listClienteContrato[1].listaUsuarioManagerDic[1];
            Assert.True(memoria.managerOnline);
            Assert.NotNull(memoria.callback);

            Login("bruno", "errada", out manager);
            Assert.Null(manager);
            Assert.False(ServiceGlobal.listClienteContrato[1].listaUsuarioManagerDic[2].managerOnline);
        }

        [Fact]
        public void PulsoMantemManagerOnlineEnquantoOutroSemPulsoFicaOffline()
        {
            Servidor.Recarrega();
            CadUsuarioManager retorno;
            CallbackServer ana = Login("ana", "a1", out retorno);
            Login("bruno", "b2", out retorno);
            int pulsos = 0;
            ana.ReceivePulsoManagerServer = (idcliente, idmanager) => Interlocked.Increment(ref pulsos);
            CadUsuarioManager memoriaAna = ServiceGlobal.listClienteContrato[1].listaUsuarioManagerDic[1];
            CadUsuarioManager memoriaBruno = ServiceGlobal.listClienteContrato[1].listaUsuarioManagerDic[2];

            for (int verificacao = 1; verificacao <= 4; verificacao++)
            {
                ana.onViewerClient.SendPulsoManager(1, 1);
                Program.VerificaStatus();
                int esperado = verificacao % 4;
                Assert.True(Servidor.Espera(() => memoriaBruno.countPulsoManager == esperado));
            }

            Assert.True(Servidor.Espera(() => pulsos == 4));
            Assert.True(memoriaAna.managerOnline);
            Assert.False(memoriaBruno.managerOnline);
        }
    }
}
