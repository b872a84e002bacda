namespace PrisaZa
{
    public class CadFalhaEventoLogon
    {
        public CadFalhaEventoLogon() { }
    }
}
