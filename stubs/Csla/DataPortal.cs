// Stand-in for CSLA .NET, written from how src/ calls it.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Csla
{
    /// <summary>
    /// Creates business objects through their non-public constructor and runs their DataPortal_* methods.
    /// </summary>
    public static class DataPortal
    {
        public static T Fetch<T>(object criteria)
        {
            T obj = CreateInstance<T>();
            Invoke(obj, "DataPortal_Fetch", criteria);
            Core.BusinessBase business = obj as Core.BusinessBase;
            if (business != null)
                business.SetState(false, false, false);
            return obj;
        }

        public static T Fetch<T>()
        {
            return Fetch<T>(null);
        }

        public static T Create<T>(object criteria)
        {
            T obj = CreateInstance<T>();
            Invoke(obj, "DataPortal_Create", criteria);
            Core.BusinessBase business = obj as Core.BusinessBase;
            if (business != null)
                business.SetState(true, true, false);
            return obj;
        }

        public static T Create<T>()
        {
            return Create<T>(null);
        }

        /// <summary>
        /// Deletes the object whose criteria class is given; the criteria class is nested in the object's class.
        /// </summary>
        public static void Delete(object criteria)
        {
            Type type = criteria.GetType().DeclaringType;
            if (type == null)
                throw new ArgumentException("O critério deve ser uma classe aninhada no objeto de negócio.", "criteria");
            object obj = Activator.CreateInstance(type, true);
            Invoke(obj, "DataPortal_Delete", criteria);
        }

        /// <summary>
        /// The command's Execute method is called directly, in this process. CSLA's
        /// DataPortal.Execute instead runs the command's DataPortal_Execute through the data
        /// portal.
        /// </summary>
        public static T Execute<T>(T command) where T : CommandBase
        {
            command.Execute();
            return command;
        }

        /// <summary>
        /// Inserts, updates or deletes an editable object as its state asks, and marks it saved.
        /// </summary>
        internal static T Update<T>(T obj)
        {
            // The cast throws InvalidCastException for anything that is not a BusinessBase. CSLA's
            // DataPortal.Update also takes other objects, such as editable collections, and calls
            // their DataPortal_Update.
            Core.BusinessBase business = (Core.BusinessBase)(object)obj;
            if (business.IsDeleted)
            {
                if (!business.IsNew)
                    business.DeleteSelf();
                business.SetState(true, true, false);
            }
            else
            {
                if (business.IsNew)
                    business.Insert();
                else
                    business.Update();
                business.SetState(false, false, false);
            }
            return obj;
        }

        private static T CreateInstance<T>()
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }

        private static void Invoke(object obj, string methodName, object criteria)
        {
            MethodInfo method = FindMethod(obj.GetType(), methodName, criteria);
            if (method == null)
                throw new MissingMethodException(obj.GetType().FullName, methodName);
            object[] args = method.GetParameters().Length == 0 ? new object[0] : new object[] { criteria };
            try
            {
                method.Invoke(obj, args);
            }
            catch (TargetInvocationException ex)
            {
                // The exception from the DataPortal_* method surfaces unwrapped, with its stack
                // trace kept. CSLA wraps it in a DataPortalException.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        private static MethodInfo FindMethod(Type type, string methodName, object criteria)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MethodInfo withoutParameters = null;
            for (Type current = type; current != null; current = current.BaseType)
            {
                foreach (MethodInfo method in current.GetMethods(flags))
                {
                    if (method.Name != methodName)
                        continue;
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 1 && criteria != null && parameters[0].ParameterType.IsInstanceOfType(criteria))
                        return method;
                    if (parameters.Length == 0 && withoutParameters == null)
                        withoutParameters = method;
                }
            }
            return withoutParameters;
        }
    }
}
