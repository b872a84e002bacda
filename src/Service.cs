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
            CadLog retorno = null;
            try
            {
                ConexaoBanco conn = ConectaBancoCliente(idcadcliente);
                if (conn != null)
                {
                    retorno = conn.InsertCadLog(cadLog, nomeUserManager, conn.Conexao.Database);
                    conn.fechar_conexao();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Service InsertCadLogBanco Error: " + e.Message);
                ServiceGlobal.listaErrosService.Add("Service InsertCadLogBanco Error: " + e.Message + " trace: " + e.StackTrace);
            }
            return retorno;
        }

        public static int UpdateCadLogBanco(int idcadcliente, int idcadusuario, string nomeUserManager, CadLog cadLog)
        {
            int retorno = 0;
            try
            {
                ConexaoBanco conn = ConectaBancoCliente(idcadcliente);
                if (conn != null)
                {
                    retorno = conn.UpdateCadLog(cadLog, nomeUserManager, conn.Conexao.Database);
                    conn.fechar_conexao();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Service UpdateCadLogBanco Error: " + e.Message);
                ServiceGlobal.listaErrosService.Add("Service UpdateCadLogBanco Error: " + e.Message + " trace: " + e.StackTrace);
            }
            return retorno;
        }

        private static ConexaoBanco ConectaBancoCliente(int idcadcliente)
        {
            CadClienteContrato cliente;
            ConexaoBanco conn = new ConexaoBanco();
            if (ServiceGlobal.listClienteContrato.TryGetValue(idcadcliente, out cliente) && conn.conecta(cliente.database)) return conn;
            return null;
        }
    }
}
