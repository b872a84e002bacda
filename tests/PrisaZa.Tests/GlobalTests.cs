using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace PrisaZa.Tests
{
    /// <summary>
    /// The global service's jobs, called over net.tcp on the started program.
    /// </summary>
    [Collection("servidor")]
    public class GlobalTests
    {
        private static CadUsuarioLista Host(int id) { return ServiceGlobal.listClienteContrato[1].listaUsuariosDic[id]; }
        private static CadUsuarioManager Manager(int id) { return ServiceGlobal.listClienteContrato[1].listaUsuarioManagerDic[id]; }

        [Fact]
        public void StartUserGuardaCallbackGravaDataOnlineEAvisaManagers()
        {
            Servidor.Recarrega();
            ConsoleManager ana = new ConsoleManager("ana", "a1");

            ClienteGlobal.Host(1);
            ClienteGlobal.Host(2);
            object callbackDoHost = Host(2).callbackGlobal;
            new ClienteGlobal().canal.StartUser(1, 99, "ass99", "1.0", true, "teste");
            new ClienteGlobal().canal.StartUser(1, 2, "ass1", "9.9", true, "outro");

            Assert.NotNull(Host(2).callbackGlobal);
            Assert.True(Host(2).registroGlobalRegedit);
            Assert.Equal(Host(2).ultimaDataOnline, Servidor.Escalar(Servidor.Clientes[0], "SELECT dataonline FROM cad_usuario WHERE id = 2"));
            Assert.NotNull(Servidor.Escalar(Servidor.Clientes[0], "SELECT dataonline FROM cad_usuario WHERE id = 1"));
            Assert.True(ana.Recebeu("update 2 True"));
            Assert.Contains(ServiceGlobal.listaGlobalLoginLog, l => l.Contains("Start Id: 2 descricao: PC-Financeiro"));
            Assert.False(ServiceGlobal.listClienteContrato[1].listaUsuariosDic.ContainsKey(99));
            Assert.True(Servidor.Espera(() => ServiceGlobal.listaGlobalLoginLog.Any(l => l.Contains("origem: outro"))));
            Assert.Same(callbackDoHost, Host(2).callbackGlobal);
            Assert.Equal("1.0", Host(2).versao);
        }

        [Fact]
        public void SendPulsoDevolvePulsoEAtualizaEstado()
        {
            Servidor.Recarrega();
            ClienteGlobal host = ClienteGlobal.Host(1);

            host.canal.SendPulso(1, 1, true, "1.1", "up2", 3);
            host.canal.SendPulso(5, 1, true, "1.1", "up2", 3);

            Assert.True(host.Recebeu("pulso 1"));
            Assert.Equal("1.1", Host(1).versao);
            Assert.Equal("up2", Host(1).miviTroUpdateVersion);
            Assert.Equal(3, Host(1).numeroEventosLogonFalha);
            Assert.True(Host(1).monitoramentotela);
            Thread.Sleep(500);
            Assert.Equal(1, host.Conta("pulso 1"));
        }

        [Fact]
        public void UpdateUtilGuardaEmMemoriaEGravaUmaLinhaDeInformacao()
        {
            Servidor.Recarrega();
            CadUsuarioLista loja = ServiceGlobal.listClienteContrato[2].listaUsuariosDic[1];
            ClienteGlobal host = new ClienteGlobal();
            Util util = new Util { ippublico = "201.0.0.9", rdpPorta = "3390", redeiplocal = "192.168.0.9", nomecomputador = "LOJA",
                listaDiscos = new List<Discos> { new Discos { name = "C:" }, new Discos { name = "D:" } } };

            host.canal.UpdateUtil(2, 1, "errada", 0, util);
            host.canal.UpdateUtil(2, 1, "ass1", 0, util);
            host.canal.UpdateUtil(2, 1, "ass1", 0, util);

            Assert.True(Servidor.Espera(() => loja.utilMonitor != null && loja.utilHistoricoDb != null));
            Assert.Equal("201.0.0.9", loja.ippublico);
            Assert.Equal(new[] { "C:", "D:" }, loja.utilDesktop.listaDiscos.Select(d => d.name));
            Assert.True(Servidor.Espera(() => 1L == (long)Servidor.Escalar(Servidor.Clientes[1], "SELECT count(*) FROM cad_informacao WHERE idcadusuario = 1")));
            Thread.Sleep(500);
            Assert.Equal("3390", Servidor.Escalar(Servidor.Clientes[1], "SELECT rdpporta FROM cad_informacao WHERE idcadusuario = 1 AND ippublico = '201.0.0.9'"));
            Assert.Equal(1L, Servidor.Escalar(Servidor.Clientes[1], "SELECT count(*) FROM cad_informacao"));

            host.canal.UpdateUtil(2, 1, "ass1", 0, new Util { ippublico = "201.0.0.10", rdpPorta = "3391", redeiplocal = "192.168.0.10" });
            Assert.True(Servidor.Espera(() => "201.0.0.10".Equals(Servidor.Escalar(Servidor.Clientes[1], "SELECT ippublico FROM cad_informacao WHERE idcadusuario = 1"))));
            Assert.Equal("3391", Servidor.Escalar(Servidor.Clientes[1], "SELECT rdpporta FROM cad_informacao WHERE idcadusuario = 1"));
            Assert.Equal(1L, Servidor.Escalar(Servidor.Clientes[1], "SELECT count(*) FROM cad_informacao"));
        }

        [Fact]
        public void CheckUpdateSistemaEnviaOsArquivosComOUltimoMarcado()
        {
            Servidor.Recarrega();
            string pasta = AppDomain.CurrentDomain.BaseDirectory + "Update/MiviTro";
            Directory.CreateDirectory(pasta);
            File.WriteAllBytes(Path.Combine(pasta, "a.dll"), new byte[10]);
            File.WriteAllBytes(Path.Combine(pasta, "b.exe"), new byte[20]);
            ClienteGlobal host = ClienteGlobal.Host(1);
            Program.ExecutaComando("versao 2.0", TextWriter.Null);

            host.canal.CheckUpdateSistema(1, 1, "1.0");
            host.canal.CheckUpdateSistema(1, 7, "1.0");

            Assert.True(Servidor.Espera(() => host.recebidos.Count(r => r.StartsWith("update")) == 2));
            Assert.Equal(1, host.Conta("update a.dll 10 True") + host.Conta("update a.dll 10 False"));
            Assert.Equal(1, host.Conta("update b.exe 20 True") + host.Conta("update b.exe 20 False"));
            Assert.Equal(1, host.recebidos.Count(r => r.EndsWith("True")));

            host.canal.CheckUpdateSistema(1, 1, "2.0");
            Thread.Sleep(500);
            Assert.Equal(2, host.recebidos.Count(r => r.StartsWith("update")));
        }

        [Fact]
        public void StartUserManagerEStartUserManagerWiewGuardamCallbacks()
        {
            Servidor.Recarrega();
            ClienteGlobal manager = new ClienteGlobal();

            manager.canal.StartUserManager(1, 1, "3.0");
            manager.canal.StartUserManagerWiew(1, 2);
            manager.canal.StartUserManagerWiew(1, 42);

            Assert.True(Servidor.Espera(() => Manager(1).callbackGlobal != null && Host(2).CallbackGlobalRemotoAtivo != null));
            Assert.Equal("3.0", Manager(1).versao);
            Assert.True(Host(2).statusRemoto);
            Assert.Null(Host(1).CallbackGlobalRemotoAtivo);
        }

        [Fact]
        public void SendPulsoManagerDevolvePulsoERenovaCallback()
        {
            Servidor.Recarrega();
            ClienteGlobal manager = new ClienteGlobal();

            manager.canal.SendPulsoManager(1, 2);
            manager.canal.SendPulsoManager(1, 9);

            Assert.True(manager.Recebeu("pulso 2"));
            Assert.True(Servidor.Espera(() => Manager(2).callbackGlobal != null));
            Thread.Sleep(500);
            Assert.Equal(1, manager.recebidos.Count);
        }

        [Fact]
        public void SendComandoGlobalChegaAoHostEGravaLogDoReset()
        {
            Servidor.Recarrega();
            ClienteGlobal host = ClienteGlobal.Host(1);
            ClienteGlobal manager = new ClienteGlobal();

            manager.canal.SendComandoGlobal(1, "ana", 1, 1, "$resetPc", "gravarLog$", null, 0, 0);
            manager.canal.SendComandoGlobal(1, "ana", 1, 1, "$powerPc", null, null, 0, 0);
            manager.canal.SendComandoGlobal(1, "ana", 1, 2, "$resetPc", "gravarLog$", null, 0, 0);

            Assert.True(host.Recebeu("comando ana 1 $resetPc gravarLog$"));
            Assert.True(host.Recebeu("comando ana 1 $powerPc "));
            Assert.True(Servidor.Espera(() => 1L == (long)Servidor.Escalar(Servidor.Clientes[0], "SELECT count(*) FROM cad_log WHERE id_cadusuario = 1 AND tipo_acao = 'tipo_reset_pc' AND id_usermanager = 1")));
            Thread.Sleep(500);
            Assert.Equal(1L, Servidor.Escalar(Servidor.Clientes[0], "SELECT count(*) FROM cad_log"));
        }

        [Fact]
        public void SendComandoGlobalCmdChegaAoHostEAoManager()
        {
            Servidor.Recarrega();
            ClienteGlobal host = ClienteGlobal.Host(1);
            ClienteGlobal manager = new ClienteGlobal();
            manager.canal.StartUserManager(1, 2, "3.0");
            Assert.True(Servidor.Espera(() => Manager(2).callbackGlobal != null));

            manager.canal.SendComandoGlobalCmd(1, "bruno", 2, 1, "dir", "c:", null, 0, 0, false);
            Assert.True(host.Recebeu("cmd bruno 2>1 dir c:"));
            //the host answers once the command has come: under mono, with both sent at once, the
            //command sometimes never reached the host
            host.canal.SendComandoGlobalCmd(1, "host", 1, 2, "resposta", "ok", null, 0, 0, true);
            Assert.True(manager.Recebeu("cmd bruno 1>2 resposta ok"));
        }

        [Fact]
        public void ListasDoHostChegamAoManagerDoServicoPrincipal()
        {
            Servidor.Recarrega();
            ConsoleManager ana = new ConsoleManager("ana", "a1");
            ClienteGlobal host = ClienteGlobal.Host(2);

            host.canal.SendListaProcessoInformationIndividual(2, 1, 1, new List<ProcessUtil> { new ProcessUtil { name = "explorer", IconeByte = new byte[3] }, new ProcessUtil { name = "svchost" } });
            host.canal.SendListaServicesIndividual(2, 1, 1, new List<ServicesUtil> { new ServicesUtil { Name = "spooler" }, new ServicesUtil { Name = "w32time" } });
            host.canal.SendListaEventosLogonFalha(1, 2, 1, new List<EventoLogonFalha> { new EventoLogonFalha { TargetUserName = "admin", DataAcesso = DateTime.Now }, new EventoLogonFalha { TargetUserName = "guest" } });
            host.canal.SendListaUsuarioSistemOperacional(1, 2, 1, new List<UsuarioSistemOperacional> { new UsuarioSistemOperacional { Nome = "joao" }, new UsuarioSistemOperacional { Nome = "maria" } });
            host.canal.SendListaServicesIndividual(2, 1, 7, new List<ServicesUtil> { new ServicesUtil { Name = "perdido" } });

            Assert.True(ana.Recebeu("processos 2 explorer,svchost"));
            Assert.True(ana.Recebeu("servicos 2 spooler,w32time"));
            Assert.True(ana.Recebeu("eventos 2>1 admin,guest"));
            Assert.True(ana.Recebeu("usuariosso 2>1 joao,maria"));
            Assert.Equal(0, ana.Conta("servicos 2 perdido"));
        }

        [Fact]
        public void LogofUserManagerDesconectaELimpaOEstado()
        {
            Servidor.Recarrega();
            ConsoleManager ana = new ConsoleManager("ana", "a1");
            ClienteGlobal global = new ClienteGlobal();

            global.canal.LogofUserManager(1, 1, "um@cliente", "errada");
            Thread.Sleep(500);
            Assert.True(Manager(1).managerOnline);
            global.canal.LogofUserManager(1, 1, "um@cliente", "senha1");

            Assert.True(ana.Recebeu("comando serverGlobal $useremuso@desconect"));
            Assert.True(Servidor.Espera(() => !Manager(1).managerOnline));
            Assert.Null(Manager(1).callback);
        }

        [Fact]
        public void CheckUserStatusUsuarioDesligaHostSilenciosoEFechaLogAberto()
        {
            Servidor.Recarrega();
            ConsoleManager bruno = new ConsoleManager("bruno", "b2");
            ClienteGlobal.Host(1);
            ClienteGlobal host2 = ClienteGlobal.Host(2);
            CadLog log = Service.InsertCadLogBanco(1, 2, "ana", new CadLog { Descricao = "remoto", DataInicio = "2026-01-01 10:00:00", DataFim = "", TipoAcao = "tipo_remoto", IdCadUsuario = 2, IdUserManager = 1 });
            log.NomeConsultorRuning = "ana";
            Host(2).listaCadLogAbertos.Add(log);
            Host(2).consultorRemotoRuning = "ana";
            Host(2).statusRemotoRuning = true;

            for (int verificacao = 1; verificacao <= 2; verificacao++)
            {
                host2.canal.SendPulso(1, 2, false, "1.0", null, 0);
                Assert.True(Servidor.Espera(() => host2.Conta("pulso 2") == verificacao));
                Program.VerificaStatus();
                Assert.True(Servidor.Espera(() => Host(1).countPulsoServicoGlobal == verificacao % 2));
            }

            Assert.True(Servidor.Espera(() => !Host(1).statusServiceGlobal));
            Assert.True(Host(2).statusServiceGlobal);
            Assert.True(bruno.Recebeu("update 1 False"));
            Assert.True(Servidor.Espera(() => "1.0".Equals(Servidor.Escalar(Servidor.Clientes[0], "SELECT versao FROM cad_usuario WHERE id = 1"))));
            Assert.True(Servidor.Espera(() => Host(2).listaCadLogAbertos.Count == 0));
            Assert.NotEqual("", Servidor.Escalar(Servidor.Clientes[0], "SELECT data_fim FROM cad_log WHERE id = " + log.Id));
            Assert.Equal("ana", Host(2).consultorUltimoRemotoRuning);
        }

        [Fact]
        public void ListasDeLogCortamLimpamPorNomeEAutomaticamente()
        {
            ServiceGlobal servico = Program.serviceGlobal;
            ServiceGlobal.listaErrosService = Enumerable.Range(0, 250).Select(i => "s" + i).ToList();
            ServiceGlobal.listaGlobalPulsoLog = Enumerable.Range(0, 150).Select(i => "p" + i).ToList();
            ServiceGlobal.listaErrosServiceTransfer = Enumerable.Range(0, 501).Select(i => "t" + i).ToList();
            ServiceGlobal.listaGlobalSetOffLog = Enumerable.Range(0, 400).Select(i => "o" + i).ToList();

            Assert.Equal(Enumerable.Range(150, 100).Select(i => "s" + i), servico.GetListaLogErros("service"));
            Assert.Equal(150, servico.GetListaLogGlobalTabInternoLog("pulso").Count);
            Assert.Empty(servico.GetListaLogErros("desconhecida"));

            servico.ClearListaLogErros(null, true);
            Assert.True(Servidor.Espera(() => ServiceGlobal.listaErrosServiceTransfer.Count == 1));
            Assert.EndsWith("Itens deletados: 501", ServiceGlobal.listaErrosServiceTransfer[0]);
            Assert.Equal(400, ServiceGlobal.listaGlobalSetOffLog.Count);

            servico.ClearListaLogErros("global_pulso", false);
            Assert.True(Servidor.Espera(() => ServiceGlobal.listaGlobalPulsoLog.Count == 0));
            Assert.Equal(250, ServiceGlobal.listaErrosService.Count);
        }

        [Fact]
        public void EstaticosEnviamListaEAtualizacaoEAdicionamHost()
        {
            Servidor.Recarrega();
            ConsoleManager ana = new ConsoleManager("ana", "a1");

            ServiceGlobal.EnviaListaCadusuario(1, 1);
            ServiceGlobal.EnviaCadUsuarioUpdateParaUnicoManager(Host(2), 1, 1);
            ServiceGlobal.AddNovoUsuario(1, new CadUsuarioServer { id = 5, descricao = "PC-Novo", idcliente = 1, assinatura = "ass5" });
            ServiceGlobal.AddNovoUsuario(8, new CadUsuarioServer { id = 6, descricao = "PC-Perdido", idcliente = 8 });

            Assert.True(ana.Recebeu("lista PC-Recepcao,PC-Financeiro"));
            Assert.True(ana.Recebeu("update 2 False"));
            Assert.Equal("prisaza_cliente1", Host(5).database);
            ClienteGlobal.Host(5);
            Assert.False(ServiceGlobal.listClienteContrato.Values.Any(c => c.listaUsuariosDic.ContainsKey(6)));
        }
    }
}
