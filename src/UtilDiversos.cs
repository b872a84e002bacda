using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PrisaZa
{
    public class UtilDiversos
    {
        /// <summary>
        /// Le o arquivo inteiro em bytes
        /// </summary>
        public static byte[] ConvertFileToByte(string name, string fullName)
        {
            return File.ReadAllBytes(fullName);
        }

        /// <summary>
        /// Devolve em texto a senha gravada cifrada (base64 de ProtectedData, escopo da maquina);
        /// vazio continua vazio
        /// </summary>
        public static string DecryptOne(string textoCrypt)
        {
            if (String.IsNullOrEmpty(textoCrypt)) return textoCrypt;
            byte[] plain = ProtectedData.Unprotect(Convert.FromBase64String(textoCrypt), null, DataProtectionScope.LocalMachine);
            return Encoding.UTF8.GetString(plain);
        }
    }
}
