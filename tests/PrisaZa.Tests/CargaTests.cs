using System.Linq;
using Xunit;

namespace PrisaZa.Tests
{
    [Collection("servidor")]
    public class CargaTests
    {
        [Fact]
        public void CargaInicialPreencheClientesManagersEHosts()
        {
            Servidor.Recarrega();

            var clientes = ServiceGlobal.listClienteContrato;
            Assert.Equal(new[] { 1, 2 }, clientes.Keys.OrderBy(k => k));
            Assert.Equal("prisaza_cliente1", clientes[1].database);
            Assert.Equal(new[] { "ana", "bruno" }, clientes[1].listaUsuarioManagerDic.Values.Select(m => m.nome).OrderBy(n => n));
            Assert.Equal(new[] { 1, 2 }, clientes[1].listaUsuariosDic.Keys.OrderBy(k => k));
            Assert.Equal("PC-Financeiro", clientes[1].listaUsuariosDic[2].descricao);
            Assert.Equal("prisaza_cliente1", clientes[1].listaUsuariosDic[2].database);
            Assert.Equal("200.1.1.1", clientes[1].listaUsuariosDic[1].utilHistoricoDb.ippublico);
            Assert.Equal("FINANCEIRO", clientes[1].listaUsuariosDic[2].utilMonitor.nomecomputador);
            Assert.Equal("carla", clientes[2].listaUsuarioManagerDic[1].nome);
            Assert.Equal("PC-Loja", clientes[2].listaUsuariosDic[1].descricao);
        }
    }
}
