// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): stands in for the COM objects
// Visual Studio hands to a package. A class derived from ComObject holds only the members the
// package calls; Com is a proxy for the real interfaces (EnvDTE, VCProjectEngine, Shell.Interop)
// that forwards each call to the member of the same name, so the large interfaces need no full
// implementation.
namespace VisualStudioStandIn.Model
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Messaging;
    using System.Runtime.Remoting.Proxies;

    /// <summary>
    /// Base of every backing class. The proxy is made once, so the package always sees the same
    /// object for the same backing object (reference equality, Equals and GetHashCode agree).
    /// </summary>
    public abstract class ComObject
    {
        private static readonly object ProxyLock = new object();
        private readonly Type[] interfaces;
        private readonly string vcInterface;
        private object com;

        protected ComObject(params Type[] interfaces)
        {
            this.interfaces = interfaces;
        }

        /// <summary>
        /// For a VC project engine interface, named (see VcTypes); it is looked up when the
        /// proxy is first made, so the model works without the package until then.
        /// </summary>
        protected ComObject(string vcInterface)
        {
            this.vcInterface = vcInterface;
        }

        /// <summary>
        /// The object the package gets: castable to every interface given to the constructor and
        /// to the interfaces those derive from.
        /// </summary>
        public object Com
        {
            get
            {
                lock (ProxyLock)
                {
                    if (com == null)
                    {
                        Type[] types = interfaces ?? new[] { VcTypes.Get(vcInterface) };
                        com = new MemberDispatchProxy(this, types).GetTransparentProxy();
                    }

                    return com;
                }
            }
        }

        /// <summary>
        /// The backing object behind a proxy made here, or the object itself if it is not one.
        /// </summary>
        public static object BackingOf(object o)
        {
            if (o != null && RemotingServices.IsTransparentProxy(o))
            {
                MemberDispatchProxy proxy = RemotingServices.GetRealProxy(o) as MemberDispatchProxy;

                if (proxy != null)
                {
                    return proxy.Backing;
                }
            }

            return o;
        }

        /// <summary>
        /// The backing object of type T behind a proxy, or null.
        /// </summary>
        public static T BackingOf<T>(object o) where T : class
        {
            return BackingOf(o) as T;
        }

        /// <summary>
        /// Turns backing objects into their proxies, also inside arrays, so a backing member may
        /// return a ComObject where the interface returns the interface type.
        /// </summary>
        internal static object ToCom(object value, Type target)
        {
            if (value == null)
            {
                return null;
            }

            ComObject backing = value as ComObject;

            if (backing != null)
            {
                return backing.Com;
            }

            if (target != null && target.IsByRef)
            {
                target = target.GetElementType();
            }

            if (target != null && target.IsEnum && !(value is Enum && value.GetType() == target))
            {
                return Enum.ToObject(target, Convert.ToInt64(value));
            }

            object[] array = value as object[];

            if (array != null)
            {
                object[] result = (object[])Array.CreateInstance(array.GetType().GetElementType(), array.Length);

                for (int i = 0; i < array.Length; i++)
                {
                    result[i] = ToCom(array[i], null);
                }

                return result;
            }

            return value;
        }
    }

    /// <summary>
    /// A read-only collection of backing objects as the package sees the DTE and VC collections:
    /// Count, Item (1-based number or name) and foreach. Item(0) gives the first element too,
    /// because the package reads a one-element IVCCollection with Item(0).
    /// </summary>
    public class ComCollection<T> : ComObject, IEnumerable where T : class
    {
        private readonly Func<IList<T>> items;
        private readonly Func<T, string, bool> matchesName;

        public ComCollection(Func<IList<T>> items, Func<T, string, bool> matchesName, params Type[] interfaces)
            : base(interfaces)
        {
            this.items = items;
            this.matchesName = matchesName;
        }

        /// <summary>
        /// An IVCCollection.
        /// </summary>
        public ComCollection(Func<IList<T>> items, Func<T, string, bool> matchesName)
            : base("IVCCollection")
        {
            this.items = items;
            this.matchesName = matchesName;
        }

        public IList<T> List
        {
            get { return items(); }
        }

        public int Count
        {
            get { return items().Count; }
        }

        public object Item(object index)
        {
            IList<T> list = items();

            if (index is string)
            {
                foreach (T item in list)
                {
                    if (matchesName != null && matchesName(item, (string)index))
                    {
                        return ToCom(item, null);
                    }
                }

                throw new ArgumentException("No item named '" + index + "'.");
            }

            int i = Convert.ToInt32(index);

            if (i == 0 && list.Count > 0)
            {
                i = 1;
            }

            if (i < 1 || i > list.Count)
            {
                throw new ArgumentException("Index " + i + " is out of range 1.." + list.Count + ".");
            }

            return ToCom(list[i - 1], null);
        }

        public IEnumerator GetEnumerator()
        {
            List<object> result = new List<object>();

            foreach (T item in items())
            {
                result.Add(ToCom(item, null));
            }

            return result.GetEnumerator();
        }
    }

    /// <summary>
    /// The proxy: each call on the interface goes to the backing member of the same name.
    /// Lookup: a public method with the call's name and parameter count; for get_X/set_X the
    /// property X, else a method X with the same parameters (indexed properties such as
    /// get_FileNames(short) or Item(object)); for add_X the event X. Anything else throws
    /// NotImplementedException naming the interface and member.
    /// </summary>
    internal class MemberDispatchProxy : RealProxy, IRemotingTypeInfo
    {
        private static readonly Dictionary<string, Func<object, object[], object>> Resolved =
            new Dictionary<string, Func<object, object[], object>>();

        private readonly Type[] interfaces;

        public MemberDispatchProxy(object backing, Type[] interfaces)
            : base(interfaces[0])
        {
            Backing = backing;
            this.interfaces = interfaces;
        }

        public object Backing { get; private set; }

        public string TypeName
        {
            get { return interfaces[0].FullName; }
            set { }
        }

        public bool CanCastTo(Type fromType, object o)
        {
            foreach (Type type in interfaces)
            {
                if (fromType.IsAssignableFrom(type))
                {
                    return true;
                }
            }

            return fromType.IsInstanceOfType(Backing) && fromType.IsInterface;
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            MethodInfo method = (MethodInfo)call.MethodBase;
            object[] args = call.Args;

            try
            {
                object result;

                if (method.DeclaringType == typeof(object))
                {
                    result = InvokeObjectMethod(method.Name, args);
                }
                else if (method.DeclaringType.IsInstanceOfType(Backing))
                {
                    // The backing class implements this interface itself (for example
                    // System.IServiceProvider or IEnumerable): call it directly.
                    result = method.Invoke(Backing, args);
                }
                else
                {
                    result = Resolve(method)(Backing, args);
                }

                result = ComObject.ToCom(result, method.ReturnType);
                ParameterInfo[] parameters = method.GetParameters();

                for (int i = 0; i < parameters.Length; i++)
                {
                    if (parameters[i].ParameterType.IsByRef)
                    {
                        args[i] = ComObject.ToCom(args[i], parameters[i].ParameterType);
                    }
                }

                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, call);
            }
            catch (Exception e)
            {
                return new ReturnMessage(e, call);
            }
        }

        private object InvokeObjectMethod(string name, object[] args)
        {
            switch (name)
            {
                case "Equals":
                    return ReferenceEquals(Backing, ComObject.BackingOf(args[0]));
                case "GetHashCode":
                    return RuntimeHelpers.GetHashCode(Backing);
                case "ToString":
                    return Backing.ToString();
                default:
                    return Backing.GetType().GetMethod(name).Invoke(Backing, args);
            }
        }

        private Func<object, object[], object> Resolve(MethodInfo method)
        {
            Type type = Backing.GetType();
            string key = type.FullName + "|" + method.DeclaringType.FullName + "." + method.Name + "/" + method.GetParameters().Length;

            lock (Resolved)
            {
                Func<object, object[], object> target;

                if (!Resolved.TryGetValue(key, out target))
                {
                    target = Find(type, method);
                    Resolved[key] = target;
                }

                return target;
            }
        }

        private static Func<object, object[], object> Find(Type type, MethodInfo method)
        {
            string name = method.Name;
            int count = method.GetParameters().Length;
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;

            MethodInfo direct = FindMethod(type, name, count);

            if (direct != null)
            {
                return (backing, args) => direct.Invoke(backing, args);
            }

            if (name.IndexOf('_') > 0)
            {
                string member = name.Substring(name.IndexOf('_') + 1);

                if (name.StartsWith("get_") || name.StartsWith("set_"))
                {
                    PropertyInfo property = type.GetProperty(member, flags);

                    if (property != null && property.GetIndexParameters().Length == 0)
                    {
                        if (name.StartsWith("get_") && count == 0 && property.CanRead)
                        {
                            return (backing, args) => property.GetValue(backing, null);
                        }

                        if (name.StartsWith("set_") && count == 1 && property.CanWrite)
                        {
                            return (backing, args) =>
                            {
                                property.SetValue(backing, args[0], null);
                                return null;
                            };
                        }
                    }

                    MethodInfo indexed = name.StartsWith("get_") ? FindMethod(type, member, count) : null;

                    if (indexed != null)
                    {
                        return (backing, args) => indexed.Invoke(backing, args);
                    }
                }
                else if (name.StartsWith("add_"))
                {
                    EventInfo e = type.GetEvent(member, flags);

                    if (e != null)
                    {
                        return (backing, args) =>
                        {
                            e.AddEventHandler(backing, (Delegate)args[0]);
                            return null;
                        };
                    }
                }
            }

            string missing = method.DeclaringType.FullName + "." + name;
            return (backing, args) =>
            {
                throw new NotImplementedException("The Visual Studio stand-in does not implement " + missing + ".");
            };
        }

        private static MethodInfo FindMethod(Type type, string name, int count)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (m.Name == name && m.GetParameters().Length == count && !m.IsSpecialName)
                {
                    return m;
                }
            }

            return null;
        }
    }
}
