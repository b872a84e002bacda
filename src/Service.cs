using System;
using System.ServiceModel;

namespace PrisaZa
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class Service : IService
    {
        void IService.StartValidaUserADM(string nome, string senha, string email_cliente, string senha_cliente)
        {
            CadUsuarioManager cadUsuarioManager = null;
            IReceiveService callback = OperationContext.Current.GetCallbackChannel<IReceiveService>();
            try
            {
                ConexaoBanco conexaoBd = new ConexaoBanco();
                if (conexaoBd.conecta("miviTro"))
                {
                    CadClienteContrato cliente = conexaoBd.ValidaClienteManager(email_cliente, senha_cliente);
                    conexaoBd.fechar_conexao();
                    if (cliente != null && conexaoBd.conecta(cliente.database))
                    {
                        cadUsuarioManager = conexaoBd.ValidaUsuarioManager(nome, senha, email_cliente, senha_cliente);
                        conexaoBd.fechar_conexao();
                    }
                    if (cadUsuarioManager != null && ServiceGlobal.listClienteContrato.ContainsKey(cliente.id))
                    {
                        CadClienteContrato clienteContrato = ServiceGlobal.listClienteContrato[cliente.id];
                        CadUsuarioManager manager;
                        if (!clienteContrato.listaUsuarioManagerDic.TryGetValue(cadUsuarioManager.id, out manager))
                        {
                            manager = cadUsuarioManager;
                            manager.database = clienteContrato.database;
                            clienteContrato.listaUsuarioManagerDic.Add(manager.id, manager);
                        }
                        manager.callback = callback;
                        manager.managerOnline = true;
                        manager.countPulsoManager = 0;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Service StartValidaUserADM Error: " + e.Message);
                ServiceGlobal.listaErrosService.Add("Service StartValidaUserADM Error: " + e.Message + " trace: " + e.StackTrace);
            }
            callback.StartValidaUserADMReturn(cadUsuarioManager);
        }

        void IService.SendPulsoManager(int idcadcliente, int idcadusuarioManager)
        {
            try
            {
                if (ServiceGlobal.listClienteContrato.ContainsKey(idcadcliente))
                {
                    CadClienteContrato cliente = ServiceGlobal.listClienteContrato[idcadcliente];
                    if (cliente != null && cliente.listaUsuarioManagerDic.ContainsKey(idcadusuarioManager))
                    {
                        CadUsuarioManager cadUsuarioManager = cliente.listaUsuarioManagerDic[idcadusuarioManager];
                        cadUsuarioManager.managerOnline = true;
                        cadUsuarioManager.countPulsoManager = 0;
                        OperationContext.Current.GetCallbackChannel<IReceiveService>().ReceivePulsoManager(idcadcliente, idcadusuarioManager);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Service SendPulsoManager Error: " + e.Message);
                ServiceGlobal.listaErrosService.Add("Service SendPulsoManager Error: " + e.Message + " trace: " + e.StackTrace);
            }
        }

        //grava log no banco do cliente
        public static CadLog InsertCadLogBanco(int idcadcliente, int idcadusuario, string nomeUserManager, CadLog cadLog)
        {
            return NoBancoCliente(idcadcliente, "InsertCadLogBanco", null, conn => conn.InsertCadLog(cadLog, nomeUserManager, conn.Conexao.Database));
        }

        public static int UpdateCadLogBanco(int idcadcliente, int idcadusuario, string nomeUserManager, CadLog cadLog)
        {
            return NoBancoCliente(idcadcliente, "UpdateCadLogBanco", 0, conn => conn.UpdateCadLog(cadLog, nomeUserManager, conn.Conexao.Database));
        }

        //abre o banco do cliente, executa e fecha; retorna padrao se o cliente nao existe ou da erro
        private static T NoBancoCliente<T>(int idcadcliente, string metodo, T padrao, Func<ConexaoBanco, T> acao)
        {
            try
            {
                CadClienteContrato cliente;
                ConexaoBanco conn = new ConexaoBanco();
                if (ServiceGlobal.listClienteContrato.TryGetValue(idcadcliente, out cliente) && conn.conecta(cliente.database))
                {
                    T retorno = acao(conn);
                    conn.fechar_conexao();
                    return retorno;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Service " + metodo + " Error: " + e.Message);
                ServiceGlobal.listaErrosService.Add("Service " + metodo + " Error: " + e.Message + " trace: " + e.StackTrace);
            }
            return padrao;
        }
    }
}
