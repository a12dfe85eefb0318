/*
 * Identity that adds a company Guid to the user name. The Guid is fixed at construction and read
 * through PrincipalEmpresaId.
 */
using System;
using System.Security.Principal;

namespace SIVPP.Library.Security
{
    [Serializable()]
    public class SivppIdentity : GenericIdentity
    {
        private Guid _principalEmpresaId;

        public SivppIdentity(string name, Guid principalEmpresaId)
            : base(name)
        {
            _principalEmpresaId = principalEmpresaId;
        }

        public Guid PrincipalEmpresaId
        {
            get { return _principalEmpresaId; }
        }
    }
}
