// Stand-in for CSLA .NET, written from how src/ calls it.
using System;

namespace Csla
{
    /// <summary>
    /// A command object run through <see cref="DataPortal.Execute{T}"/>.
    /// </summary>
    [Serializable()]
    public abstract class CommandBase
    {
        protected abstract void DataPortal_Execute();

        internal void Execute()
        {
            DataPortal_Execute();
        }
    }

    /// <summary>
    /// Marks a data portal method that runs on the client.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RunLocalAttribute : Attribute
    {
    }

    /// <summary>
    /// The context of the running application.
    /// </summary>
    public static class ApplicationContext
    {
        public static System.Security.Principal.IPrincipal User
        {
            get
            {
                System.Security.Principal.IPrincipal user = System.Threading.Thread.CurrentPrincipal;
                if (user == null)
                    user = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(string.Empty), new string[0]);
                return user;
            }
            set { System.Threading.Thread.CurrentPrincipal = value; }
        }
    }
}
