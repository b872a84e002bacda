using System.ServiceModel;

namespace PrisaZa
{
    /// <summary>
    /// Has no properties, so instances carry no information.
    /// </summary>
    public class DiscosParticao
    {
        public DiscosParticao() { }
    }
}
