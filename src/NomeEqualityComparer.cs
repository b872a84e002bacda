using System.Collections.Generic;

namespace PrisaZa
{
    /// <summary>
    /// Compares users by nome alone, so users sharing a name count as duplicates.
    /// </summary>
    public class NomeEqualityComparer : IEqualityComparer<CadUsuarioLista>
    {
        public bool Equals(CadUsuarioLista usuario1, CadUsuarioLista usuario2)
        {
            // A null argument here throws.
            return usuario1.nome == usuario2.nome;
        }

        public int GetHashCode(CadUsuarioLista usuario)
        {
            // Throws if nome is null; the hash must stay consistent with Equals on nome.
            return usuario.nome.GetHashCode();
        }
    }
}
