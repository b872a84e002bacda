/*
 * Keeps a client's account details and two screen flags as string values in HKEY_LOCAL_MACHINE
 * under an Account key and a Configura key, and handles entries in the machine Run key. The
 * registry is the only shared state: one method seeds missing values, one blanks them, two read
 * them into a CadClienteOne, and several write all or part of them back. Every writer uses the
 * same steps: open the key writable, create it if the open returned null, reopen it, set values
 * and close. Most failures are caught and logged, so callers get no exception and must check
 * results or re-read. Writing under HKEY_LOCAL_MACHINE normally needs an elevated process, which
 * IsUserAdministrator lets a caller check first.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;
using System.Security.Principal;
using System.ServiceProcess;

namespace PrisaZa.Class
{
    /// <summary>
    /// Has no fields, only static methods, so every call works directly against the registry and
    /// sees what earlier calls wrote.
    /// </summary>
    public class RegistryMivitroCliente
    {

        #region[flag registro registry]
        /// <summary>
        /// Creates the keys and seeds only the values that are missing, so values already stored
        /// are kept. Running it a second time changes nothing.
        /// </summary>
        public static void RegistrarMiviTroClienteRegedit()
        {
            try
            {
                RegistryKey MyReg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro", true);
                // OpenSubKey returns null when the key is absent. CreateSubKey also builds any
                // missing parent levels, and its handle is closed at once so the key can be
                // reopened writable by the same path.
                if (MyReg == null)
                {
                    Registry.LocalMachine.CreateSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro")?.Close();
                    MyReg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro", true);
                }
                // The root key is opened only so that it exists. Its handle is not needed after
                // that.
                if (MyReg != null) MyReg.Close();

                RegistryKey MyReg1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account", true);
                if (MyReg1 == null)
                {
                    Registry.LocalMachine.CreateSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account")?.Close();
                    MyReg1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account", true);
                }

                if (MyReg1 != null)
                {
                    var valueId = MyReg1.GetValue("id");
                    // GetValue returns null only when the value is absent. An existing empty
                    // string is therefore kept and not reseeded.
                    if (valueId == null) MyReg1.SetValue("id", "", RegistryValueKind.String);

                    var valueAssinatura = MyReg1.GetValue("assinatura");
                    if (valueAssinatura == null) MyReg1.SetValue("assinatura", "", RegistryValueKind.String);

                    var valueDescricao = MyReg1.GetValue("descricao");
                    if (valueDescricao == null) MyReg1.SetValue("descricao", "", RegistryValueKind.String);

                    var valueNome = MyReg1.GetValue("nome");
                    if (valueNome == null) MyReg1.SetValue("nome", "", RegistryValueKind.String);

                    var valueSenha = MyReg1.GetValue("senha");
                    if (valueSenha == null) MyReg1.SetValue("senha", "", RegistryValueKind.String);

                    var valueGrupo = MyReg1.GetValue("grupo");
                    if (valueGrupo == null) MyReg1.SetValue("grupo", "", RegistryValueKind.String);

                    var valueEmailcliente = MyReg1.GetValue("emailcliente");
                    if (valueEmailcliente == null) MyReg1.SetValue("emailcliente", "", RegistryValueKind.String);

                    var valueIdcliente = MyReg1.GetValue("idcliente");
                    if (valueIdcliente == null) MyReg1.SetValue("idcliente", "", RegistryValueKind.String);

                    var valueDatainstalacao = MyReg1.GetValue("datainstalacao");
                    if (valueDatainstalacao == null) MyReg1.SetValue("datainstalacao", "", RegistryValueKind.String);

                    MyReg1.Close();
                }

                //destinado a configurações da tela remota ou qualquer outra inforamção relacionadas na aba configura
                RegistryKey MyReg2 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Configura", true);
                if (MyReg2 == null)
                {
                    Registry.LocalMachine.CreateSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Configura")?.Close();
                    MyReg2 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Configura", true);
                }

                if (MyReg2 != null)
                {
                    var valueViewtela = MyReg2.GetValue("viewtela");
                    // Both screen flags start as the text "true", which the readers parse to true.
                    if (valueViewtela == null) MyReg2.SetValue("viewtela", "true", RegistryValueKind.String);

                    var valueRemototela = MyReg2.GetValue("remototela");
                    if (valueRemototela == null) MyReg2.SetValue("remototela", "true", RegistryValueKind.String);

                    MyReg2.Close();
                }

            }
            catch (Exception ex)
            {
                // The error is written to the console with its stack and appended to
                // LogPrisaZaRegisterErro.log in the application base directory. The method then
                // returns normally. If writing the log file itself fails, that exception reaches
                // the caller.
                Console.WriteLine("MiviTroUpService RegistryMivitroCliente registrarManagerRegedit Erro - " + ex.StackTrace);
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogPrisaZaRegisterErro.log", "RegistryMivitroCliente RegistrarMiviTroClienteRegedit error: " + ex.Message + Environment.NewLine + " stack: " + ex.StackTrace + Environment.NewLine);
            }
        }

        /// <summary>
        /// Limpa os dados de inforamção do MiviTro
        /// </summary>
        public static void RegistrarMiviTroClienteClearDados()
        {
            try
            {
                // Uses the same open, create and reopen steps as the seeding method, so clearing
                // also works on a machine where the keys were never created.
                RegistryKey MyReg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro", true);
                if (MyReg == null)
                {
                    Registry.LocalMachine.CreateSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro")?.Close();
                    MyReg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro", true);
                }
                if (MyReg != null) MyReg.Close();

                RegistryKey MyReg1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account", true);
                if (MyReg1 == null)
                {
                    Registry.LocalMachine.CreateSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account")?.Close();
                    MyReg1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account", true);
                }

                if (MyReg1 != null)
                {
                    // Every Account value is unconditionally reset to an empty string, which
                    // GetDadosMiviTroRegister then treats as "not set".
                    MyReg1.SetValue("id", "", RegistryValueKind.String);
                    MyReg1.SetValue("assinatura", "", RegistryValueKind.String);
                    MyReg1.SetValue("descricao", "", RegistryValueKind.String);
                    MyReg1.SetValue("nome", "", RegistryValueKind.String);
                    MyReg1.SetValue("senha", "", RegistryValueKind.String);
                    MyReg1.SetValue("grupo", "", RegistryValueKind.String);
                    MyReg1.SetValue("emailcliente", "", RegistryValueKind.String);
                    MyReg1.SetValue("idcliente", "", RegistryValueKind.String);
                    MyReg1.SetValue("datainstalacao", "", RegistryValueKind.String);

                    MyReg1.Close();
                }

                RegistryKey MyReg2 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Configura", true);
                if (MyReg2 == null)
                {
                    Registry.LocalMachine.CreateSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Configura")?.Close();
                    MyReg2 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Configura", true);
                }

                if (MyReg2 != null)
                {
                    // Unlike the seeding method, this overwrites the flags whatever they held,
                    // setting both back to "true".
                    MyReg2.SetValue("viewtela", "true", RegistryValueKind.String);
                    MyReg2.SetValue("remototela", "true", RegistryValueKind.String);

                    MyReg2.Close();
                }

                // The MiviTroCenter startup entry is removed from the machine Run key as part of
                // the reset.
                RegistryKey MyReg3 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                if (MyReg3 != null)
                {
                    // Passing false to DeleteValue means no exception is raised when the startup
                    // value is already absent.
                    MyReg3.DeleteValue("MiviTroCenter", false);
                    MyReg3.Close();
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("MiviTroUpService RegistryMivitroCliente RegistrarMiviTroClienteClearDados Erro - " + ex.StackTrace);
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogPrisaZaRegisterErro.log", "RegistryMivitroCliente RegistrarMiviTroClienteClearDados error: " + ex.Message + Environment.NewLine + " stack: " + ex.StackTrace + Environment.NewLine);
            }
        }

        /// <summary>
        /// Busca os dados gravados no registro registry do windows
        /// </summary>
        /// <returns></returns>
        public static CadClienteOne GetDadosMiviTroRegister()
        {
            // The object is created before any registry access, so the caller always gets a
            // non-null result. Fields that could not be read keep their defaults.
            CadClienteOne cadClienteOne = new CadClienteOne();
            try
            {
                // Each key is read inside its own try with an empty catch, so a failure while
                // reading Account does not stop Configura from being read.
                try
                {
                    // The key is opened read-only. Reading therefore does not create the key and
                    // has no need of write access.
                    using (RegistryKey Reg1Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account", false))
                    {
                        if (Reg1Key != null)
                        {
                            var valueId = Reg1Key.GetValue("id");
                            if(valueId != null)
                            {
                                // Empty text is skipped, so a seeded or cleared value leaves id at
                                // 0. Text that is not a number, such as "abc", makes
                                // Convert.ToInt32 throw a FormatException. The empty catch below
                                // swallows it, and every Account field after id keeps its default.
                                if (!String.IsNullOrEmpty(valueId.ToString()))
                                {
                                    cadClienteOne.id = Convert.ToInt32(Reg1Key.GetValue("id"));
                                }
                            }
                            

                            var valueAssinatura = Reg1Key.GetValue("assinatura");
                            if (valueAssinatura != null) cadClienteOne.assinatura = valueAssinatura.ToString();

                            var valueDescricao = Reg1Key.GetValue("descricao");
                            if (valueDescricao != null) cadClienteOne.descricao = valueDescricao.ToString();

                            var valueNome = Reg1Key.GetValue("nome");
                            if (valueNome != null) cadClienteOne.nome = valueNome.ToString();

                            var valueSenha = Reg1Key.GetValue("senha");
                            if (valueSenha != null)
                            {
                                // The stored text is passed through UtilDiversos.DecryptOne. The
                                // writers store the senhaCrypt argument exactly as the caller
                                // supplies it, so what is read here depends on that caller. An
                                // empty stored value is also passed through.
                                cadClienteOne.senha = UtilDiversos.DecryptOne(valueSenha.ToString());
                            }

                            var valueGrupo = Reg1Key.GetValue("grupo");
                            if (valueGrupo != null) cadClienteOne.grupo = valueGrupo.ToString();

                            var valueEmailCliente = Reg1Key.GetValue("emailcliente");
                            if (valueEmailCliente != null) cadClienteOne.emailcliente = valueEmailCliente.ToString();

                            var valueIdcliente = Reg1Key.GetValue("idcliente");
                            if (valueIdcliente != null)
                            {
                                if (!String.IsNullOrEmpty(valueIdcliente.ToString()))
                                {
                                    // Like id, a non-numeric idcliente throws. Here only
                                    // datainstalacao, which comes after it, is left unread.
                                    cadClienteOne.idcliente = Convert.ToInt32(Reg1Key.GetValue("idcliente"));
                                }
                            }

                            var valueDatainstalacao = Reg1Key.GetValue("datainstalacao");
                            if (valueDatainstalacao != null) cadClienteOne.datainstalacao = valueDatainstalacao.ToString();

                            Reg1Key.Close();
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    using (RegistryKey Reg2Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Configura", false))
                    {
                        if (Reg2Key != null)
                        {
                            var valueViewtela = Reg2Key.GetValue("viewtela");
                            if (valueViewtela != null)
                            {
                                // An empty flag leaves the default on the object instead of being
                                // parsed to false.
                                if (!String.IsNullOrEmpty(valueViewtela.ToString()))
                                {
                                    bool viewtelaProp;
                                    // TryParse ignores case, so the "True"/"False" text written
                                    // from a bool by SetDadosMiviTroClienteRegister reads back
                                    // correctly. Unparsable text yields false.
                                    Boolean.TryParse(valueViewtela.ToString(), out viewtelaProp);
                                    cadClienteOne.viewtela = viewtelaProp;
                                }
                            }

                            var valueRemototela = Reg2Key.GetValue("remototela");
                            if (valueRemototela != null)
                            {
                                if (!String.IsNullOrEmpty(valueRemototela.ToString()))
                                {
                                    bool remototelaProp;
                                    Boolean.TryParse(valueRemototela.ToString(), out remototelaProp);
                                    cadClienteOne.remototela = remototelaProp;
                                }
                            }

                            Reg2Key.Close();
                        }
                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("PrisaZa RegistryMivitroCliente GetDadosMiviTroRegister Erro: " + ex.StackTrace);
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogPrisaZaRegisterErro.log", "RegistryMivitroCliente GetDadosMiviTroRegister error: " + ex.Message + Environment.NewLine + " stack: " + ex.StackTrace + Environment.NewLine);
            }
            // The object is returned even when the outer catch has run. The outer catch only sees
            // exceptions from outside the two inner try blocks.
            return cadClienteOne;
        }

        /// <summary>
        /// metodo utilzado para migrar os dados config da version 1.0.0.134
        /// </summary>
        /// <returns></returns>
        public static CadClienteOne GetDadosMiviTroRegisterAnterior()
        {
            // Reads the older layout under SOFTWARE\MiviTro, without the "MiviTro Tecnology"
            // level, so those settings can be carried over to the current path.
            CadClienteOne cadClienteOne = new CadClienteOne();
            try
            {
                // The path has no vendor level under SOFTWARE. The field handling is the same as
                // the main reader's.
                using (RegistryKey Reg1Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro\Account", true))
                {
                    if (Reg1Key != null)
                    {
                        var valueId = Reg1Key.GetValue("id");
                        if (valueId != null)
                        {
                            if (!String.IsNullOrEmpty(valueId.ToString()))
                            {
                                // Unlike the main reader, there is no inner try here. A
                                // non-numeric id goes straight to the outer catch, so every
                                // Account field after id and the whole Configura key are left
                                // unread.
                                cadClienteOne.id = Convert.ToInt32(Reg1Key.GetValue("id"));
                            }
                        }


                        var valueAssinatura = Reg1Key.GetValue("assinatura");
                        if (valueAssinatura != null) cadClienteOne.assinatura = valueAssinatura.ToString();

                        var valueDescricao = Reg1Key.GetValue("descricao");
                        if (valueDescricao != null) cadClienteOne.descricao = valueDescricao.ToString();

                        var valueNome = Reg1Key.GetValue("nome");
                        if (valueNome != null) cadClienteOne.nome = valueNome.ToString();

                        var valueSenha = Reg1Key.GetValue("senha");
                        if (valueSenha != null)
                        {
                            cadClienteOne.senha = UtilDiversos.DecryptOne(valueSenha.ToString());
                        }

                        var valueGrupo = Reg1Key.GetValue("grupo");
                        if (valueGrupo != null) cadClienteOne.grupo = valueGrupo.ToString();

                        var valueEmailCliente = Reg1Key.GetValue("emailcliente");
                        if (valueEmailCliente != null) cadClienteOne.emailcliente = valueEmailCliente.ToString();

                        var valueIdcliente = Reg1Key.GetValue("idcliente");
                        if (valueIdcliente != null)
                        {
                            if (!String.IsNullOrEmpty(valueIdcliente.ToString()))
                            {
                                cadClienteOne.idcliente = Convert.ToInt32(Reg1Key.GetValue("idcliente"));
                            }
                        }

                        var valueDatainstalacao = Reg1Key.GetValue("datainstalacao");
                        if (valueDatainstalacao != null) cadClienteOne.datainstalacao = valueDatainstalacao.ToString();

                        Reg1Key.Close();
                    }
                }

                // This is reached only if the Account block finished without an exception. A null
                // key for either path just leaves that group at its defaults.
                using (RegistryKey Reg2Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro\Configura", false))
                {
                    if (Reg2Key != null)
                    {
                        var valueViewtela = Reg2Key.GetValue("viewtela");
                        if (valueViewtela != null)
                        {
                            if (!String.IsNullOrEmpty(valueViewtela.ToString()))
                            {
                                bool viewtelaProp;
                                Boolean.TryParse(valueViewtela.ToString(), out viewtelaProp);
                                cadClienteOne.viewtela = viewtelaProp;
                            }
                        }

                        var valueRemototela = Reg2Key.GetValue("remototela");
                        if (valueRemototela != null)
                        {
                            if (!String.IsNullOrEmpty(valueRemototela.ToString()))
                            {
                                bool remototelaProp;
                                Boolean.TryParse(valueRemototela.ToString(), out remototelaProp);
                                cadClienteOne.remototela = remototelaProp;
                            }
                        }

                        Reg2Key.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // The log text names GetDadosMiviTroRegister even though the failure happened in
                // this method.
                Console.WriteLine("PrisaZa RegistryMivitroCliente GetDadosMiviTroRegister Erro: " + ex.StackTrace);
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogPrisaZaRegisterErro.log", "RegistryMivitroCliente GetDadosMiviTroRegister error: " + ex.Message + Environment.NewLine + " stack: " + ex.StackTrace + Environment.NewLine);
            }
            return cadClienteOne;
        }

        /// <summary>
        /// Grava dados na aba  configura do MiviTro Dashboard
        /// </summary>
        /// <param name="cadClienteOne"></param>
        /// <param name="senhaCrypt"></param>
        public static void SetDadosMiviTroClienteRegister(CadClienteOne cadClienteOne, string senhaCrypt)
        {
            try
            {
                // A null argument writes nothing and logs nothing.
                if (cadClienteOne != null)
                {
                    RegistryKey MyReg1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account", true);
                    if (MyReg1 == null)
                    {
                        Registry.LocalMachine.CreateSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account")?.Close();
                        MyReg1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account", true);
                    }

                    if (MyReg1 != null)
                    {
                        // Only positive ids and non-empty strings are written, so default fields
                        // never erase stored values. For example, id 0 leaves the stored id
                        // untouched. Blanking values is left to the clear method.
                        if (cadClienteOne.id > 0) MyReg1.SetValue("id", cadClienteOne.id.ToString(), RegistryValueKind.String);
                        if (!String.IsNullOrEmpty(cadClienteOne.assinatura)) MyReg1.SetValue("assinatura", cadClienteOne.assinatura, RegistryValueKind.String);
                        if (!String.IsNullOrEmpty(cadClienteOne.descricao)) MyReg1.SetValue("descricao", cadClienteOne.descricao, RegistryValueKind.String);
                        if (!String.IsNullOrEmpty(cadClienteOne.nome)) MyReg1.SetValue("nome", cadClienteOne.nome, RegistryValueKind.String);
                        // The value stored is senhaCrypt, not cadClienteOne.senha. The object's
                        // senha only has to be non-empty for the write to happen.
                        if (!String.IsNullOrEmpty(cadClienteOne.senha) && !String.IsNullOrEmpty(senhaCrypt)) MyReg1.SetValue("senha", senhaCrypt, RegistryValueKind.String);
                        if (!String.IsNullOrEmpty(cadClienteOne.grupo)) MyReg1.SetValue("grupo", cadClienteOne.grupo, RegistryValueKind.String);
                        if (!String.IsNullOrEmpty(cadClienteOne.emailcliente)) MyReg1.SetValue("emailcliente", cadClienteOne.emailcliente, RegistryValueKind.String);
                        if (cadClienteOne.idcliente > 0) MyReg1.SetValue("idcliente", cadClienteOne.idcliente.ToString(), RegistryValueKind.String);
                        if (!String.IsNullOrEmpty(cadClienteOne.datainstalacao)) MyReg1.SetValue("datainstalacao", cadClienteOne.datainstalacao, RegistryValueKind.String);
                        MyReg1.Close();
                    }


                    //destinado a configurações da tela remota ou qualquer outra inforamção relacionadas na aba configura
                    RegistryKey MyReg2 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Configura", true);
                    if (MyReg2 == null)
                    {
                        Registry.LocalMachine.CreateSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Configura")?.Close();
                        MyReg2 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Configura", true);
                    }

                    if (MyReg2 != null)
                    {
                        // Unlike the Account values, both flags are always written from the
                        // object. A default object therefore sets both flags to "False".
                        MyReg2.SetValue("viewtela", cadClienteOne.viewtela.ToString(), RegistryValueKind.String);
                        MyReg2.SetValue("remototela", cadClienteOne.remototela.ToString(), RegistryValueKind.String);
                        MyReg2.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("PrisaZa RegistryMivitroCliente SetDadosMiviTroClienteRegister Erro - " + ex.StackTrace);
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogPrisaZaRegisterErro.log", "RegistryMivitroCliente SetDadosMiviTroClienteRegister error: " + ex.Message + Environment.NewLine + " stack: " + ex.StackTrace + Environment.NewLine);

            }
        }

        /// <summary>
        /// Altera os dados de allow remote e view
        /// </summary>
        /// <param name="viewtela"></param>
        /// <param name="remototela"></param>
        /// <returns></returns>
        public static bool SetDadosMiviTroClienteConfigura(string viewtela, string remototela)
        {
            remototela = "true";
            // Stays false if the key could not be opened or created, or if any step threw.
            bool isSet = false;
            try
            {
                RegistryKey MyReg2 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Configura", true);
                if (MyReg2 == null)
                {
                    Registry.LocalMachine.CreateSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Configura")?.Close();
                    MyReg2 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Configura", true);
                }

                if (MyReg2 != null)
                {
                    // A null or empty viewtela leaves the stored flag as it is. isSet still
                    // becomes true once the key is open, even if nothing was written.
                    if(!String.IsNullOrEmpty(viewtela)) MyReg2.SetValue("viewtela", viewtela, RegistryValueKind.String);
                    if (!String.IsNullOrEmpty(remototela)) MyReg2.SetValue("remototela", remototela, RegistryValueKind.String);
                    MyReg2.Close();
                    isSet = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("PrisaZa RegistryMivitroCliente SetDadosMiviTroClienteRegister Erro - " + ex.StackTrace);
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\LogPrisaZaRegisterErro.log", "RegistryMivitroCliente SetDadosMiviTroClienteConfigura error: " + ex.Message + Environment.NewLine + " stack: " + ex.StackTrace + Environment.NewLine);

            }
            return isSet;
        }

        /// <summary>
        /// Altera a descrição do dispositivo
        /// </summary>
        /// <param name="novaDescricao"></param>
        public static void SetRenameDispositivo(string novaDescricao)
        {
            try
            {
                // Null skips the registry entirely. An empty string still opens, or creates, the
                // Account key and closes it without writing.
                if(novaDescricao != null)
                {
                    RegistryKey MyReg1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account", true);
                    if (MyReg1 == null)
                    {
                        Registry.LocalMachine.CreateSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account")?.Close();
                        MyReg1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account", true);
                    }

                    if (MyReg1 != null)
                    {
                        if (!String.IsNullOrEmpty(novaDescricao)) MyReg1.SetValue("descricao", novaDescricao, RegistryValueKind.String);
                        MyReg1.Close();
                    }
                }
               
            }
            catch (Exception ex)
            {
                // Failures are written only to the console, not to the log file the other methods
                // use.
                Console.WriteLine("PrisaZa RegistryMivitroCliente SetRenameDispositivo Erro - " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Altera a senha do dispositivo
        /// </summary>
        /// <param name="novaSenhaCrypt"></param>
        public static void SetNovaSenhaDispositivo(string novaSenhaCrypt)
        {
            try
            {
                // Same rule as the rename method: null skips everything, and an empty string opens
                // the key but writes nothing.
                if (novaSenhaCrypt != null)
                {
                    RegistryKey MyReg1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account", true);
                    if (MyReg1 == null)
                    {
                        Registry.LocalMachine.CreateSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account")?.Close();
                        MyReg1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MiviTro Tecnology\MiviTro\Account", true);
                    }

                    if (MyReg1 != null)
                    {
                        // The text is stored as given, with no transformation. The readers later
                        // pass it through DecryptOne.
                        if (!String.IsNullOrEmpty(novaSenhaCrypt)) MyReg1.SetValue("senha", novaSenhaCrypt, RegistryValueKind.String);                      
                        MyReg1.Close();
                    }
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("PrisaZa RegistryMivitroCliente SetNovaSenhaDispositivo Erro - " + ex.StackTrace);
            }
        }
        #endregion


        #region[Run Key registry]
        /// <summary>
        /// Registra o programa do MiviTro Center na key Run do registry
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        public static void RegistrarMivitroRunRegedit(string name, string path)
        {
            // There is no try here, so a failure to open the Run key writable, or to write to it,
            // reaches the caller. SetValue replaces any existing entry with the same name.
            RegistryKey MyReg3 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
            if (MyReg3 != null)
            {
                MyReg3.SetValue(name, path, RegistryValueKind.String);
                MyReg3.Close();
            }
        }

        /// <summary>
        /// remove o programa do MiviTro Center na key Run do registry
        /// </summary>
        /// <param name="name"></param>
        public static void LimpaMivitroCenterRunRegedit(string name)
        {
            try
            {
                using (RegistryKey MyReg3 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
                {
                    if (MyReg3 != null)
                    {
                        // The existence check is needed because DeleteValue with one argument
                        // throws when the value is missing. Other failures are only written to the
                        // console.
                        if (MyReg3.GetValue(name) != null)
                        {
                            MyReg3.DeleteValue(name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("PrisaZa RegistryMivitroCliente LimpaMivitroCenterRunRegedit Erro - " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Verifica se o usuario é administador da maquina
        /// </summary>
        /// <returns></returns>
        public static bool IsUserAdministrator()
        {
            bool isAdmin;
            try
            {
                WindowsIdentity user = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(user);
                // Checks the role of the current process token. Under User Account Control, an
                // administrator's process that is not elevated gets false here.
                isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (System.UnauthorizedAccessException)
            {
                isAdmin = false;
            }
            catch (Exception)
            {
                // Any failure, whether an access error or something else, is reported as false and
                // not thrown.
                isAdmin = false;
            }
            return isAdmin;
        }





        #endregion

     

        #region Nao utilizado
        /// <summary>
        /// Writes the FailureActions binary value only when the service key has none, so any
        /// setting already present is kept. A service name with no key under Services leaves
        /// nothing changed.
        /// </summary>
        public static void SetServiceFailureActions(string serviceName)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + serviceName, true))
                {
                    if (key != null)
                    {
                        // Se as configurações de falha ainda não existirem, criá-las
                        var existingFailureActions = key.GetValue("FailureActions");
                        if (existingFailureActions == null)
                        {
                            // The delay is 2 × 60 × 1000 = 120000.
                            int restartDelay = 2 * 60 * 1000; // 2 minutos
                            List<byte> failureActions = new List<byte>();
                            // The buffer is 12 zero bytes, then the Int32 values 3 and 20, then
                            // three pairs of 1 and 120000. That is 12 + 4 + 4 + 3 × 8 = 44 bytes.
                            // BitConverter lays each Int32 out in the machine's byte order.
                            failureActions.AddRange(new byte[12]);
                            failureActions.AddRange(BitConverter.GetBytes(3)); // Número de ações
                            failureActions.AddRange(BitConverter.GetBytes(20));

                            for (int i = 0; i < 3; i++) // Três ações de recuperação
                            {
                                failureActions.AddRange(BitConverter.GetBytes(1)); // SC_ACTION_RESTART
                                failureActions.AddRange(BitConverter.GetBytes(restartDelay)); // Atraso entre reinícios
                            }

                            // Escreve as ações de falha
                            key.SetValue("FailureActions", failureActions.ToArray(), RegistryValueKind.Binary);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the console receives the error. A caller cannot tell whether the value was
                // written.
                Console.WriteLine("RegistryMivitroCliente SetServiceRecoveryOptions Erro - " + ex.StackTrace);
            }
        }

        #endregion

    }
}
