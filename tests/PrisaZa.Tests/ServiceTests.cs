using Xunit;

namespace PrisaZa.Tests
{
    [Collection("servidor")]
    public class ServiceTests
    {
        [Fact]
        public void LoginDoManagerRegistraCallbackESenhaErradaRecebeNulo()
        {
            Servidor.Recarrega();

            CadUsuarioManager manager = new ConsoleManager("ana", "a1").retorno;
            Assert.Equal(1, manager.id);
            Assert.Equal(1, manager.idcliente);
            CadUsuarioManager memoria = ServiceGlobal.listClienteContrato[1].listaUsuarioManagerDic[1];
            Assert.True(memoria.managerOnline);
            Assert.NotNull(memoria.callback);

            Assert.Null(new ConsoleManager("bruno", "errada").retorno);
            Assert.False(ServiceGlobal.listClienteContrato[1].listaUsuarioManagerDic[2].managerOnline);
        }

        [Fact]
        public void PulsoMantemManagerOnlineEnquantoOutroSemPulsoFicaOffline()
        {
            Servidor.Recarrega();
            ConsoleManager ana = new ConsoleManager("ana", "a1");
            new ConsoleManager("bruno", "b2");
            CadUsuarioManager memoriaAna = ServiceGlobal.listClienteContrato[1].listaUsuarioManagerDic[1];
            CadUsuarioManager memoriaBruno = ServiceGlobal.listClienteContrato[1].listaUsuarioManagerDic[2];

            for (int verificacao = 1; verificacao <= 4; verificacao++)
            {
                ana.callback.onViewerClient.SendPulsoManager(1, 1);
                Assert.True(Servidor.Espera(() => ana.Conta("pulso 1") == verificacao));
                Program.VerificaStatus();
                int esperado = verificacao % 4;
                Assert.True(Servidor.Espera(() => memoriaBruno.countPulsoManager == esperado));
            }

            Assert.True(memoriaAna.managerOnline);
            Assert.False(memoriaBruno.managerOnline);
        }
    }
}
