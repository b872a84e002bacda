namespace PrisaZa
{
    public class ClassResolucao
    {
        public ClassResolucao() { }
    }
}
