using System.Collections.Generic;

namespace PrisaZa
{
    /// <summary>
    /// Compares users by nome alone, so users sharing a name count as duplicates.
    /// </summary>
    public class FooEqualityComparer : IEqualityComparer<CadUsuarioLista>
    {
        public bool Equals(CadUsuarioLista foo1, CadUsuarioLista foo2)
        {
            // A null argument here throws.
            return foo1.nome == foo2.nome;
        }

        public int GetHashCode(CadUsuarioLista foo)
        {
            // Throws if nome is null; the hash must stay consistent with Equals on nome.
            return foo.nome.GetHashCode();
        }
    }
}
