using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Npgsql;
using Xunit;

namespace PrisaZa.Tests
{
    /// <summary>
    /// The databases of the tests, made from sql/ and seeded, and the server started once through
    /// Program.Iniciar for every test class of the collection.
    /// </summary>
    public class Servidor : IDisposable
    {
        public const string Principal = "miviTro";
        public static readonly string[] Clientes = { "prisaza_cliente1", "prisaza_cliente2" };
        /// <summary>
        /// Channels of the test clients, aborted when the next test reloads.
        /// </summary>
        public static readonly List<ICommunicationObject> abertos = new List<ICommunicationObject>();

        public Servidor()
        {
            Executa("postgres", "DROP DATABASE IF EXISTS \"" + Principal + "\"");
            Executa("postgres", "CREATE DATABASE \"" + Principal + "\"");
            Executa(Principal, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql", "principal.sql")));
            foreach (string banco in Clientes)
            {
                Executa("postgres", "DROP DATABASE IF EXISTS " + banco);
                Executa("postgres", "CREATE DATABASE " + banco);
                Executa(banco, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql", "cliente.sql")));
            }
            Semeia();
            Program.Iniciar();
            //mono's ServiceHost.Open leaves an open ambient transaction on this thread: the database
            //work of a test that runs here would join it and never be committed
            System.Transactions.Transaction.Current = null;
            //tests run the minute's work themselves, through Program.VerificaStatus
            Program.timerStatus.Stop();
        }

        public void Dispose()
        {
            Program.Parar();
        }

        /// <summary>
        /// Seeds the databases anew: clients 1 and 2 enabled, 3 disabled; client 1 has hosts 1
        /// and 2 (3 disabled) with machine info and managers 1 and 2; client 2 has one of each.
        /// </summary>
        public static void Semeia()
        {
            //the server's connections may still hold a reader's locks, which TRUNCATE would wait on
            Executa(Principal, "DELETE FROM cad_cliente;" +
                "INSERT INTO cad_cliente (id, nome, email, senha, maximo_usuarios, maximo_computadores, database, habilitado) VALUES " +
                "(1, 'Cliente Um', 'um@cliente', 'senha1', 5, 10, 'prisaza_cliente1', true)," +
                "(2, 'Cliente Dois', 'dois@cliente', 'senha2', 5, 10, 'prisaza_cliente2', true)," +
                "(3, 'Cliente Tres', 'tres@cliente', 'senha3', 5, 10, 'prisaza_cliente3', false)");
            foreach (string banco in Clientes)
                Executa(banco, "DELETE FROM cad_usuario; DELETE FROM cad_usuario_manager; DELETE FROM cad_log; DELETE FROM cad_informacao");
            Executa(Clientes[0], "INSERT INTO cad_usuario (id, assinatura, descricao, nome, senha, id_cadcliente, email_cliente, habilitado) VALUES " +
                "(1, 'ass1', 'PC-Recepcao', 'recepcao', 'x', 1, 'um@cliente', true)," +
                "(2, 'ass2', 'PC-Financeiro', 'financeiro', 'x', 1, 'um@cliente', true)," +
                "(3, 'ass3', 'PC-Antigo', 'antigo', 'x', 1, 'um@cliente', false);" +
                "INSERT INTO cad_usuario_manager (id, nome, senha, id_cadcliente, email_cliente, senha_cliente) VALUES " +
                "(1, 'ana', 'a1', 1, 'um@cliente', 'senha1'), (2, 'bruno', 'b2', 1, 'um@cliente', 'senha1');" +
                "INSERT INTO cad_informacao (idcadcliente, idcadusuario, ippublico, rdpporta, redeiplocal, nomecomputador) VALUES " +
                "(1, 1, '200.1.1.1', '3389', '10.0.0.1', 'RECEPCAO'), (1, 2, '200.1.1.2', '3389', '10.0.0.2', 'FINANCEIRO')");
            Executa(Clientes[1], "INSERT INTO cad_usuario (id, assinatura, descricao, nome, senha, id_cadcliente, email_cliente) VALUES " +
                "(1, 'ass1', 'PC-Loja', 'loja', 'x', 2, 'dois@cliente');" +
                "INSERT INTO cad_usuario_manager (id, nome, senha, id_cadcliente, email_cliente, senha_cliente) VALUES " +
                "(1, 'carla', 'c1', 2, 'dois@cliente', 'senha2')");
        }

        /// <summary>
        /// Seeds anew and loads as the start does.
        /// </summary>
        public static void Recarrega()
        {
            foreach (ICommunicationObject canal in abertos) canal.Abort();
            abertos.Clear();
            Semeia();
            Program.Carrega();
        }

        public static void Executa(string banco, string sql)
        {
            using (NpgsqlConnection conexao = Conecta(banco))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conexao))
                cmd.ExecuteNonQuery();
        }

        public static object Escalar(string banco, string sql)
        {
            using (NpgsqlConnection conexao = Conecta(banco))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conexao))
                return cmd.ExecuteScalar();
        }

        private static NpgsqlConnection Conecta(string banco)
        {
            NpgsqlConnection conexao = new NpgsqlConnection("Server=127.0.0.1;Port=5432;User Id=postgres;Pooling=false;Database=" + banco);
            conexao.Open();
            return conexao;
        }

        /// <summary>
        /// Waits up to ten seconds for a condition that a one-way call or a task makes true.
        /// </summary>
        public static bool Espera(Func<bool> condicao)
        {
            for (int i = 0; i < 200 && !condicao(); i++) Thread.Sleep(50);
            return condicao();
        }
    }

    [CollectionDefinition("servidor")]
    public class ServidorCollection : ICollectionFixture<Servidor> { }
}
