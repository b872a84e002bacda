/*
 * Wraps one PostgreSQL connection through Npgsql and provides table-specific reads and writes for
 * clients, manager users, devices, groups, reminders, notes, logs and device information. A caller
 * first runs conecta to open the connection to a named database. Every other method then issues
 * its statements on that open connection, and nothing here reopens it. Lookups go through
 * executaSQL, which only stores a new command in the shared cmd field for the caller to execute,
 * so each such call replaces the previous command. Most methods catch every exception, record it
 * in ServiceGlobal.listaErrosConexaoBanco and return null, false, zero or a partial list instead
 * of throwing.
 */
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;

namespace PrisaZa
{
    /// <summary>
    /// Holds a single connection and a single shared command at a time, so calls on one instance
    /// are expected to run one after another. ValidaClienteBanco and ValidaUsuario close the
    /// connection themselves when no row matches. No other method here closes it, so the owner
    /// calls fechar_conexao when done.
    /// </summary>
    class ConexaoBanco
    {
		/// <summary>
		/// Stays null until conecta builds it. conecta assigns it before calling Open, so after a
		/// failed open this holds a connection object that is not open.
		/// </summary>
		private NpgsqlConnection conexao = null;
		private NpgsqlDataReader dataReader = null;

		/// <summary>
		/// Last command created by executaSQL. Read-style methods call ExecuteReader on it right
		/// after creating it, and GetListaCadLog and GetListaCadLogAnerior first add parameters to
		/// it. Each executaSQL call replaces it, while methods that build their own NpgsqlCommand
		/// leave it as it was.
		/// </summary>
		public NpgsqlCommand cmd = null;
		/// <summary>
		/// Refers to the same object as the conexao field. Most write methods build their own
		/// NpgsqlCommand against it instead of going through cmd. The setter lets a caller hand in
		/// a connection without going through conecta.
		/// </summary>
		public NpgsqlConnection Conexao
		{
            // Expoe a Variavel Conexao
            get { return conexao; }
			set { conexao = value; }
		}

		//  String de Conexao com o Banco
		private string server = "127.0.0.1";
		/// <summary>
		/// Host, port, login and database fields feed the connection string built in conecta. Only
		/// database is ever reassigned, by each conecta call with a non-empty name.
		/// InsertUpdateUtilInformacao prints it in its log lines, so those lines show the database
		/// last passed to conecta.
		/// </summary>
		private string database = "miviTro";
		private string porta = "5432";
		private string user = "postgres";
		private string password = "<DATABASE_PASSWORD>";

		/// <summary>
		/// Returns true only when a non-empty database name was given and Open succeeded. A null or
		/// empty name returns false and leaves the current connection untouched. An exception while
		/// building or opening the connection also returns false, after the stack trace is written
		/// to the console and to the shared error list together with the database name.
		/// </summary>
		public bool conecta(string database)
		{
			bool retorno = true;
			try
			{
                if (!String.IsNullOrEmpty(database))
                {
                    // The field is updated before the connection is built, so it holds the new
                    // name even when opening fails below.
                    this.database = database;
                    // Example: with database "abc" the string becomes
                    // Server=<server>;Port=<porta>; User Id
                    // =<user>;Password=<password>;Database=abc. A new NpgsqlConnection is created
                    // on every call, and the reference held before is simply replaced.
                    conexao = new NpgsqlConnection("Server=" + server + ";Port=" + porta + "; User Id =" + user + ";Password=" + password + ";Database=" + database);
                    // abre a conexao 
                    conexao.Open();
                }
                else
                {
                    // Nothing is opened for an empty name, so a caller checking only this result
                    // can tell a missing name from a failed open only through the error list.
                    retorno = false;
                }
			}
			catch (Exception ex)
			{
				// Only the stack trace goes to the console. The shared error list also gets the
				// database name, so failures can be told apart per client database.
				Console.WriteLine("ConexaoBanco Erro ao conectar no banco: " + ex.StackTrace);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco conecta Erro: " + database + " - " + ex.StackTrace);
                retorno = false;
			}
			return retorno;
		}

		/*
		 * Metodo para criar o comando com a string sql passada no parametro 'sql'
		 */
		public void executaSQL(string sql)
		{
			// Only creates the command bound to conexao; nothing runs here. Callers execute cmd
			// immediately afterwards, and any parameters must be added to cmd between this call
			// and that execution.
			try
			{
				cmd = new NpgsqlCommand(sql, conexao);
			}
			catch (Exception ex)
			{
				Console.WriteLine("ConexaoBanco Erro executeSQL" + ex);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco executaSQL Erro: " + ex.StackTrace);
            }
		}

		/*
		 * Metodo para fechar a conexão. 
		 */
		public void fechar_conexao()
		{
			// If conecta never created a connection, Close on null throws NullReferenceException.
			// That exception is caught and logged here, so calling this before conecta has no
			// other effect.
			try
			{
				conexao.Close();
			}
			catch (Exception ex)
			{
				Console.WriteLine("ConexaoBanco Erro fechando conexão: " + ex);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco fechar_conexao Erro: " + ex.StackTrace);
            }
		}

