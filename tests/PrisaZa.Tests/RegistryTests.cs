using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using PrisaZa.Class;
using Xunit;

namespace PrisaZa.Tests
{
    /// <summary>
    /// Keeps a registry key of LocalMachine, from its highest missing parent down, and puts it back
    /// as it was on Dispose.
    /// </summary>
    public class RegistroGuardado : IDisposable
    {
        private readonly string caminho;
        private readonly List<string> chaves = new List<string>();
        private readonly List<Tuple<string, string, object, RegistryValueKind>> valores = new List<Tuple<string, string, object, RegistryValueKind>>();

        public RegistroGuardado(string caminho)
        {
            while (caminho.Contains("\\") && Registry.LocalMachine.OpenSubKey(caminho.Substring(0, caminho.LastIndexOf('\\'))) == null)
                caminho = caminho.Substring(0, caminho.LastIndexOf('\\'));
            this.caminho = caminho;
            Guarda(caminho);
        }

        private void Guarda(string nome)
        {
            using (RegistryKey chave = Registry.LocalMachine.OpenSubKey(nome))
            {
                if (chave == null) return;
                chaves.Add(nome);
                foreach (string valor in chave.GetValueNames())
                    valores.Add(Tuple.Create(nome, valor, chave.GetValue(valor), chave.GetValueKind(valor)));
                foreach (string filho in chave.GetSubKeyNames()) Guarda(nome + "\\" + filho);
            }
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(caminho, false);
            foreach (string nome in chaves) Registry.LocalMachine.CreateSubKey(nome).Close();
            foreach (var valor in valores)
                using (RegistryKey chave = Registry.LocalMachine.OpenSubKey(valor.Item1, true))
                    chave.SetValue(valor.Item2, valor.Item3, valor.Item4);
        }
    }

    public class RegistryTests : IDisposable
    {
        private const string Base = @"SOFTWARE\MiviTro Tecnology\MiviTro";
        private const string Run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        private readonly RegistroGuardado[] guardados =
        {
            new RegistroGuardado(Base), new RegistroGuardado(@"SOFTWARE\MiviTro"), new RegistroGuardado(Run),
            new RegistroGuardado(@"SYSTEM\CurrentControlSet\Services\PrisaZaTeste")
        };

        public void Dispose()
        {
            foreach (RegistroGuardado guardado in guardados) guardado.Dispose();
        }

        private static object Le(string chave, string nome)
        {
            using (RegistryKey reg = Registry.LocalMachine.OpenSubKey(chave)) return reg == null ? null : reg.GetValue(nome);
        }

        private static void Grava(string chave, string nome, object valor)
        {
            using (RegistryKey reg = Registry.LocalMachine.CreateSubKey(chave)) reg.SetValue(nome, valor);
        }

