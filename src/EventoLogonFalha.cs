using System;

namespace PrisaZa
{
    /// <summary>
    /// A failed logon event; LogonType and Status are the raw integer codes as received.
    /// </summary>
    public class EventoLogonFalha
    {
        public string TargetUserName { get; set; }
        public string WorkstationName { get; set; }
        public string IpAddress { get; set; }
        public int LogonType { get; set; }
        public int Status { get; set; }
        public DateTime DataAcesso { get; set; }
    }
}
