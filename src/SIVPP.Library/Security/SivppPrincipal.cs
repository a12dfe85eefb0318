using System;
using System.Security.Principal;

namespace SIVPP.Library.Security
{
    /// <summary>
    /// Usuário autenticado no SIVPP, com a empresa em que trabalha.
    /// </summary>
    [Serializable()]
    public class SivppPrincipal : GenericPrincipal
    {
        public SivppPrincipal(SivppIdentity identity, string[] roles)
            : base(identity, roles)
        {
        }

        /// <summary>
        /// A identidade do usuário atual; sem usuário do SIVPP, uma identidade anônima sem empresa.
        /// </summary>
        public static SivppIdentity UserIdentity
        {
            get
            {
                SivppIdentity identity = Csla.ApplicationContext.User.Identity as SivppIdentity;
                return identity ?? new SivppIdentity(string.Empty, Guid.Empty);
            }
        }
    }
}