        private static string Cifra(string texto)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(texto), null, DataProtectionScope.LocalMachine));
        }

        [Fact]
        public void SemearMantemValoresELimparReinicia()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Base, false);
            Grava(Base + @"\Account", "nome", "existente");
            Grava(Base + @"\Configura", "viewtela", "false");

            RegistryMivitroCliente.RegistrarMiviTroClienteRegedit();
            Assert.Equal("existente", Le(Base + @"\Account", "nome"));
            Assert.Equal("", Le(Base + @"\Account", "senha"));
            Assert.Equal("false", Le(Base + @"\Configura", "viewtela"));
            Assert.Equal("true", Le(Base + @"\Configura", "remototela"));

            Registry.LocalMachine.CreateSubKey(Run).Close();
            RegistryMivitroCliente.RegistrarMivitroRunRegedit("MiviTroCenter", "/opt/center.exe");
            RegistryMivitroCliente.RegistrarMiviTroClienteClearDados();
            Assert.Equal("", Le(Base + @"\Account", "nome"));
            Assert.Equal("true", Le(Base + @"\Configura", "viewtela"));
            Assert.Null(Le(Run, "MiviTroCenter"));
        }

        [Fact]
        public void GravarELerDevolveORegistroComSenhaDecifrada()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Base, false);
            CadClienteOne gravado = new CadClienteOne { id = 15, assinatura = "ass", descricao = "PC", nome = "pc1", senha = "segredo", grupo = "g",
                emailcliente = "um@cliente", idcliente = 3, datainstalacao = "2026-01-01", viewtela = false, remototela = true };

            RegistryMivitroCliente.SetDadosMiviTroClienteRegister(gravado, Cifra("segredo"));
            RegistryMivitroCliente.SetDadosMiviTroClienteRegister(new CadClienteOne { descricao = "PC novo" }, null);
            CadClienteOne lido = RegistryMivitroCliente.GetDadosMiviTroRegister();

            Assert.Equal("False", Le(Base + @"\Configura", "viewtela"));
            Assert.Equal(15, lido.id);
            Assert.Equal(3, lido.idcliente);
            Assert.Equal("segredo", lido.senha);
            Assert.Equal("PC novo", lido.descricao);
            Assert.Equal("2026-01-01", lido.datainstalacao);
            Assert.False(lido.viewtela);
            Assert.False(lido.remototela);
        }

        [Fact]
        public void LeOLayoutAntigo()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\MiviTro", false);
            Grava(@"SOFTWARE\MiviTro\Account", "id", "7");
            Grava(@"SOFTWARE\MiviTro\Account", "senha", Cifra("antiga"));
            Grava(@"SOFTWARE\MiviTro\Account", "idcliente", "");
            Grava(@"SOFTWARE\MiviTro\Account", "datainstalacao", "2020-05-05");
            Grava(@"SOFTWARE\MiviTro\Configura", "viewtela", "True");

            CadClienteOne lido = RegistryMivitroCliente.GetDadosMiviTroRegisterAnterior();

            Assert.Equal(7, lido.id);
            Assert.Equal("antiga", lido.senha);
            Assert.Equal(0, lido.idcliente);
            Assert.Equal("2020-05-05", lido.datainstalacao);
            Assert.True(lido.viewtela);
        }

        [Fact]
        public void ConfiguraRenomeiaETrocaSenhaSemApagarComVazio()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Base, false);

            Assert.True(RegistryMivitroCliente.SetDadosMiviTroClienteConfigura("false", "false"));
            Assert.Equal("false", Le(Base + @"\Configura", "viewtela"));
            Assert.Equal("true", Le(Base + @"\Configura", "remototela"));

            RegistryMivitroCliente.SetRenameDispositivo("PC-Sala");
            RegistryMivitroCliente.SetRenameDispositivo("");
            RegistryMivitroCliente.SetNovaSenhaDispositivo("c2VuaGE=");
            RegistryMivitroCliente.SetNovaSenhaDispositivo("");
            Assert.Equal("PC-Sala", Le(Base + @"\Account", "descricao"));
            Assert.Equal("c2VuaGE=", Le(Base + @"\Account", "senha"));
        }

        [Fact]
        public void RunKeyAdicionaERemove()
        {
            Registry.LocalMachine.CreateSubKey(Run).Close();

            RegistryMivitroCliente.RegistrarMivitroRunRegedit("PrisaZaTeste", "/opt/a.exe");
            RegistryMivitroCliente.RegistrarMivitroRunRegedit("PrisaZaTeste", "/opt/b.exe");
            Assert.Equal("/opt/b.exe", Le(Run, "PrisaZaTeste"));

            RegistryMivitroCliente.LimpaMivitroCenterRunRegedit("PrisaZaTeste");
            RegistryMivitroCliente.LimpaMivitroCenterRunRegedit("PrisaZaTeste");
            Assert.Null(Le(Run, "PrisaZaTeste"));
        }

        [Fact]
        public void AdministradorEAcoesDeFalhaDoServico()
        {
            Assert.Equal(Environment.UserName == "root", RegistryMivitroCliente.IsUserAdministrator());

            string servico = @"SYSTEM\CurrentControlSet\Services\PrisaZaTeste";
            Registry.LocalMachine.CreateSubKey(servico).Close();
            RegistryMivitroCliente.SetServiceFailureActions("PrisaZaTeste");
            byte[] acoes = (byte[])Le(servico, "FailureActions");

            Assert.Equal(44, acoes.Length);
            Assert.Equal(3, BitConverter.ToInt32(acoes, 12));
            Assert.Equal(1, BitConverter.ToInt32(acoes, 36));
            Assert.Equal(120000, BitConverter.ToInt32(acoes, 40));
        }
    }
}
