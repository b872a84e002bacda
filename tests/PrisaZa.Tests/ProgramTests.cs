using System.IO;
using Xunit;

namespace PrisaZa.Tests
{
    [Collection("servidor")]
    public class ProgramTests
    {
        private static string Comando(string linha)
        {
            StringWriter saida = new StringWriter();
            Assert.True(Program.ExecutaComando(linha, saida));
            return saida.ToString().Replace("\r", "");
        }

        [Fact]
        public void ComandosDoOperadorChegamAoServiceGlobal()
        {
            Servidor.Recarrega();
            ClienteGlobal host = ClienteGlobal.Host(1);
            ServiceGlobal.listaErrosConexaoBanco.Add("erro banco");
            ServiceGlobal.listaGlobalLoginLog.Add("login log");
            ServiceGlobal.listaErrosService.Add("erro service");

            Assert.Equal("1\tPC-Recepcao\tonline\n2\tPC-Financeiro\toffline\n", Comando("usuarios 1"));
            Assert.Equal("1\tana\toffline\n2\tbruno\toffline\n", Comando("managers 1"));
            Assert.EndsWith("erro banco\n", Comando("logs conexaoBanco"));
            Assert.EndsWith("login log\n", Comando("logsglobal login"));
            Comando("limpar service");
            Assert.True(Servidor.Espera(() => ServiceGlobal.listaErrosService.Count == 0));
            Comando("versao 7");
            Comando("checkversao 1 1");
            Assert.True(host.Recebeu("comando  0 checkUpdate$ 7"));
            Comando("reset 1 1");
            Assert.True(host.Recebeu("comando adm_server 0 $resetPc "));
            Assert.StartsWith("comandos:", Comando("usuarios"));
            Assert.StartsWith("comandos:", Comando("desconhecido 1"));
            Assert.False(Program.ExecutaComando("sair", new StringWriter()));
        }
    }
}