        /// <summary>
        /// Doubles every single quote so the value can sit inside a SQL string literal built by
        /// concatenation. For example, it's becomes it''s, which PostgreSQL reads back as it's.
        /// Null stays null. Because C# concatenation turns null into an empty string, a null field
        /// ends up as the empty literal '' in the statement.
        /// </summary>
        private static string Escapa(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Prepares statements for logging by replacing each non-empty password, in its escaped
        /// form, with ****. The escaped form matters: a password a'b appears in the SQL as a''b, so
        /// searching for a'b would miss it. Every occurrence is replaced, including any other text
        /// in the statement that equals a password. Null or empty passwords are skipped because
        /// String.Replace rejects an empty or null search string.
        /// </summary>
        private static string OcultaSenhas(string sql, params string[] senhas)
        {
            if (sql == null) return null;
            foreach (string senha in senhas)
            {
                if (!String.IsNullOrEmpty(senha)) sql = sql.Replace(Escapa(senha), "****");
            }
            return sql;
        }

        /// <summary>
        /// Inserts or updates a cad_usuario_manager row and returns it as read back through
        /// RETURNING *, or null when nothing comes back. A row is updated only when the given id is
        /// positive and a row with that id exists; a positive id with no matching row is inserted
        /// as new. solicitanteAdm decides how much is written: an admin update sets the password
        /// and every permission flag, while a non-admin update sets only the password.
        /// </summary>
        public CadUsuarioManagerSemCallback InsertUpdateCadUsuarioManager(bool solicitanteAdm, CadUsuarioManagerSemCallback cadUsuarioManager)
        {

            string sqlInsertUpdate = null;
            int cadusuarioNovoId = 0;

            CadUsuarioManagerSemCallback cadUsuarioManagerRetorno = null;
            try
            {
                // A null argument skips all database work and returns null.
                if (cadUsuarioManager != null)
                {
                    if (cadUsuarioManager.id > 0)
                    {
                        // The existence check makes an id that is no longer in the table fall back
                        // to an insert instead of an update that matches nothing.
                        string sqlCheckIdCadUsuarioManager = "select id from cad_usuario_manager where id = " + cadUsuarioManager.id;
                        Console.WriteLine("ConexaoBanco InsertUpdateCadUsuarioManager sqlCheckIdCadUsuarioManager: " + sqlCheckIdCadUsuarioManager);
                        executaSQL(sqlCheckIdCadUsuarioManager);
                        NpgsqlDataReader drCadUsuarioManager = cmd.ExecuteReader();
                        if (drCadUsuarioManager.HasRows)
                        {
                            while (drCadUsuarioManager.Read())
                            {
                                cadusuarioNovoId = Convert.ToInt32(drCadUsuarioManager["id"]);
                                Console.WriteLine("ConexaoBanco InsertUpdateCadUsuarioManager : " + cadusuarioNovoId);
                                break;
                            }
                        }
                        // Closed before the insert or update below because Npgsql refuses a new
                        // command on a connection that still has an open reader.
                        drCadUsuarioManager.Close();
                    }
                    else
                    {
                        cadusuarioNovoId = 0;
                    }
                    //ADICIONA CADUSUARIO
                    if (cadusuarioNovoId == 0)
                    {
                        // The column list and the values below must stay in the same order.
                        // Booleans are concatenated as True or False, which PostgreSQL accepts as
                        // boolean literals, and idcliente is written as a bare number. The
                        // configura_* columns are not listed, so a new row gets their column
                        // defaults, and they are still read back below.
                        sqlInsertUpdate = "Insert Into cad_usuario_manager(nome,senha,id_cadcliente,email_cliente,senha_cliente,tipo_adm,habilitado,oneview_monitor,anotacao,dashboard,processos,servicos,reiniciapc,desligapc,ti,explorerremoto,cmd, logonfalhaevento,log,data_cadastro)"
                            + " values('" + Escapa(cadUsuarioManager.nome)
                            + "','" + Escapa(cadUsuarioManager.senha)
                            + "'," + cadUsuarioManager.idcliente
                            + ",'" + Escapa(cadUsuarioManager.email_cliente)
                            + "','" + Escapa(cadUsuarioManager.senha_cliente)
                            + "'," + cadUsuarioManager.tipo_adm
                            + "," + cadUsuarioManager.habilitado
                            + "," + cadUsuarioManager.oneview_monitor
                            + "," + cadUsuarioManager.anotacao
                            + "," + cadUsuarioManager.dashboard
                            + "," + cadUsuarioManager.processos
                            + "," + cadUsuarioManager.servicos
                            + "," + cadUsuarioManager.reiniciapc
                            + "," + cadUsuarioManager.desligapc
                            + "," + cadUsuarioManager.ti
                            + "," + cadUsuarioManager.explorerremoto
                            + "," + cadUsuarioManager.cmd
                            + "," + cadUsuarioManager.logonfalhaevento
                            + "," + cadUsuarioManager.log
                            + ",'" + Escapa(cadUsuarioManager.data_cadastro)
                            + "')"
                            + "  RETURNING *";
                        // Logged with both passwords masked, before the check below replaces the
                        // statement, so the console shows the insert even for a non-admin request.
                        Console.WriteLine("ConexaoBanco InsertUpdateCadUsuarioManager sqlInsert SQL: " + OcultaSenhas(sqlInsertUpdate, cadUsuarioManager.senha, cadUsuarioManager.senha_cliente));
                        // A non-admin requester gets an empty statement in place of the insert, so
                        // no manager row is created through this method unless solicitanteAdm is
                        // true.
                        if (!solicitanteAdm) sqlInsertUpdate = "";
                    }
                    else //ALTERA CADUSUARIO
                    {
                        // Admin updates leave nome, email_cliente, senha_cliente, id_cadcliente
                        // and data_cadastro as stored. The where clause uses the id confirmed by
                        // the existence check.
                        if (solicitanteAdm)
                        {
                            sqlInsertUpdate = "Update cad_usuario_manager Set senha='" + Escapa(cadUsuarioManager.senha) + "',habilitado="+cadUsuarioManager.habilitado + ", tipo_adm=" 
                                + cadUsuarioManager.tipo_adm+ ",oneview_monitor="
                                + cadUsuarioManager.oneview_monitor + ",anotacao="
                                + cadUsuarioManager.anotacao + ",dashboard="
                                + cadUsuarioManager.dashboard + ",processos="
                                + cadUsuarioManager.processos + ",servicos=" 
                                + cadUsuarioManager.servicos + ",reiniciapc="
                                + cadUsuarioManager.reiniciapc + ",desligapc="
                                + cadUsuarioManager.desligapc + ",ti="
                                + cadUsuarioManager.ti + ",cmd="
                                + cadUsuarioManager.cmd + ", explorerremoto="
                                + cadUsuarioManager.explorerremoto + ",logonfalhaevento="
                                + cadUsuarioManager.logonfalhaevento + ",log="
                                + cadUsuarioManager.log
                                + " where id=" + cadusuarioNovoId +" RETURNING *";
                        }
                        else
                        {
                            // Non-admin path: only the password changes, so permission flags
                            // cannot be altered through a non-admin call.
                            sqlInsertUpdate = "Update cad_usuario_manager Set senha='" + Escapa(cadUsuarioManager.senha) + "' where id=" + cadusuarioNovoId + " RETURNING *";
                        }
                        Console.WriteLine("ConexaoBanco InsertUpdateCadUsuarioManager sqlUpdate SQL: " + OcultaSenhas(sqlInsertUpdate, cadUsuarioManager.senha, cadUsuarioManager.senha_cliente));
                    }

                    // Built directly on Conexao rather than through executaSQL, so the shared cmd
                    // still holds whatever executaSQL created last.
                    NpgsqlCommand cmdCadUsuario = new NpgsqlCommand(sqlInsertUpdate, Conexao);
                    NpgsqlDataReader drCadUsuarioManagerRetorno = cmdCadUsuario.ExecuteReader();
                    if (drCadUsuarioManagerRetorno.HasRows)
                    {

                        while (drCadUsuarioManagerRetorno.Read())
                        {

                            // Maps the returned row. The (bool) casts need non-null boolean
                            // columns and Convert.ToInt32 needs non-null numbers, otherwise an
                            // InvalidCastException reaches the catch. The catch then returns this
                            // object with only the fields set before the failure.
                            cadUsuarioManagerRetorno = new CadUsuarioManagerSemCallback();
                            cadUsuarioManagerRetorno.id = Convert.ToInt32(drCadUsuarioManagerRetorno["id"]);
                            cadUsuarioManagerRetorno.nome = drCadUsuarioManagerRetorno["nome"].ToString();
                            cadUsuarioManagerRetorno.senha = drCadUsuarioManagerRetorno["senha"].ToString();

                            cadUsuarioManagerRetorno.idcliente = Convert.ToInt32(drCadUsuarioManagerRetorno["id_cadcliente"]);
                            cadUsuarioManagerRetorno.email_cliente = drCadUsuarioManagerRetorno["email_cliente"].ToString();
                            cadUsuarioManagerRetorno.senha_cliente = drCadUsuarioManagerRetorno["senha_cliente"].ToString();
                            cadUsuarioManagerRetorno.tipo_adm = (bool)drCadUsuarioManagerRetorno["tipo_adm"];
                            cadUsuarioManagerRetorno.habilitado = (bool)drCadUsuarioManagerRetorno["habilitado"];
                            cadUsuarioManagerRetorno.data_cadastro = drCadUsuarioManagerRetorno["data_cadastro"].ToString();
                            cadUsuarioManagerRetorno.oneview_monitor = (bool)drCadUsuarioManagerRetorno["oneview_monitor"];
                            cadUsuarioManagerRetorno.anotacao = (bool)drCadUsuarioManagerRetorno["anotacao"];
                            cadUsuarioManagerRetorno.dashboard = (bool)drCadUsuarioManagerRetorno["dashboard"];
                            cadUsuarioManagerRetorno.processos = (bool)drCadUsuarioManagerRetorno["processos"];
                            cadUsuarioManagerRetorno.servicos = (bool)drCadUsuarioManagerRetorno["servicos"];
                            cadUsuarioManagerRetorno.reiniciapc = (bool)drCadUsuarioManagerRetorno["reiniciapc"];
                            cadUsuarioManagerRetorno.desligapc = (bool)drCadUsuarioManagerRetorno["desligapc"];
                            cadUsuarioManagerRetorno.ti = (bool)drCadUsuarioManagerRetorno["ti"];
                            cadUsuarioManagerRetorno.cmd = (bool)drCadUsuarioManagerRetorno["cmd"];
                            cadUsuarioManagerRetorno.explorerremoto = (bool)drCadUsuarioManagerRetorno["explorerremoto"];
                            cadUsuarioManagerRetorno.logonfalhaevento= (bool)drCadUsuarioManagerRetorno["logonfalhaevento"];
                            cadUsuarioManagerRetorno.log = (bool)drCadUsuarioManagerRetorno["log"];
                            cadUsuarioManagerRetorno.configura_inicia = (bool)drCadUsuarioManagerRetorno["configura_inicia"];
                            cadUsuarioManagerRetorno.configura_idcaduser = Convert.ToInt32(drCadUsuarioManagerRetorno["configura_idcaduser"]);
                            cadUsuarioManagerRetorno.configura_acao = drCadUsuarioManagerRetorno["configura_acao"].ToString();
                            break;
                        }
                    }
                    drCadUsuarioManagerRetorno.Close();
                    // Added to the error list on success as well, with the requester flag,
                    // database name and masked SQL, so that list also holds a record of each
                    // successful change.
                    ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco InsertUpdateCadUsuarioManager solicitanteAdm: " + solicitanteAdm + " database: " + Conexao.Database + " sqlInsertUpdate: " + OcultaSenhas(sqlInsertUpdate, cadUsuarioManager.senha, cadUsuarioManager.senha_cliente));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco InsertUpdateUtilInformacao Erro: " + e.Message);
                // Passwords are masked in the logged statement here too. The result, null or
                // partly filled, is returned instead of rethrowing.
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco InsertUpdateCadUsuarioManager Erro: " + e.Message + " erroTrace: " + e.StackTrace + "sqlInsertUpdate: " + OcultaSenhas(sqlInsertUpdate, cadUsuarioManager.senha, cadUsuarioManager.senha_cliente));
                return cadUsuarioManagerRetorno;
            }
            return cadUsuarioManagerRetorno;
        }

        /// <summary>
        /// Writes the three configura_* columns of one manager row. Returns true once the statement
        /// runs, whether or not a row has that id, and false for a non-positive id or any
        /// exception. configura_inicia is written as True or False, and configura_acao is quoted
        /// and escaped.
        /// </summary>
        public bool UpdateCadUsuarioManagerConfigura(int idcadusuario, bool configura_inicia,int configura_idcaduser,string configura_acao)
        {
            string sqltUpdate = null;
            bool retorno = false;
            try
            {
                if (idcadusuario > 0)
                {
                    sqltUpdate = "Update cad_usuario_manager Set configura_inicia=" + configura_inicia + ", configura_idcaduser=" + configura_idcaduser + ", configura_acao='" + Escapa(configura_acao) + "' where id=" + idcadusuario;
                    Console.WriteLine("ConexaoBanco SqltUpdate SQL: " + sqltUpdate);
                    // This local cmd hides the shared field, so the shared command is left
                    // unchanged.
                    NpgsqlCommand cmd = new NpgsqlCommand(sqltUpdate, Conexao);
                    cmd.ExecuteNonQuery();
                    retorno = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco UpdateDadosDispositivoConfigura Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco UpdateDadosDispositivoConfigura sqltUpdate: " + sqltUpdate + " Erro: " + e.StackTrace);
                return retorno;
            }
            return retorno;
        }

        /// <summary>
        /// Inserts or updates a cad_grupo row and returns it as read back, or null. An update
        /// happens whenever the id exists. An insert needs both no existing row and tipoInsert set,
        /// so tipoInsert false with an unknown or zero id creates nothing and the method returns
        /// null.
        /// </summary>
        public CadGrupo InsertUpdateCadGrupo(CadGrupo cadGrupo, string nomeSolicitanteManager,bool tipoInsert)
        {
            string sqlInsertUpdate = null;


            int cadgrupoId = 0;

            CadGrupo cadGrupoRetorno = null;
            try
            {
                if (cadGrupo != null)
                {
                    if (cadGrupo.id > 0)
                    {
                        // Same existence check as for manager users. A positive id with no row
                        // leaves cadgrupoId at 0, which leads to an insert only when tipoInsert
                        // allows it.
                        string sqlCheckId = "select id from cad_grupo where id = " + cadGrupo.id;
                        Console.WriteLine("ConexaoBanco InsertUpdateCadGrupoDb sqlCheckIdCadUsuarioManager: " + sqlCheckId);
                        executaSQL(sqlCheckId);
                        NpgsqlDataReader drCadGrupo = cmd.ExecuteReader();
                        if (drCadGrupo.HasRows)
                        {
                            while (drCadGrupo.Read())
                            {
                                cadgrupoId = Convert.ToInt32(drCadGrupo["id"]);
                                Console.WriteLine("ConexaoBanco InsertUpdateCadGrupoDb : " + cadgrupoId);
                                break;
                            }
                        }
                        // Closed before the next command, because the connection carries only one
                        // open reader at a time.
                        drCadGrupo.Close();
                    }
                    else
                    {
                        cadgrupoId = 0;
                    }
                    //ADICIONA CADGRUPO
                    if (cadgrupoId == 0 && tipoInsert)
                    {
                        // The new id is assigned by the table and comes back through RETURNING *,
                        // so cadGrupo.id is ignored on insert.
                        sqlInsertUpdate = "Insert Into cad_grupo(descricao,habilitado)"
                            + " values('" + Escapa(cadGrupo.descricao)
                            + "'," + cadGrupo.habilitado
                            + ")"
                            + "  RETURNING *";
                        Console.WriteLine("ConexaoBanco InsertUpdateCadGrupoDb sqlInsert SQL: " + sqlInsertUpdate);
                    }
                    else if (cadgrupoId > 0) //ALTERA CADGRUPO
                    {
                        sqlInsertUpdate = "Update cad_grupo Set descricao='" + Escapa(cadGrupo.descricao) + "',habilitado=" + cadGrupo.habilitado
                            + " where id=" + cadgrupoId + " RETURNING *";
                        Console.WriteLine("ConexaoBanco InsertUpdateCadGrupoDb sqlUpdate SQL: " + sqlInsertUpdate);
                    }

                    NpgsqlCommand cmdCadGrupo = new NpgsqlCommand(sqlInsertUpdate, Conexao);
                    // RETURNING * of a single-row insert or an update by id yields at most one
                    // row. The break after mapping keeps only the first.
                    NpgsqlDataReader drCadGrupoRetorno = cmdCadGrupo.ExecuteReader();
                    if (drCadGrupoRetorno.HasRows)
                    {

                        while (drCadGrupoRetorno.Read())
                        {

                            cadGrupoRetorno = new CadGrupo();
                            cadGrupoRetorno.id = Convert.ToInt32(drCadGrupoRetorno["id"]);
                            cadGrupoRetorno.descricao = drCadGrupoRetorno["descricao"].ToString();
                            cadGrupoRetorno.habilitado = (bool)drCadGrupoRetorno["habilitado"];
                            break;
                        }
                    }
                    drCadGrupoRetorno.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco InsertUpdateCadGrupoDb Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco InsertUpdateCadGrupoDb Erro: " + e.Message + " erroTrace: " + e.StackTrace + "sqlInsertUpdate: " + sqlInsertUpdate);
                return cadGrupoRetorno;
            }
            return cadGrupoRetorno;
        }

        /// <summary>
        /// Inserts a new cad_usuario row when cadusuario.id is 0 and returns it as read back. The
        /// three annotation columns start as empty strings. On any exception it returns an object
        /// with id 0, empty assinatura and the error message in nome instead of null, so callers
        /// detect failure by id 0 and can show the message from nome.
        /// </summary>
        public CadUsuarioServer insertCadUsuario(CadUsuarioServer cadusuario)
        {

            string sqlInsert = null;
            int idnovoinsert = 0;

            CadUsuarioServer retorno = null;
            try
            {
                if (cadusuario.id == 0)
                {
                    // data_instalacao is passed as quoted text taken from the caller as is.
                    // id_cadgrupo and idcliente are written as bare numbers, and tipo_adm as True
                    // or False.
                    sqlInsert = "Insert Into cad_usuario(assinatura,descricao,nome,senha, grupo, id_cadgrupo, tipo_adm,data_instalacao,id_cadcliente,email_cliente,senha_cliente,anotacao, anotacao_manutencao, anotacao_pendencias) values('"
                                        + Escapa(cadusuario.assinatura) + "','" + Escapa(cadusuario.descricao) + "', '"
                                        + Escapa(cadusuario.nome) + "', '"
                                        + Escapa(cadusuario.senha) + "', '"
                                        + Escapa(cadusuario.grupo) + "', "
                                        + cadusuario.id_cadgrupo + ", "
                                        + cadusuario.tipo_adm + ", '"
                                        + Escapa(cadusuario.datainstalacao) + "'," + cadusuario.idcliente + ", '"
                                        + Escapa(cadusuario.emailcliente) + "','"
                                        + Escapa(cadusuario.senhacliente) + "','','','')"
                                        + " RETURNING *";
                    // Both the device password and the client password are masked before the
                    // statement reaches the console.
                    Console.WriteLine("ConexaoBanco SQLInsert SQL: " + OcultaSenhas(sqlInsert, cadusuario.senha, cadusuario.senhacliente));
                }
                NpgsqlCommand cmd = new NpgsqlCommand(sqlInsert, Conexao);
                NpgsqlDataReader dr = cmd.ExecuteReader();
                if (dr.HasRows)
                {

                    while (dr.Read())
                    {

                        idnovoinsert = Convert.ToInt32(dr["id"]);
                        retorno = new CadUsuarioServer();
                        retorno.id = idnovoinsert;
                        retorno.assinatura = dr["assinatura"].ToString();
                        retorno.descricao = dr["descricao"].ToString();
                        retorno.nome = dr["nome"].ToString();
                        retorno.senha = dr["senha"].ToString();
                        retorno.grupo = dr["grupo"].ToString();
                        retorno.id_cadgrupo = Convert.ToInt32(dr["id_cadgrupo"]);
                        retorno.datainstalacao = dr["data_instalacao"].ToString();
                        retorno.tipo_adm = (bool)dr["tipo_adm"];
                        retorno.idcliente = Convert.ToInt32(dr["id_cadcliente"]);
                        retorno.emailcliente = dr["email_cliente"].ToString();
                        retorno.senhacliente = dr["senha_cliente"].ToString();
                        // The three annotation columns are grouped into a CadAnotacao object
                        // instead of being set on the device record directly, matching how
                        // ValidaUsuario and GetListaUsuariosServer return them.
                        CadAnotacao cg = new CadAnotacao();
                        cg.anotacao = dr["anotacao"].ToString();
                        cg.anotacao_manutencao = dr["anotacao_manutencao"].ToString();
                        cg.anotacao_pendencias = dr["anotacao_pendencias"].ToString();
                        retorno.cadAnotacao = cg;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco Erro insertCadUsuario: " + e.StackTrace);
                // Built fresh even if a row was partly mapped, so the error result always carries
                // id 0 and the exception message.
                retorno = new CadUsuarioServer();
                retorno.id = 0;
                retorno.assinatura = "";
                retorno.nome = "Retorno Erro InsertCadUsuario: " + e.Message;
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco insertCadUsuario Erro: " + e.StackTrace + " trace: " + e.StackTrace + " | sqlInsert: " + (cadusuario != null ? OcultaSenhas(sqlInsert, cadusuario.senha, cadusuario.senhacliente) : sqlInsert));
            }
            return retorno;
        }

        /// <summary>
        /// Moves devices into groups by writing each item's id_cadgrupo, but only for items whose
        /// idcliente equals idcadcliente; other items are skipped and left out of the returned
        /// list. Example: items with idcliente 5, 5 and 7 and idcadcliente 5 give two updates and a
        /// two-item result. If one update throws, the loop stops and the items updated so far are
        /// returned. Those updates stay applied, since each runs as its own statement.
        /// </summary>
        public List<CadUsuarioServer> UpdateComputadorGrupoDB(int idcadcliente, string nomeSolicitanteManager, List<CadUsuarioServer> listaCadUsuarioServer)
        {
            string sqltUpdate = null;
            List<CadUsuarioServer> listaCadUsuarioRetorno = new List<CadUsuarioServer>();
            try
            {
                if (listaCadUsuarioServer != null)
                {
                    foreach (CadUsuarioServer cadUsuarioServer in listaCadUsuarioServer)
                    {
                        if (cadUsuarioServer.idcliente == idcadcliente)
                        {
                            // id_cadgrupo is placed in quotes, and PostgreSQL converts the quoted
                            // literal to the column's type. The where clause uses the device id
                            // from the list item as given.
                            sqltUpdate = "Update cad_usuario Set id_cadgrupo='" + cadUsuarioServer.id_cadgrupo + "' where id=" + cadUsuarioServer.id;
                            NpgsqlCommand cmd = new NpgsqlCommand(sqltUpdate, Conexao);
                            cmd.ExecuteNonQuery();
                            listaCadUsuarioRetorno.Add(cadUsuarioServer);
                            Console.WriteLine("ConexaoBanco SqltUpdate SQL: " + sqltUpdate);
                            // Every successful update is also added to the shared error list, with
                            // the requester name and database, giving a record of who moved which
                            // device.
                            ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco UpdateComputadorGrupoDB SolicitanteManager: " + nomeSolicitanteManager + " database: " + Conexao.Database + " sqlInsertUpdate: " + sqltUpdate);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco UpdateCadUusuarioCadGrupo Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco UpdateCadUusuarioCadGrupo Erro: " + e.StackTrace);
                return listaCadUsuarioRetorno;
            }
            return listaCadUsuarioRetorno;
        }


        /// <summary>
        /// Updates each annotation column whose value is non-null, one statement per column.
        /// Passing null leaves a column as stored, while an empty string clears it. Returns true
        /// when at least one statement ran and false when all three are null. A null cadAnotacao
        /// throws inside the try and returns false. An exception after the first statement returns
        /// false even though earlier columns were already written.
        /// </summary>
        public bool UpdateCadUusuarioAnotacao(int idcadusuario, CadAnotacao cadAnotacao)
        {
            string sqltUpdate = null;
            bool retorno = false;
            try
            {
                if (idcadusuario > 0)
                {
                    // Example: anotacao "x", anotacao_manutencao null and anotacao_pendencias ""
                    // run two updates. The first sets x and the second empties the pendencias
                    // column, while manutencao is untouched.
                    if (cadAnotacao.anotacao != null)
                    {
                        sqltUpdate = "Update cad_usuario Set anotacao='" + Escapa(cadAnotacao.anotacao) + "' where id=" + idcadusuario;
                        Console.WriteLine("ConexaoBanco SqltUpdate SQL: " + sqltUpdate);
                        NpgsqlCommand cmd = new NpgsqlCommand(sqltUpdate, Conexao);
                        cmd.ExecuteNonQuery();
                        retorno = true;
                    }
                    if (cadAnotacao.anotacao_manutencao != null)
                    {
                        sqltUpdate = "Update cad_usuario Set anotacao_manutencao='" + Escapa(cadAnotacao.anotacao_manutencao) + "' where id=" + idcadusuario;
                        Console.WriteLine("ConexaoBanco SqltUpdate SQL: " + sqltUpdate);
                        NpgsqlCommand cmd = new NpgsqlCommand(sqltUpdate, Conexao);
                        cmd.ExecuteNonQuery();
                        retorno = true;
                    }
                    if (cadAnotacao.anotacao_pendencias != null)
                    {
                        sqltUpdate = "Update cad_usuario Set anotacao_pendencias='" + Escapa(cadAnotacao.anotacao_pendencias) + "' where id=" + idcadusuario;
                        Console.WriteLine("ConexaoBanco SqltUpdate SQL: " + sqltUpdate);
                        NpgsqlCommand cmd = new NpgsqlCommand(sqltUpdate, Conexao);
                        cmd.ExecuteNonQuery();
                        retorno = true;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco UpdateCadUusuarioAnotacao Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco UpdateCadUusuarioAnotacao Erro: " + e.StackTrace);
                retorno = false;
                return retorno;
            }
            return retorno;
        }

        /// <summary>
        /// Inserts a cad_lembrete row, fully updates one, or only confirms it was read, and returns
        /// the row read back or null. With no matching id the row is inserted whatever
        /// somenteConfirmaLeitura says. With a match, somenteConfirmaLeitura false rewrites the
        /// editable fields. somenteConfirmaLeitura true writes only leitura_confirmada, and only
        /// when it is true; otherwise no statement is built and null is returned. dataBase appears
        /// only in the error log.
        /// </summary>
        public CadLembrete InsertUpdateCadLembrete(CadLembrete cadLembrete, string nomeSolicitanteManager, bool somenteConfirmaLeitura,string dataBase)
        {
            string sqlInsertUpdate = null;

            int cadlembreteId = 0;

            CadLembrete cadLembreteRetorno = null;
            try
            {
                if (cadLembrete != null)
                {
                    if (cadLembrete.id > 0)
                    {
                        string sqlCheckId = "select id from cad_lembrete where id = " + cadLembrete.id;
                        Console.WriteLine("ConexaoBanco InsertUpdateCadLembrete sqlCheckIdCadUsuarioManager: " + sqlCheckId);
                        executaSQL(sqlCheckId);
                        NpgsqlDataReader drCadLembreteCheck = cmd.ExecuteReader();
                        if (drCadLembreteCheck.HasRows)
                        {
                            while (drCadLembreteCheck.Read())
                            {
                                cadlembreteId = Convert.ToInt32(drCadLembreteCheck["id"]);
                                Console.WriteLine("ConexaoBanco InsertUpdateCadLembrete : " + cadlembreteId);
                                break;
                            }
                        }
                        drCadLembreteCheck.Close();
                    }
                    else
                    {
                        cadlembreteId = 0;
                    }
                    if (cadlembreteId == 0)
                    {
                        // A new reminder takes every column from the object, including creator id
                        // and device id. Dates and text are quoted and escaped, and flags go in as
                        // True or False.
                        sqlInsertUpdate = "Insert Into cad_lembrete(titulo,data_execucao,anotacao,tipo_acao,habilitado,id_cadusuario,diariamente,solicita_confirmacao,id_usermanager_criacao,usermanager_alteracao,leitura_confirmada)"
                            + " values('" + Escapa(cadLembrete.titulo)
                            + "','" + Escapa(cadLembrete.data_execucao)
                            + "','" + Escapa(cadLembrete.anotacao)
                            + "','" + Escapa(cadLembrete.tipo_acao)
                            + "'," + cadLembrete.habilitado
                            + ", " + cadLembrete.id_cadusuario
                            + "," + cadLembrete.diariamente
                            + "," + cadLembrete.solicita_confirmacao
                            + "," + cadLembrete.id_usermanager_criacao
                            + ",'" + Escapa(cadLembrete.usermanager_alteracao)
                            + "'," + cadLembrete.leitura_confirmada
                            + ")"
                            + "  RETURNING *";
                        Console.WriteLine("ConexaoBanco InsertUpdateCadLembrete sqlInsert SQL: " + sqlInsertUpdate);
                    }
                    else if (cadlembreteId > 0 && !somenteConfirmaLeitura) //ALTERA CADLEMBRETE
                    {
                        // The full update leaves tipo_acao, id_cadusuario and
                        // id_usermanager_criacao as stored, so a reminder keeps its action type,
                        // device and creator here.
                        sqlInsertUpdate = "Update cad_lembrete Set titulo='" + Escapa(cadLembrete.titulo) 
                            + "',data_execucao='" + Escapa(cadLembrete.data_execucao) 
                            + "',anotacao='" + Escapa(cadLembrete.anotacao) 
                            + "',habilitado=" + cadLembrete.habilitado
                            + ",diariamente=" + cadLembrete.diariamente
                            + ",solicita_confirmacao=" + cadLembrete.solicita_confirmacao                           
                            + ",usermanager_alteracao='" + Escapa(cadLembrete.usermanager_alteracao)
                            + "',leitura_confirmada=" + cadLembrete.leitura_confirmada
                            + " where id=" + cadlembreteId + " RETURNING *";
                        Console.WriteLine("ConexaoBanco InsertUpdateCadLembrete sqlUpdate SQL: " + sqlInsertUpdate);
                    }
                    else if(cadlembreteId > 0 && somenteConfirmaLeitura && cadLembrete.leitura_confirmada)
                    {
                        // Confirmation path: only leitura_confirmada changes, and its value is
                        // always True because of the guard above.
                        sqlInsertUpdate = "Update cad_lembrete Set leitura_confirmada =" + cadLembrete.leitura_confirmada
                            + " where id=" + cadlembreteId + " RETURNING *";
                        Console.WriteLine("ConexaoBanco InsertUpdateCadLembrete sqlUpdate SQL: " + sqlInsertUpdate);
                    }

                    NpgsqlCommand cmdCadLembrete = new NpgsqlCommand(sqlInsertUpdate, Conexao);
                    NpgsqlDataReader drCadLembrete = cmdCadLembrete.ExecuteReader();
                    if (drCadLembrete.HasRows)
                    {
                        while (drCadLembrete.Read())
                        {
                            // diariamente, solicita_confirmacao and tipo_acao are not mapped back,
                            // so the returned object keeps their default values.
                            // GetListaCadLembrete reads all three.
                            cadLembreteRetorno = new CadLembrete();
                            cadLembreteRetorno.id = Convert.ToInt32(drCadLembrete["id"]);
                            cadLembreteRetorno.titulo = drCadLembrete["titulo"].ToString();
                            cadLembreteRetorno.data_execucao = drCadLembrete["data_execucao"].ToString();
                            cadLembreteRetorno.anotacao = drCadLembrete["anotacao"].ToString();
                            cadLembreteRetorno.habilitado = (bool)drCadLembrete["habilitado"];
                            cadLembreteRetorno.id_cadusuario = Convert.ToInt32(drCadLembrete["id_cadusuario"]);
                            cadLembreteRetorno.id_usermanager_criacao = Convert.ToInt32(drCadLembrete["id_usermanager_criacao"]);
                            cadLembreteRetorno.usermanager_alteracao = drCadLembrete["usermanager_alteracao"].ToString();
                            cadLembreteRetorno.leitura_confirmada = (bool)drCadLembrete["leitura_confirmada"];
                            break;
                        }
                    }
                    drCadLembrete.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco InsertUpdateCadLembrete Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco InsertUpdateCadLembrete Erro: " + e.Message + " erroTrace: " + e.StackTrace + " dataBase: "+ dataBase + " sqlInsertUpdate: " + sqlInsertUpdate);
                return null;
            }
            return cadLembreteRetorno;
        }

        /// <summary>
        /// Same insert-or-update pattern as reminders: a positive id that exists is updated, and
        /// anything else is inserted. Returns the row read back, or null on error. The update
        /// changes only descricao, data_alteracao, habilitado and usermanager_alteracao, so
        /// data_criacao, id_cadusuario and id_usermanager_criacao keep their stored values.
        /// </summary>
        public CadNotas InsertUpdateCadNotas(CadNotas cadNotas, string nomeSolicitanteManager, string dataBase)
        {
            string sqlInsertUpdate = null;

            int cadnotaId = 0;

            CadNotas cadNotaRetorno = null;
            try
            {
                if (cadNotas != null)
                {
                    if (cadNotas.id > 0)
                    {
                        string sqlCheckId = "select id from cad_notas where id = " + cadNotas.id;
                        Console.WriteLine("ConexaoBanco InsertUpdateCadNotas sqlCheckIdCadUsuarioManager: " + sqlCheckId);
                        executaSQL(sqlCheckId);
                        NpgsqlDataReader drCadNotasCheck = cmd.ExecuteReader();
                        if (drCadNotasCheck.HasRows)
                        {
                            while (drCadNotasCheck.Read())
                            {
                                cadnotaId = Convert.ToInt32(drCadNotasCheck["id"]);
                                Console.WriteLine("ConexaoBanco InsertUpdateCadNotas : " + cadnotaId);
                                break;
                            }
                        }
                        drCadNotasCheck.Close();
                    }
                    else
                    {
                        cadnotaId = 0;
                    }
                    //ADICIONA CADNOTAS
                    if (cadnotaId == 0)
                    {
                        // data_criacao and data_alteracao are stored as quoted text exactly as the
                        // caller formatted them.
                        sqlInsertUpdate = "Insert Into cad_notas(descricao,data_criacao,data_alteracao,habilitado,id_cadusuario,id_usermanager_criacao,usermanager_alteracao)"
                            + " values('" + Escapa(cadNotas.descricao)
                            + "','" + Escapa(cadNotas.data_criacao)
                            + "','" + Escapa(cadNotas.data_alteracao)                            
                            + "'," + cadNotas.habilitado
                            + ", " + cadNotas.id_cadusuario
                            + ", " + cadNotas.id_usermanager_criacao
                            +", '"+Escapa(cadNotas.usermanager_alteracao)+"')"
                            + "  RETURNING *";
                        Console.WriteLine("ConexaoBanco InsertUpdateCadNotas sqlInsert SQL: " + sqlInsertUpdate);
                    }
                    else if (cadnotaId > 0) //ALTERA CADNOTAS
                    {
                        sqlInsertUpdate = "Update cad_notas Set descricao='" + Escapa(cadNotas.descricao) + "',data_alteracao='" + Escapa(cadNotas.data_alteracao) + "',habilitado=" + cadNotas.habilitado
                            + ",usermanager_alteracao='" + Escapa(cadNotas.usermanager_alteracao)
                            + "' where id=" + cadnotaId + " RETURNING *";
                        Console.WriteLine("ConexaoBanco InsertUpdateCadLembrete sqlUpdate SQL: " + sqlInsertUpdate);
                    }

                    // Runs on Conexao directly, after the check reader above has been closed, and
                    // reads back the single affected row.
                    NpgsqlCommand cmdCadNotas = new NpgsqlCommand(sqlInsertUpdate, Conexao);
                    NpgsqlDataReader drCadNotas = cmdCadNotas.ExecuteReader();
                    if (drCadNotas.HasRows)
                    {
                        while (drCadNotas.Read())
                        {
                            cadNotaRetorno = new CadNotas();
                            cadNotaRetorno.id = Convert.ToInt32(drCadNotas["id"]);
                            cadNotaRetorno.descricao = drCadNotas["descricao"].ToString();
                            cadNotaRetorno.data_criacao = drCadNotas["data_criacao"].ToString();
                            cadNotaRetorno.data_alteracao = drCadNotas["data_alteracao"].ToString();                            
                            cadNotaRetorno.habilitado = (bool)drCadNotas["habilitado"];
                            cadNotaRetorno.id_cadusuario = Convert.ToInt32(drCadNotas["id_cadusuario"]);
                            cadNotaRetorno.id_usermanager_criacao = Convert.ToInt32(drCadNotas["id_usermanager_criacao"]);
                            cadNotaRetorno.usermanager_alteracao = drCadNotas["usermanager_alteracao"].ToString();
                            break;
                        }
                    }
                    drCadNotas.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco InsertUpdateCadNotas Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco InsertUpdateCadNotas Erro: " + e.Message + " erroTrace: " + e.StackTrace + " dataBase: " + dataBase + " sqlInsertUpdate: " + sqlInsertUpdate);
                return null;
            }
            return cadNotaRetorno;
        }
        /// <summary>
        /// Inserts a log row using Npgsql parameters instead of concatenated text and returns the
        /// row read back. Returns null when cadLog is null or the insert fails. AddWithValue takes
        /// each parameter's type from the .NET value, so DataInicio and DataFim go in as strings
        /// exactly as the caller formatted them. The using blocks dispose the reader and the
        /// command even when mapping throws.
        /// </summary>
        public CadLog InsertCadLog(CadLog cadLog, string nomeSolicitanteManager, string dataBase)
        {
            CadLog cadLogRetorno = null;
            if (cadLog != null)
            {

                string insertSQL = " INSERT INTO cad_log (descricao, data_inicio, data_fim, tipo_acao, id_cadusuario, id_usermanager) " +
                                        "VALUES (@descricao, @data_inicio, @data_fim, @tipo_acao, @id_cadusuario, @id_usermanager) RETURNING *";

                try
                {
                    using (NpgsqlCommand cmdCadLog = new NpgsqlCommand(insertSQL, Conexao))
                    {
                        cmdCadLog.Parameters.AddWithValue("@descricao", cadLog.Descricao);
                        cmdCadLog.Parameters.AddWithValue("@data_inicio", cadLog.DataInicio);
                        cmdCadLog.Parameters.AddWithValue("@data_fim", cadLog.DataFim);
                        cmdCadLog.Parameters.AddWithValue("@tipo_acao", cadLog.TipoAcao);
                        cmdCadLog.Parameters.AddWithValue("@id_cadusuario", cadLog.IdCadUsuario);
                        cmdCadLog.Parameters.AddWithValue("@id_usermanager", cadLog.IdUserManager);

                        using (NpgsqlDataReader drCadLog = cmdCadLog.ExecuteReader())
                        {
                            // A single Read is enough, because RETURNING * of one inserted row
                            // yields exactly one row.
                            if (drCadLog.Read())
                            {
                                cadLogRetorno = new CadLog
                                {
                                    Id = Convert.ToInt32(drCadLog["id"]),
                                    Descricao = drCadLog["descricao"].ToString(),
                                    DataInicio = drCadLog["data_inicio"].ToString(),
                                    DataFim = drCadLog["data_fim"].ToString(),
                                    TipoAcao = drCadLog["tipo_acao"].ToString(),
                                    IdCadUsuario = Convert.ToInt32(drCadLog["id_cadusuario"]),
                                    IdUserManager = Convert.ToInt32(drCadLog["id_usermanager"])
                                };
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("ConexaoBanco InsertCadLog Erro: " + e.Message);
                    ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco InsertCadLog Erro: " + e.Message + " erroTrace: " + e.StackTrace + " dataBase: " + dataBase + " sqlInsertUpdate: " + insertSQL);
                }
            }
            return cadLogRetorno;
        }

        /// <summary>
        /// Sets only data_fim of an existing log row, so a log written by InsertCadLog can be
        /// closed later. Returns cadLog.Id once the statement runs, even if no row had that id.
        /// Returns 0 for a null log, a non-positive id or an exception.
        /// </summary>
        public int UpdateCadLog(CadLog cadLog, string nomeSolicitanteManager, string dataBase)
        {
            int retorno = 0;
            string sqlUpdateCadLog = "UPDATE cad_log SET data_fim = @DataFim WHERE id = @Id";

            try
            {
                if (cadLog != null && cadLog.Id > 0)
                {
                    using (NpgsqlCommand cmdCadLog = new NpgsqlCommand(sqlUpdateCadLog, Conexao))
                    {
                        cmdCadLog.Parameters.AddWithValue("@DataFim", cadLog.DataFim);
                        cmdCadLog.Parameters.AddWithValue("@Id", cadLog.Id);
                        cmdCadLog.ExecuteNonQuery();
                        retorno = cadLog.Id;
                        Console.WriteLine("ConexaoBanco UpdateCadLog SQL: " + sqlUpdateCadLog);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco UpdateCadLog Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco UpdateCadLog Erro: " + e.Message + " Trace: " + e.StackTrace + " dataBase: " + dataBase + " sqlUpdate: " + sqlUpdateCadLog);
                return retorno;
            }
            return retorno;
        }

        /// <summary>
        /// String-built counterpart of InsertCadLog and UpdateCadLog. When the id exists it
        /// rewrites every column, otherwise it inserts, and it returns the row read back or null on
        /// error. Text values go through Escapa, while both ids are written as bare numbers.
        /// </summary>
        public CadLog InsertUpdateCadLogAntigo(CadLog cadLog, string nomeSolicitanteManager, string dataBase)
        {
            string sqlInsertUpdate = null;

            int cadLogId = 0;

            CadLog cadLogRetorno = null;
            try
            {
                if (cadLog != null)
                {
                    if (cadLog.Id > 0)
                    {
                        string sqlCheckIdCadLog = "select id from cad_log where id = " + cadLog.Id;
                        Console.WriteLine("ConexaoBanco InsertUpdateCadLog sqlCheckIdCadLog: " + sqlCheckIdCadLog);
                        executaSQL(sqlCheckIdCadLog);
                        NpgsqlDataReader drCadLogCheck = cmd.ExecuteReader();
                        if (drCadLogCheck.HasRows)
                        {
                            while (drCadLogCheck.Read())
                            {
                                cadLogId = Convert.ToInt32(drCadLogCheck["id"]);
                                Console.WriteLine("ConexaoBanco InsertUpdateCadNotas : " + cadLogId);
                                break;
                            }
                        }
                        drCadLogCheck.Close();
                    }
                    else
                    {
                        cadLogId = 0;
                    }
                    //ADICIONA LOG
                    if (cadLogId == 0)
                    {
                        sqlInsertUpdate = "INSERT INTO cad_log (descricao, data_inicio, data_fim, tipo_acao, id_cadusuario, id_usermanager) values('" + Escapa(cadLog.Descricao) + "','" + Escapa(cadLog.DataInicio) + "','" + Escapa(cadLog.DataFim) + "','" + Escapa(cadLog.TipoAcao) + "'," + cadLog.IdCadUsuario + "," + cadLog.IdUserManager + ")"
                        + "  RETURNING *";
                        Console.WriteLine("ConexaoBanco InsertUpdateCadNotas sqlInsert SQL: " + sqlInsertUpdate);
                    }
                    else if (cadLogId > 0) //ALTERA LOG
                    {
                        // The where clause uses cadLog.Id, which equals cadLogId here because this
                        // branch runs only after the check found that id.
                        sqlInsertUpdate = "UPDATE cad_log SET descricao = '" + Escapa(cadLog.Descricao) + "', data_inicio = '" + Escapa(cadLog.DataInicio) +
                        "', data_fim = '" + Escapa(cadLog.DataFim) + "', tipo_acao = '" + Escapa(cadLog.TipoAcao) + "', id_cadusuario = " + cadLog.IdCadUsuario +
                        ", id_usermanager = " + cadLog.IdUserManager + " WHERE id = " + cadLog.Id + " RETURNING *;";
                        Console.WriteLine("ConexaoBanco InsertUpdateCadLog sqlUpdate SQL: " + sqlInsertUpdate);
                    }

                    NpgsqlCommand cmdCadLog = new NpgsqlCommand(sqlInsertUpdate, Conexao);
                    NpgsqlDataReader drCadLog = cmdCadLog.ExecuteReader();
                    if (drCadLog.HasRows)
                    {
                        while (drCadLog.Read())
                        {
                            cadLogRetorno = new CadLog();
                            cadLogRetorno.Id = Convert.ToInt32(drCadLog["id"]);
                            cadLogRetorno.Descricao = drCadLog["descricao"].ToString();
                            cadLogRetorno.DataInicio = drCadLog["data_inicio"].ToString();
                            cadLogRetorno.DataFim = drCadLog["data_fim"].ToString();
                            cadLogRetorno.TipoAcao = drCadLog["tipo_acao"].ToString();
                            cadLogRetorno.IdCadUsuario = Convert.ToInt32(drCadLog["id_cadusuario"]);
                            cadLogRetorno.IdUserManager = Convert.ToInt32(drCadLog["id_usermanager"]);
                            break;
                        }
                    }
                    drCadLog.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco InsertUpdateCadLog Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco InsertUpdateCadLog Erro: " + e.Message + " erroTrace: " + e.StackTrace + " dataBase: " + dataBase + " sqlInsertUpdate: " + sqlInsertUpdate);
                return null;
            }
            return cadLogRetorno;
        }

        /// <summary>
        /// Lists log rows of one device, filtered by action type and an optional period, using
        /// parameters. tipoAcaoConsulta chooses the filter: null, empty or tipo_todos means every
        /// action, tipo_file_delete means both file and folder deletions, and any other value must
        /// equal tipo_acao exactly. Returns the rows read, an empty list when none match or the
        /// query fails, or the rows read before an error.
        /// </summary>
        public List<CadLog> GetListaCadLog(int idCadUsuario, string tipoAcaoConsulta, string dateInicio, string dateFim)
        {

            CadLog cadLog = null;
            List<CadLog> cadLogLista = new List<CadLog>();
            string sqlCadLog = null;
            try
            {
                // Example: dateInicio given but dateFim empty makes dtValida false. The single
                // date is then ignored and no period filter is applied.
                bool dtValida = !String.IsNullOrEmpty(dateInicio) && !String.IsNullOrEmpty(dateFim);
                if (String.IsNullOrEmpty(tipoAcaoConsulta) || tipoAcaoConsulta == "tipo_todos")
                {
                    if (dtValida)
                    {
                        // A row must start at or after dateInicio and end at or before dateFim, so
                        // entries crossing either bound are left out, and both bounds are
                        // inclusive. The bounds are sent as text in the fixed layout yyyy-MM-dd
                        // HH:mm:ss. Compared as text, that layout runs from year down to second,
                        // so character order matches time order.
                        sqlCadLog = "SELECT * FROM cad_log WHERE id_cadusuario = @idCadUsuario AND data_inicio >= @dataInicio AND data_fim <= @dataFim";
                    }
                    else
                    {
                        sqlCadLog = "SELECT * FROM cad_log WHERE id_cadusuario = @idCadUsuario";
                    }
                }
                else if (tipoAcaoConsulta == "tipo_file_delete")
                {
                    if (dtValida)
                    {
                        sqlCadLog = "SELECT * FROM cad_log WHERE tipo_acao IN ('tipo_file_delete', 'tipo_pasta_delete') AND id_cadusuario = @idCadUsuario AND data_inicio >= @dataInicio AND data_fim <= @dataFim";
                    }
                    else
                    {
                        sqlCadLog = "SELECT * FROM cad_log WHERE tipo_acao IN ('tipo_file_delete', 'tipo_pasta_delete') AND id_cadusuario = @idCadUsuario";
                    }
                }
                else
                {
                    if (dtValida)
                    {
                        sqlCadLog = "SELECT * FROM cad_log WHERE id_cadusuario = @idCadUsuario AND tipo_acao = @tipoAcao AND data_inicio >= @dataInicio AND data_fim <= @dataFim";                        
                    }
                    else
                    {
                        sqlCadLog = "SELECT * FROM cad_log WHERE id_cadusuario = @idCadUsuario AND tipo_acao = @tipoAcao";                        
                    }
                }
                Console.WriteLine("ConexaoBanco GetListaCadNotas sqlCadLog: " + sqlCadLog);
                executaSQL(sqlCadLog);
                cmd.Parameters.AddWithValue("@idCadUsuario", idCadUsuario);
                // @tipoAcao is added only for the exact-match branch, the only query above that
                // contains that placeholder. The condition is the if-chain above with its first
                // two cases negated.
                if (!String.IsNullOrEmpty(tipoAcaoConsulta) && tipoAcaoConsulta != "tipo_todos" && tipoAcaoConsulta != "tipo_file_delete")
                {
                    cmd.Parameters.AddWithValue("@tipoAcao", tipoAcaoConsulta);
                }
                if (dtValida)
                {
                    // ParseExact throws FormatException for any other layout, such as a date
                    // without seconds, and the catch then returns the empty list. Formatting the
                    // parsed value gives back the same layout, so the parse works as a format
                    // check before the value is bound.
                    DateTime dataInicio = DateTime.ParseExact(dateInicio, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    DateTime dataFim = DateTime.ParseExact(dateFim, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    //data_inicio e data_fim sao texto no formato yyyy-MM-dd HH:mm:ss
                    cmd.Parameters.AddWithValue("@dataInicio", dataInicio.ToString("yyyy-MM-dd HH:mm:ss"));
                    cmd.Parameters.AddWithValue("@dataFim", dataFim.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                // Each row becomes a new CadLog. The list keeps the order the database returns,
                // since the query has no ORDER BY.
                NpgsqlDataReader drCadLog = cmd.ExecuteReader();
                if (drCadLog.HasRows)
                {
                    while (drCadLog.Read())
                    {
                        cadLog = new CadLog();
                        cadLog.Id = Convert.ToInt32(drCadLog["id"]);
                        cadLog.Descricao = drCadLog["descricao"].ToString();
                        cadLog.DataInicio = drCadLog["data_inicio"].ToString();
                        cadLog.DataFim = drCadLog["data_fim"].ToString();
                        cadLog.TipoAcao = drCadLog["tipo_acao"].ToString();
                        cadLog.IdCadUsuario = Convert.ToInt32(drCadLog["id_cadusuario"]);
                        cadLog.IdUserManager = Convert.ToInt32(drCadLog["id_usermanager"]);
                        cadLogLista.Add(cadLog);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco GetListaCadLog Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco GetListaCadLog Erro: " + e.StackTrace + " sqlCadCliente: " + sqlCadLog);
            }
            return cadLogLista;
        }
        /// <summary>
        /// Variant of GetListaCadLog that picks its query by overriding a default. The first
        /// statement matches tipo_acao exactly, with type and id written into the text. An empty
        /// type or tipo_todos lists every row of the device without dates. tipo_file_delete lists
        /// file and folder deletions, with the period only when both dates are given. Any other
        /// type uses the parameterized period query when both dates are given, and otherwise keeps
        /// the default.
        /// </summary>
        public List<CadLog> GetListaCadLogAnerior(int idCadUsuario, string tipoAcaoConsulta, string dateInicio, string dateFim)
        {

            CadLog cadLog = null;
            List<CadLog> cadLogLista = new List<CadLog>();
            string sqlCadLog = null;
            try
            {  
                sqlCadLog = "SELECT * FROM cad_log WHERE tipo_acao = '" + Escapa(tipoAcaoConsulta) + "' AND id_cadusuario = " + idCadUsuario+ "";
                if ((String.IsNullOrEmpty(tipoAcaoConsulta) || tipoAcaoConsulta == "tipo_todos"))
                {
                    sqlCadLog = "select * from cad_log where id_cadusuario=" + idCadUsuario;
                }
                else if (!String.IsNullOrEmpty(tipoAcaoConsulta) && tipoAcaoConsulta == "tipo_file_delete")
                {
                    sqlCadLog = "SELECT * FROM cad_log WHERE tipo_acao IN ('tipo_file_delete', 'tipo_pasta_delete') AND id_cadusuario = " + idCadUsuario;
                    if (!String.IsNullOrEmpty(dateInicio) && !String.IsNullOrEmpty(dateFim))
                    {
                        sqlCadLog = "SELECT * FROM cad_log WHERE tipo_acao IN ('tipo_file_delete', 'tipo_pasta_delete') AND id_cadusuario = @idCadUsuario AND data_inicio >= @dataInicio AND data_fim <= @dataFim";
                    }
                }
                else if (!String.IsNullOrEmpty(dateInicio) && !String.IsNullOrEmpty(dateFim))
                {
                   sqlCadLog = "SELECT * FROM cad_log WHERE id_cadusuario = @idCadUsuario AND tipo_acao = @tipoAcao AND data_inicio >= @dataInicio AND data_fim <= @dataFim";
                } 
                Console.WriteLine("ConexaoBanco GetListaCadNotas sqlCadLog: " + sqlCadLog);
                executaSQL(sqlCadLog);
                cmd.Parameters.AddWithValue("@idCadUsuario", idCadUsuario);
                // All four parameters are added whichever branch ran, with null replaced by an
                // empty string. The dates are passed on as received, without parsing.
                cmd.Parameters.AddWithValue("@tipoAcao", tipoAcaoConsulta ?? "");
                cmd.Parameters.AddWithValue("@dataInicio", dateInicio ?? "");
                cmd.Parameters.AddWithValue("@dataFim", dateFim ?? "");
                NpgsqlDataReader drCadLog = cmd.ExecuteReader();
                if (drCadLog.HasRows)
                {
                    while (drCadLog.Read())
                    {
                        cadLog = new CadLog();
                        cadLog.Id = Convert.ToInt32(drCadLog["id"]);
                        cadLog.Descricao = drCadLog["descricao"].ToString();
                        cadLog.DataInicio = drCadLog["data_inicio"].ToString();
                        cadLog.DataFim = drCadLog["data_fim"].ToString();
                        cadLog.TipoAcao = drCadLog["tipo_acao"].ToString();
                        cadLog.IdCadUsuario = Convert.ToInt32(drCadLog["id_cadusuario"]);
                        cadLog.IdUserManager = Convert.ToInt32(drCadLog["id_usermanager"]);
                        cadLogLista.Add(cadLog);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco GetListaCadLog Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco GetListaCadLog Erro: " + e.StackTrace + " sqlCadCliente: " + sqlCadLog);
            }
            return cadLogLista;
        }

        /// <summary>
        /// Writes dataonline only for a positive id and a non-empty value, returning false
        /// otherwise. UpdateCadUsuarioUltimaDataOnline differs by accepting an empty value and
        /// storing ''.
        /// </summary>
        public bool UpdateCadUusuarioDataOnline(int idcadusuario, string dataOnline)
        {
            string sqltUpdate = null;
            bool retorno = false;
            try
            {
                if (idcadusuario > 0 && !String.IsNullOrEmpty(dataOnline))
                {
                    sqltUpdate = "Update cad_usuario Set dataonline='" + Escapa(dataOnline) + "' where id=" + idcadusuario;
                    Console.WriteLine("ConexaoBanco SqltUpdate SQL: " + sqltUpdate);
                    NpgsqlCommand cmd = new NpgsqlCommand(sqltUpdate, Conexao);
                    cmd.ExecuteNonQuery();
                    retorno = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco UpdateCadUusuarioDataOnline Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco UpdateCadUusuarioDataOnline sqltUpdate: " + sqltUpdate + " Erro: " + e.StackTrace);
                return retorno;
            }
            return retorno;
        }

        /// <summary>
        /// Writes the last-online time, public IP and version of a device. The default statement
        /// sets all three; when exactly one of the three is empty, a narrower statement leaves that
        /// column as stored. Example: dataOnline empty with ip and versao filled updates only
        /// ippublico and versao. With two or three empty values the default runs and writes '' into
        /// each empty column. Returns true once run, false for a non-positive id or an exception.
        /// </summary>
        public bool updateCadUsuarioDataIpVersao(int idcadusuario, string dataOnline, string ipPublico, string versao)
        {
            string sqltUpdate = null;
            bool retorno = false;
            try
            {
                if (idcadusuario > 0)
                {
                    sqltUpdate = "Update cad_usuario Set dataonline='" + Escapa(dataOnline) + "', ippublico='" + Escapa(ipPublico) + "', versao='" + Escapa(versao) + "' where id=" + idcadusuario;
                    if (String.IsNullOrEmpty(dataOnline) && !String.IsNullOrEmpty(ipPublico) && !String.IsNullOrEmpty(versao))
                    {
                        sqltUpdate = "Update cad_usuario Set ippublico='" + Escapa(ipPublico) + "', versao='" + Escapa(versao) + "' where id=" + idcadusuario;
                    }
                    else if (!String.IsNullOrEmpty(dataOnline) && String.IsNullOrEmpty(ipPublico) && !String.IsNullOrEmpty(versao))
                    {
                        sqltUpdate = "Update cad_usuario Set dataonline='" + Escapa(dataOnline) + "', versao='" + Escapa(versao) + "' where id=" + idcadusuario;
                    }
                    else if (!String.IsNullOrEmpty(dataOnline) && !String.IsNullOrEmpty(ipPublico) && String.IsNullOrEmpty(versao))
                    {
                        sqltUpdate = "Update cad_usuario Set dataonline='" + Escapa(dataOnline) + "', ippublico='" + Escapa(ipPublico) + "' where id=" + idcadusuario;
                    }
                    // The statement is logged unmasked; none of these columns holds a password.
                    Console.WriteLine("ConexaoBanco SqltUpdate SQL: " + sqltUpdate);
                    NpgsqlCommand cmd = new NpgsqlCommand(sqltUpdate, Conexao);
                    cmd.ExecuteNonQuery();
                    retorno = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco updateCadUsuarioDataIpVersao Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco updateCadUsuarioDataIpVersao sqltUpdate: " + sqltUpdate + " Erro: " + e.StackTrace);
                return retorno;
            }
            return retorno;
        }

        /// <summary>
        /// Renames a device and sets its enabled flag in one statement. Returns true once the
        /// statement runs and false for a non-positive id or an error. The password is not touched,
        /// unlike in UpdateDadosDispositivo.
        /// </summary>
        public bool UpdateCadUsuario(int idcadusuario, string NovaDescricao, bool habilitado)
        {
            string sqltUpdate = null;
            bool retorno = false;
            try
            {
                if (idcadusuario > 0)
                {
                    sqltUpdate = "Update cad_usuario Set descricao='" + Escapa(NovaDescricao) + "', habilitado=" + habilitado + " where id=" + idcadusuario;
                    Console.WriteLine("ConexaoBanco SqltUpdate SQL: " + sqltUpdate);
                    NpgsqlCommand cmd = new NpgsqlCommand(sqltUpdate, Conexao);
                    cmd.ExecuteNonQuery();
                    retorno = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco RenameCadUusuarioDescricao Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco RenameCadUusuarioDescricao sqltUpdate: " + sqltUpdate + " Erro: " + e.StackTrace);
                return retorno;
            }
            return retorno;
        }

        /// <summary>
        /// Like UpdateCadUsuario, but it can also set the device password. The password is written
        /// only when alterarSenha is true and NovaSenha has at least 8 characters; a shorter one is
        /// ignored silently. Example: alterarSenha true with a 7-character password runs the first
        /// statement, updates only description and flag, and still returns true.
        /// </summary>
        public bool UpdateDadosDispositivo(int idcadusuario, string NovaDescricao, string NovaSenha, bool habilitado, bool alterarSenha)
        {
            string sqltUpdate = null;
            bool retorno = false;
            try
            {
                if (idcadusuario > 0)
                {
                    sqltUpdate = "Update cad_usuario Set descricao='" + Escapa(NovaDescricao) + "', habilitado=" + habilitado + " where id=" + idcadusuario;
                    if (alterarSenha && NovaSenha != null && NovaSenha.Length >= 8)
                    {
                        sqltUpdate = "Update cad_usuario Set descricao='" + Escapa(NovaDescricao) + "', senha='" + Escapa(NovaSenha) + "', habilitado=" + habilitado + " where id=" + idcadusuario;
                    }


                    // NovaSenha is masked in the log whichever statement was chosen, so the
                    // console never shows it even when it was written.
                    Console.WriteLine("ConexaoBanco SqltUpdate SQL: " + OcultaSenhas(sqltUpdate, NovaSenha));
                    NpgsqlCommand cmd = new NpgsqlCommand(sqltUpdate, Conexao);
                    cmd.ExecuteNonQuery();
                    retorno = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco RenameCadUusuarioDescricao Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco RenameCadUusuarioDescricao sqltUpdate: " + OcultaSenhas(sqltUpdate, NovaSenha) + " Erro: " + e.StackTrace);
                return retorno;
            }
            return retorno;
        }

        /// <summary>
        /// Stores a message text and its read date on a device row, always together, so a null
        /// value becomes ''. Returns true once run, false for a non-positive id or an error.
        /// </summary>
        public bool UpdateCadUsuarioComunicado(int idcadusuario, string comunicado, string dataleitura)
        {
            string sqltUpdate = null;
            bool retorno=false;
            try
            {
                if (idcadusuario > 0)
                {
                    sqltUpdate = "Update cad_usuario Set comunicado='" + Escapa(comunicado) + "' , dataleituracomunicado='" + Escapa(dataleitura) + "' where id=" + idcadusuario;
                    Console.WriteLine("ConexaoBanco SqltUpdate SQL: " + sqltUpdate);
                    NpgsqlCommand cmd = new NpgsqlCommand(sqltUpdate, Conexao);
                    cmd.ExecuteNonQuery();
                    retorno = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco UpdateCadUsuarioComunicado Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco UpdateCadUsuarioComunicado Erro: " + e.StackTrace);
                return retorno;
            }
            return retorno;
        }

        /// <summary>
        /// Like UpdateCadUusuarioDataOnline, but without the non-empty check, so a null or empty
        /// dataOnline clears the column to ''.
        /// </summary>
        public bool UpdateCadUsuarioUltimaDataOnline(int idcadusuario, string dataOnline)
        {
            string sqltUpdate = null;
            bool retorno=false;
            try
            {
                if (idcadusuario > 0)
                {
                    sqltUpdate = "Update cad_usuario Set dataonline='" + Escapa(dataOnline) + "' where id=" + idcadusuario;
                    Console.WriteLine("ConexaoBanco SqltUpdate SQL: " + sqltUpdate);
                    NpgsqlCommand cmd = new NpgsqlCommand(sqltUpdate, Conexao);
                    cmd.ExecuteNonQuery();
                    retorno = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco UpdateCadUsuarioUltimaDataOnline Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco UpdateCadUsuarioUltimaDataOnline Erro: " + e.StackTrace);
                return retorno;
            }
            return retorno;
        }

        /// <summary>
        /// Keeps one cad_informacao row per device. When no row exists for util.idcadusuario it
        /// inserts a full hardware, system and network snapshot. Otherwise it refreshes only the
        /// public IP, the RDP port and the network columns of the existing row. Returns the
        /// existing row's id after an update. Returns 0 after an insert, since the new id is not
        /// read back, for a null util, or on error.
        /// </summary>
        public int InsertUpdateUtilInformacao(Util util)
        {

            string sqlInsertUpdate = null;
            int idPcSearch = 0;
            

            try
            {
                if (util != null)
                {

                    // The lookup key is the device column idcadusuario, not the row id, so util.id
                    // plays no part in choosing between insert and update.
                    string sqlCheckIdCadUsuario = "select id from cad_informacao where idcadusuario = " + util.idcadusuario;
                    Console.WriteLine("ConexaoBanco InsertUpdateUtilInformacao sqlCheckIdCadUtil: " + sqlCheckIdCadUsuario);
                    executaSQL(sqlCheckIdCadUsuario);
                    NpgsqlDataReader drCadUtil = cmd.ExecuteReader();
                    if (drCadUtil.HasRows)
                    {
                        while (drCadUtil.Read())
                        {
                            // There is no break here, unlike the other existence checks. If
                            // several rows share the device id, the id of the last row read is the
                            // one updated.
                            idPcSearch = Convert.ToInt32(drCadUtil["id"]);
                            Console.WriteLine("ConexaoBanco sqlCheckIdCadUtil: " + idPcSearch);
                        }
                    }
                    drCadUtil.Close();
                    if (idPcSearch == 0)
                    {
                        // Every text field goes in quoted and escaped, and the five numeric ids go
                        // in bare. accountsuser is written here but is not read back by
                        // GetCadInformacaoUtil, and the anotacao column is not set here.
                        sqlInsertUpdate = "Insert Into cad_informacao(nameuser,osbuildNumber,osdescription,osbits,pontosombra,nomecomputador"
                                        + ",accountsuser,memoriainstalada,memoriafree,cpuname,cputype,cpulogico,cpucores,cpupercentage,ippublico"
                                        + ",redegrupo,redeiplocal,redemascara,redegateway,redeserverdns,redemacaddress"
                                        + ",idcadcliente,idcadusuario,idcountuser,iddiscos,idrestoreshadow,version,rdpporta,tipodispositivo,marcadispositivo,modelodispositivo)"
                                        + " values('" + Escapa(util.nameuser)
                                        + "','" + Escapa(util.osbuildNumber)
                                        + "','" + Escapa(util.osdescription)
                                        + "','" + Escapa(util.osbits)
                                        + "','" + Escapa(util.pontosombra)
                                        + "','" + Escapa(util.nomecomputador)

                                        + "','" + Escapa(util.accountsuser)
                                        + "','" + Escapa(util.memoriainstalada)
                                        + "','" + Escapa(util.memoriafree)
                                        + "','" + Escapa(util.cpuname)
                                        + "','" + Escapa(util.cputype)
                                        + "','" + Escapa(util.cpulogico)
                                        + "','" + Escapa(util.cpucores)
                                        + "','" + Escapa(util.cpupercentage)

                                        + "','" + Escapa(util.ippublico)
                                        + "','" + Escapa(util.redegruporede)
                                        + "','" + Escapa(util.redeiplocal)
                                        + "','" + Escapa(util.redemascara)
                                        + "','" + Escapa(util.redegateway)
                                        + "','" + Escapa(util.redeserverdns)
                                        + "','" + Escapa(util.redemacaddress)
                                        + "'," + util.idcadcliente
                                        + "," + util.idcadusuario
                                        + "," + util.idcountuser
                                        + "," + util.iddiscos
                                        + "," + util.idrestoreshadow
                                        + ",'" + Escapa(util.version)
                                        + "','" + Escapa(util.rdpPorta)
                                        + "','" + Escapa(util.tipoDispositivo)
                                        + "','" + Escapa(util.marcaDispositivo)
                                        + "','" + Escapa(util.modeloDispositivo)
                                        + "')";
                        // database is the field set by conecta, so the console line shows which
                        // client database received the insert.
                        Console.WriteLine("ConexaoBanco SQLInsert SQL: " + database + " - " + sqlInsertUpdate);
                        NpgsqlCommand cmdUtilInformacao = new NpgsqlCommand(sqlInsertUpdate, Conexao);
                        cmdUtilInformacao.ExecuteNonQuery();
                    }
                    else
                    {
                        //atualiza ip, rdp e rede da linha existente
                        sqlInsertUpdate = "Update cad_informacao Set ippublico=@ippublico, rdpporta=@rdpporta, redegrupo=@redegrupo, redeiplocal=@redeiplocal"
                                        + ", redemascara=@redemascara, redegateway=@redegateway, redeserverdns=@redeserverdns, redemacaddress=@redemacaddress where id=@id";
                        Console.WriteLine("ConexaoBanco SQLUpdate SQL: " + database + " - " + sqlInsertUpdate);
                        NpgsqlCommand cmdUtilInformacao = new NpgsqlCommand(sqlInsertUpdate, Conexao);
                        // Null fields are sent as empty strings through ??, so a missing value
                        // clears its column instead of keeping the stored one. System and hardware
                        // columns are not refreshed on this path.
                        cmdUtilInformacao.Parameters.AddWithValue("@ippublico", util.ippublico ?? "");
                        cmdUtilInformacao.Parameters.AddWithValue("@rdpporta", util.rdpPorta ?? "");
                        cmdUtilInformacao.Parameters.AddWithValue("@redegrupo", util.redegruporede ?? "");
                        cmdUtilInformacao.Parameters.AddWithValue("@redeiplocal", util.redeiplocal ?? "");
                        cmdUtilInformacao.Parameters.AddWithValue("@redemascara", util.redemascara ?? "");
                        cmdUtilInformacao.Parameters.AddWithValue("@redegateway", util.redegateway ?? "");
                        cmdUtilInformacao.Parameters.AddWithValue("@redeserverdns", util.redeserverdns ?? "");
                        cmdUtilInformacao.Parameters.AddWithValue("@redemacaddress", util.redemacaddress ?? "");
                        cmdUtilInformacao.Parameters.AddWithValue("@id", idPcSearch);
                        cmdUtilInformacao.ExecuteNonQuery();
                    }
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco InsertUpdateUtilInformacao Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco InsertUpdateUtilInformacao Erro: " + database + " - " + sqlInsertUpdate + " - " + e.StackTrace);
                
                return 0;
            }
            // 0 here means either a fresh insert or a null util; only an update returns a non-zero
            // id.
            return idPcSearch;
        }

        /// <summary>
        /// Looks up a client by email and password, with no habilitado filter, and returns the
        /// first match or null. When nothing matches, it closes the connection before returning
        /// null, so the caller must reconnect before further calls; on a match the connection stays
        /// open. Any exception returns null.
        /// </summary>
        public CadClienteContrato ValidaClienteBanco(string emailCliente, string senhaCliente)
        {

            CadClienteContrato cadClienteRetorno = null;
            try
            {
                string sqlCadCliente = "select * from cad_cliente where email='" + Escapa(emailCliente) + "' and senha='" + Escapa(senhaCliente) + "'";
                // Both values are matched as exact strings inside the query, and the console copy
                // masks the password through OcultaSenhas.
                Console.WriteLine("ConexaoBanco ValidaClienteBanco sqlCadCliente: " + OcultaSenhas(sqlCadCliente, senhaCliente));
                executaSQL(sqlCadCliente);
                NpgsqlDataReader drCadCliente = cmd.ExecuteReader();
                if (drCadCliente.HasRows)
                {
                    while (drCadCliente.Read())
                    {

                        cadClienteRetorno = new CadClienteContrato();
                        cadClienteRetorno.id = Convert.ToInt32(drCadCliente["id"]);
                        cadClienteRetorno.nome = drCadCliente["nome"].ToString();
                        cadClienteRetorno.email = drCadCliente["email"].ToString();
                        cadClienteRetorno.senha = drCadCliente["senha"].ToString();
                        cadClienteRetorno.cnpj_cpf = drCadCliente["cnpj_cpf"].ToString();
                        cadClienteRetorno.data_contrato = drCadCliente["data_contrato"].ToString();
                        cadClienteRetorno.maximo_usuarios = Convert.ToInt32(drCadCliente["maximo_usuarios"]);
                        cadClienteRetorno.maximo_computadores = Convert.ToInt32(drCadCliente["maximo_computadores"]);
                        cadClienteRetorno.database = drCadCliente["database"].ToString();
                        break;
                    }
                }
                else
                {
                    fechar_conexao();
                    return cadClienteRetorno;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco ValidaClienteBanco Erro: " + e);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco ValidaClienteBanco Erro: " + e.StackTrace);
                return cadClienteRetorno;
            }
            return cadClienteRetorno;
        }

        /// <summary>
        /// Validates a device: client id, device id, signature, password and client email must all
        /// match an enabled row. Returns the first match, without senha_cliente, or null. When
        /// nothing matches it also closes the connection. Exceptions return null without closing.
        /// </summary>
        public CadUsuarioServer ValidaUsuario(int idcadusuario, string assinatura, string senha, int idcadcliente, string email_cliente)
        {

            CadUsuarioServer cadUsuarioServer = null;
            string sqlCadUsuario = null;
            try
            {
                // habilitado=true inside the query means a disabled device fails validation in
                // exactly the same way as a wrong password.
                sqlCadUsuario = "select * from cad_usuario where id_cadcliente="+idcadcliente+" and id="+idcadusuario+" and assinatura='"+Escapa(assinatura)+"' and senha='"+Escapa(senha)+"' and email_cliente='"+Escapa(email_cliente)+"' and habilitado=true";
                Console.WriteLine("ConexaoBanco ConesultaUsuarioBanco sqlCadUsuario: " + OcultaSenhas(sqlCadUsuario, senha));
                executaSQL(sqlCadUsuario);
                NpgsqlDataReader drCadUsuario = cmd.ExecuteReader();
                if (drCadUsuario.HasRows)
                {

                    while (drCadUsuario.Read())
                    {
                        cadUsuarioServer = new CadUsuarioServer();
                        cadUsuarioServer.id = Convert.ToInt32(drCadUsuario["id"]);
                        cadUsuarioServer.assinatura = drCadUsuario["assinatura"].ToString();
                        cadUsuarioServer.descricao = drCadUsuario["descricao"].ToString();
                        cadUsuarioServer.nome = drCadUsuario["nome"].ToString();
                        cadUsuarioServer.senha = drCadUsuario["senha"].ToString();
                        cadUsuarioServer.grupo = drCadUsuario["grupo"].ToString();
                        cadUsuarioServer.id_cadgrupo = Convert.ToInt32(drCadUsuario["id_cadgrupo"]);
                        cadUsuarioServer.datainstalacao = drCadUsuario["data_instalacao"].ToString();
                        cadUsuarioServer.tipo_adm = (bool)drCadUsuario["tipo_adm"];
                        cadUsuarioServer.habilitado = (bool)drCadUsuario["habilitado"];
                        cadUsuarioServer.idcliente = Convert.ToInt32(drCadUsuario["id_cadcliente"]);
                        cadUsuarioServer.emailcliente = drCadUsuario["email_cliente"].ToString();
                        CadAnotacao cadAnotacao = new CadAnotacao();
                        cadAnotacao.anotacao = drCadUsuario["anotacao"].ToString();
                        cadAnotacao.anotacao_manutencao = drCadUsuario["anotacao_manutencao"].ToString();
                        cadAnotacao.anotacao_pendencias = drCadUsuario["anotacao_pendencias"].ToString();

                        cadUsuarioServer.cadAnotacao = cadAnotacao;

                        break;
                    }
                }
                else 
                {
                    Console.WriteLine("ConexaoBanco ConesultaUsuarioBanco drCadUsuario.HasRows: Nenhum usuario encontrado");
                    fechar_conexao();
                    return cadUsuarioServer;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco ValidaUsuario Erro: " + e);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco ValidaUsuario Erro: " + e.StackTrace);
                return cadUsuarioServer;
            }
            return cadUsuarioServer;
        }

        /// <summary>
        /// Same lookup as ValidaClienteBanco, but only enabled clients match, and the connection is
        /// left open when nothing matches. Returns the first match, or null when none matches or on
        /// error.
        /// </summary>
        public CadClienteContrato ValidaClienteManager(string email_cliente, string senha_cliente)
        {

            CadClienteContrato cadClienteRetorno = null;
            try
            {
                string sqlCadCliente = "select * from cad_cliente where email='" + Escapa(email_cliente) + "' and senha='" + Escapa(senha_cliente) + "' and habilitado=true";
                Console.WriteLine("ConexaoBanco ConesultaUsuarioAdmBanco sqlCadUsuario: " + OcultaSenhas(sqlCadCliente, senha_cliente));
                executaSQL(sqlCadCliente);
                NpgsqlDataReader drCadCliente = cmd.ExecuteReader();
                if (drCadCliente.HasRows)
                {
                    while (drCadCliente.Read())
                    {

                        cadClienteRetorno = new CadClienteContrato();
                        cadClienteRetorno.id = Convert.ToInt32(drCadCliente["id"]);
                        cadClienteRetorno.nome = drCadCliente["nome"].ToString();
                        cadClienteRetorno.cnpj_cpf = drCadCliente["cnpj_cpf"].ToString();
                        cadClienteRetorno.data_contrato = drCadCliente["data_contrato"].ToString();
                        cadClienteRetorno.email = drCadCliente["email"].ToString();
                        cadClienteRetorno.senha = drCadCliente["senha"].ToString();
                        cadClienteRetorno.maximo_usuarios = Convert.ToInt32(drCadCliente["maximo_usuarios"]);
                        cadClienteRetorno.maximo_computadores = Convert.ToInt32(drCadCliente["maximo_computadores"]);
                        cadClienteRetorno.database = drCadCliente["database"].ToString();
                        
                        break;
                    }
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco ValidaClienteManager Erro: " + e);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco ValidaClienteManager Erro: " + e.StackTrace);
                return cadClienteRetorno;
            }
            return cadClienteRetorno;
        }

        /// <summary>
        /// Validates a manager user: name, password, client email and client password must all
        /// match an enabled row. Returns the first match with all permission flags and configura_*
        /// state, or null when none match or on error. The connection is left open either way.
        /// </summary>
        public CadUsuarioManager ValidaUsuarioManager(string nome_usuario, string senha, string email_cliente, string senha_cliente)
        {

            CadUsuarioManager cadUsuario = null;
            try
            {
                // A disabled manager gets null exactly like wrong credentials. The console copy
                // masks both passwords.
                string sqlCadUsuario = "select * from cad_usuario_manager where nome='" + Escapa(nome_usuario) + "' and senha='" + Escapa(senha) + "' and email_cliente='" + Escapa(email_cliente) + "' and senha_cliente='" + Escapa(senha_cliente) + "' and habilitado=true";
                Console.WriteLine("ConexaoBanco ValidaUsuarioManager sqlCadUsuario: " + OcultaSenhas(sqlCadUsuario, senha, senha_cliente));
                executaSQL(sqlCadUsuario);
                NpgsqlDataReader drCadUsuario = cmd.ExecuteReader();
                if (drCadUsuario.HasRows)
                {
                    while (drCadUsuario.Read())
                    {
                        cadUsuario = new CadUsuarioManager();
                        cadUsuario.id = Convert.ToInt32(drCadUsuario["id"]);
                        cadUsuario.nome = drCadUsuario["nome"].ToString();
                        
                        cadUsuario.senha = drCadUsuario["senha"].ToString();
                        cadUsuario.tipo_adm = (bool)drCadUsuario["tipo_adm"];
                        cadUsuario.idcliente = Convert.ToInt32(drCadUsuario["id_cadcliente"]);
                        cadUsuario.email_cliente = drCadUsuario["email_cliente"].ToString();
                        cadUsuario.senha_cliente = drCadUsuario["senha_cliente"].ToString();
                        cadUsuario.habilitado = (bool)drCadUsuario["habilitado"];
                        cadUsuario.data_cadastro= drCadUsuario["data_cadastro"].ToString();
                        cadUsuario.oneview_monitor = (bool)drCadUsuario["oneview_monitor"];
                        cadUsuario.anotacao = (bool)drCadUsuario["anotacao"];
                        cadUsuario.dashboard= (bool)drCadUsuario["dashboard"];
                        cadUsuario.processos = (bool)drCadUsuario["processos"];
                        cadUsuario.servicos = (bool)drCadUsuario["servicos"];
                        cadUsuario.reiniciapc = (bool)drCadUsuario["reiniciapc"];
                        cadUsuario.desligapc = (bool)drCadUsuario["desligapc"];
                        cadUsuario.ti = (bool)drCadUsuario["ti"];
                        cadUsuario.cmd= (bool)drCadUsuario["cmd"];
                        cadUsuario.explorerremoto = (bool)drCadUsuario["explorerremoto"];
                        cadUsuario.logonfalhaevento = (bool)drCadUsuario["logonfalhaevento"];
                        cadUsuario.log = (bool)drCadUsuario["log"];
                        cadUsuario.configura_inicia = (bool)drCadUsuario["configura_inicia"];
                        cadUsuario.configura_idcaduser = Convert.ToInt32(drCadUsuario["configura_idcaduser"]);
                        cadUsuario.configura_acao = drCadUsuario["configura_acao"].ToString();

                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco ValidaUsuarioManager Erro: " + e);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco ValidaUsuarioManager Erro: " + e.StackTrace);
                return cadUsuario;
            }
            return cadUsuario;
        }

        /// <summary>
        /// Lists every enabled client. cnpj_cpf is not read here, unlike in the validation methods,
        /// so it keeps its default value in these objects. Returns an empty list when none exist or
        /// the query fails, or the clients read before an error.
        /// </summary>
        public List<CadClienteContrato> GetListaClientesServer()
        {

            CadClienteContrato cadCliente = null;
            List<CadClienteContrato> listaCadCliente = new List<CadClienteContrato>();
            try
            {
                string sqlCadCliente = "select * from cad_cliente where habilitado=true";
                Console.WriteLine("ConexaoBanco GetListaClientesServer sqlCadUsuario: " + sqlCadCliente);
                executaSQL(sqlCadCliente);
                NpgsqlDataReader drCadCliente = cmd.ExecuteReader();
                if (drCadCliente.HasRows)
                {

                    while (drCadCliente.Read())
                    {
                        cadCliente = new CadClienteContrato();
                        cadCliente.id = Convert.ToInt32(drCadCliente["id"]);
                        cadCliente.nome = drCadCliente["nome"].ToString();
                        cadCliente.email = drCadCliente["email"].ToString();
                        cadCliente.senha = drCadCliente["senha"].ToString();
                        cadCliente.data_contrato = drCadCliente["data_contrato"].ToString();
                        cadCliente.maximo_usuarios = Convert.ToInt32(drCadCliente["maximo_usuarios"]);
                        cadCliente.maximo_computadores = Convert.ToInt32(drCadCliente["maximo_computadores"]);
                        cadCliente.database = drCadCliente["database"].ToString();
                        listaCadCliente.Add(cadCliente);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco GetListaClientesServer Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco GetListaClientesServer Erro: " + e.StackTrace);
            }
            return listaCadCliente;
        }

        /// <summary>
        /// Lists every manager user regardless of habilitado, with permissions and configura_*
        /// state. A NULL in any boolean or numeric column makes the cast throw, and the list ends
        /// at the rows already added.
        /// </summary>
        public List<CadUsuarioManager> GetListaUsuarioManager()
        {

            CadUsuarioManager cadUsuarioManager = null;
            List<CadUsuarioManager> listaUsuarioManager = new List<CadUsuarioManager>();
            try
            {
                string sqlCadUsuario = "select * from cad_usuario_manager";
                Console.WriteLine("ConexaoBanco GetListaUsuarioManager sqlCadUsuario: " + sqlCadUsuario);
                executaSQL(sqlCadUsuario);
                NpgsqlDataReader drCadUsuarioManager = cmd.ExecuteReader();
                if (drCadUsuarioManager.HasRows)
                {
                    while (drCadUsuarioManager.Read())
                    {
                        cadUsuarioManager = new CadUsuarioManager();
                        cadUsuarioManager.id = Convert.ToInt32(drCadUsuarioManager["id"]);
                        cadUsuarioManager.nome = drCadUsuarioManager["nome"].ToString();
                        cadUsuarioManager.senha = drCadUsuarioManager["senha"].ToString();
                        cadUsuarioManager.idcliente = Convert.ToInt32(drCadUsuarioManager["id_cadcliente"]);
                        cadUsuarioManager.email_cliente = drCadUsuarioManager["email_cliente"].ToString();
                        cadUsuarioManager.senha_cliente = drCadUsuarioManager["senha_cliente"].ToString();
                        cadUsuarioManager.tipo_adm = (bool)drCadUsuarioManager["tipo_adm"];
                        cadUsuarioManager.habilitado = (bool)drCadUsuarioManager["habilitado"];
                        cadUsuarioManager.data_cadastro = drCadUsuarioManager["data_cadastro"].ToString();
                        cadUsuarioManager.oneview_monitor = (bool)drCadUsuarioManager["oneview_monitor"];
                        cadUsuarioManager.anotacao = (bool)drCadUsuarioManager["anotacao"];
                        cadUsuarioManager.dashboard = (bool)drCadUsuarioManager["dashboard"];
                        cadUsuarioManager.processos = (bool)drCadUsuarioManager["processos"];
                        cadUsuarioManager.servicos = (bool)drCadUsuarioManager["servicos"];
                        cadUsuarioManager.reiniciapc = (bool)drCadUsuarioManager["reiniciapc"];
                        cadUsuarioManager.desligapc = (bool)drCadUsuarioManager["desligapc"];
                        cadUsuarioManager.ti = (bool)drCadUsuarioManager["ti"];
                        cadUsuarioManager.cmd = (bool)drCadUsuarioManager["cmd"];
                        cadUsuarioManager.explorerremoto = (bool)drCadUsuarioManager["explorerremoto"];
                        cadUsuarioManager.logonfalhaevento = (bool)drCadUsuarioManager["logonfalhaevento"];
                        cadUsuarioManager.log = (bool)drCadUsuarioManager["log"];
                        cadUsuarioManager.configura_inicia = (bool)drCadUsuarioManager["configura_inicia"];
                        cadUsuarioManager.configura_idcaduser = Convert.ToInt32(drCadUsuarioManager["configura_idcaduser"]);
                        cadUsuarioManager.configura_acao = drCadUsuarioManager["configura_acao"].ToString();

                        listaUsuarioManager.Add(cadUsuarioManager);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco GetListaUsuarioManager Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco GetListaUsuarioManager Erro: " + e.StackTrace);
            }
            return listaUsuarioManager;
        }

        /// <summary>
        /// Lists enabled devices with last-online time, version, public IP, annotations and message
        /// state, reading many more columns than ValidaUsuario does.
        /// </summary>
        public List<CadUsuarioLista> GetListaUsuariosServer()
        {

            CadUsuarioLista cadUsuarioLista = null;
            List<CadUsuarioLista> listaCadUsuarioLista = new List<CadUsuarioLista>();
            try
            {
                string sqlCadUsuario = "select * from cad_usuario where habilitado=true";
                Console.WriteLine("ConexaoBanco ConesultaUsuarioBanco sqlCadUsuario: " + sqlCadUsuario);
                executaSQL(sqlCadUsuario);
                NpgsqlDataReader drCadUsuario = cmd.ExecuteReader();
                if (drCadUsuario.HasRows)
                {

                    while (drCadUsuario.Read())
                    {

                        cadUsuarioLista = new CadUsuarioLista();
                        cadUsuarioLista.id = Convert.ToInt32(drCadUsuario["id"]);
                        cadUsuarioLista.assinatura = drCadUsuario["assinatura"].ToString();
                        cadUsuarioLista.descricao = drCadUsuario["descricao"].ToString();
                        cadUsuarioLista.nome = drCadUsuario["nome"].ToString();
                        cadUsuarioLista.senha = drCadUsuario["senha"].ToString();
                        cadUsuarioLista.grupo = drCadUsuario["grupo"].ToString();
                        cadUsuarioLista.id_cadgrupo = Convert.ToInt32(drCadUsuario["id_cadgrupo"]);
                        cadUsuarioLista.datainstalacao = drCadUsuario["data_instalacao"].ToString();
                        cadUsuarioLista.tipo_adm = (bool)drCadUsuario["tipo_adm"];
                        cadUsuarioLista.idcliente = Convert.ToInt32(drCadUsuario["id_cadcliente"]);
                        cadUsuarioLista.emailcliente = drCadUsuario["email_cliente"].ToString();
                        cadUsuarioLista.senhacliente = drCadUsuario["senha_cliente"].ToString();

                        cadUsuarioLista.ultimaDataOnline = drCadUsuario["dataonline"].ToString();
                        cadUsuarioLista.versao = drCadUsuario["versao"].ToString();
                        cadUsuarioLista.ippublico = drCadUsuario["ippublico"].ToString();
                        // Set to true without reading the column, because the query returns only
                        // rows with habilitado=true.
                        cadUsuarioLista.habilitado = true;
                        CadAnotacao cadAnotacao = new CadAnotacao();
                        cadAnotacao.anotacao = drCadUsuario["anotacao"].ToString();
                        cadAnotacao.anotacao_manutencao = drCadUsuario["anotacao_manutencao"].ToString();
                        cadAnotacao.anotacao_pendencias = drCadUsuario["anotacao_pendencias"].ToString();
                        cadUsuarioLista.cadAnotacao = cadAnotacao;
                        cadUsuarioLista.comunicado = drCadUsuario["comunicado"].ToString();
                        cadUsuarioLista.dataleituracomunicado = drCadUsuario["dataleituracomunicado"].ToString();
                        
                        listaCadUsuarioLista.Add(cadUsuarioLista);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco GetListaUsuariosServer Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco GetListaUsuariosServer Erro: " + e.StackTrace);
            }
            return listaCadUsuarioLista;
        }

        /// <summary>
        /// Lists enabled groups only. A disabled group is absent here even though
        /// InsertUpdateCadGrupo can still update it by id.
        /// </summary>
        public List<CadGrupo> GetListaCadGrupoDB()
        {

            CadGrupo cadGrupo = null;
            List<CadGrupo> listaCadGrupo = new List<CadGrupo>();
            try
            {
                string sqlCadGrupo = "select * from cad_grupo where habilitado=true";
                Console.WriteLine("ConexaoBanco GetListaCadGrupo sqlCadUsuario: " + sqlCadGrupo);
                executaSQL(sqlCadGrupo);
                NpgsqlDataReader drCadGrupo = cmd.ExecuteReader();
                if (drCadGrupo.HasRows)
                {
                    while (drCadGrupo.Read())
                    {
                        cadGrupo = new CadGrupo();
                        cadGrupo.id = Convert.ToInt32(drCadGrupo["id"]);
                        cadGrupo.descricao = drCadGrupo["descricao"].ToString();
                        cadGrupo.habilitado = (bool)drCadGrupo["habilitado"];
                        listaCadGrupo.Add(cadGrupo);
                    }
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco GetListaCadGrupo Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco GetListaCadGrupo Erro: " + e.StackTrace);
            }
            return listaCadGrupo;
        }

        /// <summary>
        /// Returns the information row for one device, or null when none exists or the query fails.
        /// With no break, several rows for one device leave the values of the last one read. If
        /// mapping throws part way through, the partly filled object is returned. The reader is
        /// closed on the normal path so the connection can take another command.
        /// </summary>
        public Util GetCadInformacaoUtil(int idcadusuario)
        {
            Util util = null;
            try
            {
                string sqlCadUtil = "select * from cad_informacao where idcadusuario=" + idcadusuario;
                Console.WriteLine("ConexaoBanco GetCadInformacaoUtil sqlCadUsuario: " + sqlCadUtil);
                executaSQL(sqlCadUtil);
                NpgsqlDataReader drCadUtil = cmd.ExecuteReader();
                if (drCadUtil.HasRows)
                {
                    while (drCadUtil.Read())
                    {
                        // INFORMAÇÕES
                        util = new Util();
                        util.id = Convert.ToInt32(drCadUtil["id"]);
                        util.nameuser = drCadUtil["nameuser"].ToString();
                        util.osbuildNumber = drCadUtil["osbuildNumber"].ToString();
                        util.osdescription = drCadUtil["osdescription"].ToString();
                        util.osbits = drCadUtil["osbits"].ToString();
                        util.pontosombra = drCadUtil["pontosombra"].ToString();
                        util.nomecomputador = drCadUtil["nomecomputador"].ToString();
                        util.memoriainstalada = drCadUtil["memoriainstalada"].ToString();
                        util.memoriafree = drCadUtil["memoriafree"].ToString();
                        util.cpuname = drCadUtil["cpuname"].ToString();
                        util.cputype = drCadUtil["cputype"].ToString();
                        util.cpulogico = drCadUtil["cpulogico"].ToString();
                        util.cpucores = drCadUtil["cpucores"].ToString();
                        util.cpupercentage = drCadUtil["cpupercentage"].ToString();
                        util.ippublico = drCadUtil["ippublico"].ToString();
                        util.redegruporede = drCadUtil["redegrupo"].ToString();
                        util.redeiplocal = drCadUtil["redeiplocal"].ToString();
                        util.redemascara = drCadUtil["redemascara"].ToString();
                        util.redegateway = drCadUtil["redegateway"].ToString();
                        util.redeserverdns = drCadUtil["redeserverdns"].ToString();
                        util.redemacaddress = drCadUtil["redemacaddress"].ToString();
                        util.idcadcliente = Convert.ToInt32(drCadUtil["idcadcliente"]);
                        util.idcadusuario = Convert.ToInt32(drCadUtil["idcadusuario"]);
                        util.idcountuser = Convert.ToInt32(drCadUtil["idcountuser"]);
                        util.iddiscos = Convert.ToInt32(drCadUtil["iddiscos"]);
                        util.idrestoreshadow = Convert.ToInt32(drCadUtil["idrestoreshadow"]);
                        util.anotacao = drCadUtil["anotacao"].ToString();
                        util.version = drCadUtil["version"].ToString();
                        util.rdpPorta = drCadUtil["rdpporta"].ToString();
                        util.tipoDispositivo = drCadUtil["tipodispositivo"].ToString();
                        util.marcaDispositivo = drCadUtil["marcadispositivo"].ToString();
                        util.modeloDispositivo = drCadUtil["modelodispositivo"].ToString();
                    }
                }
                drCadUtil.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco GetCadInformacaoUtil Erro: " + e);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco GetCadInformacaoUtil Erro: " + e.StackTrace);
            }
            return util;
        }

        /// <summary>
        /// Lists all reminders of one device, enabled or not, mapping every column, including the
        /// diariamente, solicita_confirmacao and tipo_acao values that InsertUpdateCadLembrete does
        /// not return.
        /// </summary>
        public List<CadLembrete> GetListaCadLembrete(int idCadUsuario)
        {

            CadLembrete cadLembrete = null;
            List<CadLembrete> cadLembreteLista = new List<CadLembrete>();
            string sqlCadLembrete = null;
            try
            {
                // The device id is written as a bare number, so only the integer value reaches the
                // statement.
                sqlCadLembrete = "select * from cad_lembrete where id_cadusuario=" + idCadUsuario;
                Console.WriteLine("ConexaoBanco GetListaCadLembrete sqlCadLembrete: " + sqlCadLembrete);
                executaSQL(sqlCadLembrete);
                NpgsqlDataReader drCadLembrete = cmd.ExecuteReader();
                if (drCadLembrete.HasRows)
                {
                    while (drCadLembrete.Read())
                    {
                        cadLembrete = new CadLembrete();
                        cadLembrete.id = Convert.ToInt32(drCadLembrete["id"]);
                        cadLembrete.titulo = drCadLembrete["titulo"].ToString();
                        cadLembrete.data_execucao = drCadLembrete["data_execucao"].ToString();
                        cadLembrete.anotacao = drCadLembrete["anotacao"].ToString();
                        cadLembrete.tipo_acao = drCadLembrete["tipo_acao"].ToString();
                        cadLembrete.habilitado = (bool)drCadLembrete["habilitado"];
                        cadLembrete.diariamente = (bool)drCadLembrete["diariamente"];
                        cadLembrete.solicita_confirmacao = (bool)drCadLembrete["solicita_confirmacao"];
                        cadLembrete.id_cadusuario = Convert.ToInt32(drCadLembrete["id_cadusuario"]);
                        cadLembrete.id_usermanager_criacao = Convert.ToInt32(drCadLembrete["id_usermanager_criacao"]);
                        cadLembrete.usermanager_alteracao = drCadLembrete["usermanager_alteracao"].ToString();
                        cadLembrete.leitura_confirmada = (bool)drCadLembrete["leitura_confirmada"];
                        cadLembreteLista.Add(cadLembrete);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco GetListaCadLembrete Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco GetListaCadLembrete Erro: " + e.StackTrace + " sqlCadCliente: " + sqlCadLembrete);
            }
            return cadLembreteLista;
        }
        /// <summary>
        /// Lists all notes of one device regardless of habilitado, in the order the database
        /// returns them. Returns an empty list when there are no rows or the query fails.
        /// </summary>
        public List<CadNotas> GetListaCadNotas(int idCadUsuario)
        {

            CadNotas cadNotas = null;
            List<CadNotas> cadNotasLista = new List<CadNotas>();
            string sqlCadNotas = null;
            try
            {
                sqlCadNotas = "select * from cad_notas where id_cadusuario=" + idCadUsuario;
                Console.WriteLine("ConexaoBanco GetListaCadNotas sqlCadNotas: " + sqlCadNotas);
                executaSQL(sqlCadNotas);
                NpgsqlDataReader drCadNotas = cmd.ExecuteReader();
                if (drCadNotas.HasRows)
                {
                    while (drCadNotas.Read())
                    {
                        cadNotas = new CadNotas();
                        cadNotas.id = Convert.ToInt32(drCadNotas["id"]);
                        cadNotas.descricao = drCadNotas["descricao"].ToString();
                        cadNotas.data_criacao = drCadNotas["data_criacao"].ToString();
                        cadNotas.data_alteracao = drCadNotas["data_alteracao"].ToString();
                        cadNotas.habilitado = (bool)drCadNotas["habilitado"];
                        cadNotas.id_cadusuario = Convert.ToInt32(drCadNotas["id_cadusuario"]);
                        cadNotas.id_usermanager_criacao = Convert.ToInt32(drCadNotas["id_usermanager_criacao"]);
                        cadNotas.usermanager_alteracao = drCadNotas["usermanager_alteracao"].ToString();
                        cadNotasLista.Add(cadNotas);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ConexaoBanco GetListaCadNotas Erro: " + e.Message);
                ServiceGlobal.listaErrosConexaoBanco.Add("ConexaoBanco GetListaCadNotas Erro: " + e.StackTrace + " sqlCadCliente: " + sqlCadNotas);
            }
            return cadNotasLista;
        }
    }
}
