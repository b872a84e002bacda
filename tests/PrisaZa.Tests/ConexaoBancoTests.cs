using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PrisaZa.Tests
{
    [Collection("servidor")]
    public class ConexaoBancoTests
    {
        private static List<string> Consulta(Func<ConexaoBanco, List<CadLog>> consulta)
        {
            ConexaoBanco banco = new ConexaoBanco();
            Assert.True(banco.conecta(Servidor.Clientes[0]));
            List<string> descricoes = consulta(banco).Select(l => l.Descricao).ToList();
            banco.fechar_conexao();
            return descricoes;
        }

        [Fact]
        public void ListasDeLogFiltramPorHostTipoEDatas()
        {
            Servidor.Semeia();
            Servidor.Executa(Servidor.Clientes[0], "INSERT INTO cad_log (descricao, data_inicio, data_fim, tipo_acao, id_cadusuario) VALUES " +
                "('janeiro', '2026-01-10 10:00:00', '2026-01-10 11:00:00', 'tipo_file_delete', 1)," +
                "('marco', '2026-03-10 10:00:00', '2026-03-10 11:00:00', 'tipo_file_delete', 1)," +
                "('outro host', '2026-01-10 10:00:00', '2026-01-10 11:00:00', 'tipo_file_delete', 2)," +
                "('remoto', '2026-01-12 10:00:00', '2026-01-12 11:00:00', 'tipo_remoto', 1)");
            string inicio = "2026-01-01 00:00:00", fim = "2026-01-31 23:59:59";

            Assert.Equal(new[] { "janeiro" }, Consulta(b => b.GetListaCadLogAnerior(1, "tipo_file_delete", inicio, fim)));
            Assert.Equal(new[] { "remoto" }, Consulta(b => b.GetListaCadLogAnerior(1, "tipo_remoto", inicio, fim)));
            Assert.Equal(new[] { "janeiro" }, Consulta(b => b.GetListaCadLog(1, "tipo_file_delete", inicio, fim)));
            Assert.Equal(new[] { "remoto" }, Consulta(b => b.GetListaCadLog(1, "tipo_remoto", inicio, fim)));
        }
    }
}
