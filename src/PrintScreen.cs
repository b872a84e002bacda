namespace PrisaZa
{
    /// <summary>
    /// Screen capture reference with a name, a string date and a local path.
    /// </summary>
    public class PrintScreen
    {
        public string name { get; set; }
        public string data { get; set; }
        public string pathlocal { get; set; }
    }
}
