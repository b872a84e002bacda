namespace PrisaZa
{
    public class Monitores
    {
        public Monitores() { }
    }
}
