using System.Collections.Generic;

namespace PrisaZa
{
    /// <summary>
    /// Client (contract) from cad_cliente in the main database; database names the client's own
    /// database. The dictionaries hold its hosts and managers in memory, by id.
    /// </summary>
    public class CadClienteContrato
    {
        public int id { get; set; }
        public string nome { get; set; }
        public string cnpj_cpf { get; set; }
        public string data_contrato { get; set; }
        public string email { get; set; }
        public string senha { get; set; }
        public int maximo_usuarios { get; set; }
        public int maximo_computadores { get; set; }
        public string database { get; set; }
        public Dictionary<int, CadUsuarioLista> listaUsuariosDic { get; set; }
        public Dictionary<int, CadUsuarioManager> listaUsuarioManagerDic { get; set; }
    }
}
