using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Threading;

namespace PrisaZa
{
    /// <summary>
    /// Inicio do servidor: carrega os dados do banco, abre os servicos e le os comandos do operador
    /// </summary>
    public class Program
    {
        public static ServiceGlobal serviceGlobal;
        public static ServiceHost hostService;
        public static ServiceHost hostServiceGlobal;
        public static System.Timers.Timer timerStatus;

        public static void Main(string[] args)
        {
            Iniciar();
            Console.WriteLine("Servidor iniciado: net.tcp porta 4775/Service e 4776/ServiceGlobal");
            string linha;
            while ((linha = Console.ReadLine()) != null)
            {
                if (!ExecutaComando(linha, Console.Out))
                {
                    Parar();
                    return;
                }
            }
            //sem entrada padrao o servidor continua rodando
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Iniciar()
        {
            serviceGlobal = new ServiceGlobal();
            Carrega();

            hostService = new ServiceHost(typeof(Service));
            hostService.AddServiceEndpoint(typeof(IService), CallbackServer.CreateBinding(), "net.tcp://" + IpVersaoServer.ipglobalprimario + ":4775/Service");
            hostService.Open();
            hostServiceGlobal = new ServiceHost(typeof(ServiceGlobal));
            hostServiceGlobal.AddServiceEndpoint(typeof(IServiceGlobal), CallbackServer.CreateBinding(), "net.tcp://" + IpVersaoServer.ipglobalprimario + ":4776/ServiceGlobal");
            hostServiceGlobal.Open();

            //a cada minuto verifica o status dos usuarios e limpa os logs
            timerStatus = new System.Timers.Timer(60000);
            timerStatus.Elapsed += (sender, e) => VerificaStatus();
            timerStatus.Start();
        }

        /// <summary>
        /// Carrega do banco os clientes, managers, hosts e a ultima informacao de cada maquina
        /// </summary>
        public static void Carrega()
        {
            serviceGlobal.preencheListaClienteServer();
            serviceGlobal.preencheListaUsuarioManager();
            serviceGlobal.preencheListaUsuarioServer();
            serviceGlobal.preencheListaUsuarioServerUtil();
        }

        public static void VerificaStatus()
        {
            foreach (int idcadcliente in ServiceGlobal.listClienteContrato.Keys)
            {
                serviceGlobal.CheckUserStatusUsuario(idcadcliente);
            }
            serviceGlobal.ClearListaLogErros(null, true);
        }

        public static void Parar()
        {
            timerStatus.Stop();
            hostService.Close();
            hostServiceGlobal.Close();
        }

        /// <summary>
        /// Executa um comando do operador e escreve uma linha por item; retorna false para sair
        /// </summary>
        public static bool ExecutaComando(string linha, TextWriter saida)
        {
            string[] partes = linha.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string comando = partes.Length > 0 ? partes[0] : "";
            int id1 = 0, id2 = 0;
            bool ids = partes.Length > 1 && int.TryParse(partes[1], out id1);
            bool ids2 = ids && partes.Length > 2 && int.TryParse(partes[2], out id2);

            if (comando == "sair") return false;
            if (comando == "logs" && partes.Length > 1)
                Escreve(saida, serviceGlobal.GetListaLogErros(partes[1]));
            else if (comando == "logsglobal" && partes.Length > 1)
                Escreve(saida, serviceGlobal.GetListaLogGlobalTabInternoLog(partes[1]));
            else if (comando == "limpar" && partes.Length > 1)
                serviceGlobal.ClearListaLogErros(partes[1], false);
            else if (comando == "usuarios" && ids)
            {
                foreach (CadUsuarioLista usuario in serviceGlobal.getListClientesServerAndCheck(id1) ?? new List<CadUsuarioLista>())
                    saida.WriteLine(usuario.id + "\t" + usuario.descricao + "\t" + (usuario.statusServiceGlobal ? "online" : "offline"));
            }
            else if (comando == "managers" && ids)
            {
                foreach (CadUsuarioManager manager in serviceGlobal.getListUsuarioManager(id1))
                    saida.WriteLine(manager.id + "\t" + manager.nome + "\t" + (manager.managerOnline ? "online" : "offline"));
            }
            else if (comando == "versao" && partes.Length > 1)
                serviceGlobal.SetNumeroVersao(partes[1]);
            else if (comando == "checkversao" && ids2)
                serviceGlobal.CheckVersao(id1, id2, null);
            else if (comando == "reset" && ids2)
                serviceGlobal.ResetPC(id1, id2);
            else
                saida.WriteLine("comandos: logs <nome> | logsglobal <lista> | limpar <nome> | usuarios <idcliente> | managers <idcliente> | versao <numero> | checkversao <idcliente> <idusuario> | reset <idcliente> <idusuario> | sair");
            return true;
        }

        private static void Escreve(TextWriter saida, List<string> itens)
        {
            foreach (string item in itens) saida.WriteLine(item);
        }
    }
}
