/*
 * Gives typed path objects and method-name handles for a session manager, built the same way as
 * the service instance types. A static root starts with an empty path, and a static constructor
 * resolves three method names from the mirrored type. An array form is indexed by key, appending
 * the QK result directly, and its Length getter ends a chain with a plain leaf path.
 */
namespace VmomiSupport.MetaTypes.Dorsalix
{
    public class SessionManager : VmomiSupport.PropertyContainer
    {
        public SessionManager(System.Type pt, string pp) : base(pt, pp) {}
        
        protected override System.Type GetMyType()
        {
            return MirroredType;
        }
        
        public static SessionManager PropertyPath {
            get {
                return new SessionManager(MirroredType, "");}
        }


        /// <summary>
        /// Runs after MirroredType's initializer, so the provider is built on the mirrored type.
        /// Login, LoginByVCSession and Logout stay null until this body has run.
        /// </summary>
        static SessionManager()
        {
            VirtualInfrastructure.MethodNameProvider nameProvider_1 = new VirtualInfrastructure.MethodNameProvider(MirroredType);
            /// <mirrored>Xhm.SessionManager.Login</mirrored>
            Login = nameProvider_1["Login", "login"];
            /// <mirrored>Xhm.SessionManager.LoginByVCSession</mirrored>
            LoginByVCSession = nameProvider_1["LoginByVCSession", "loginByVCSession"];
            /// <mirrored>Xhm.SessionManager.Logout</mirrored>
            Logout = nameProvider_1["Logout", "logout"];
        }
        /// <mirrored>Xhm.SessionManager.Login</mirrored>
        public static readonly VirtualInfrastructure.MethodName Login = null;
        
        /// <mirrored>Xhm.SessionManager.LoginByVCSession</mirrored>
        public static readonly VirtualInfrastructure.MethodName LoginByVCSession = null;
        
        /// <mirrored>Xhm.SessionManager.Logout</mirrored>
        public static readonly VirtualInfrastructure.MethodName Logout = null;
        private static System.Type MirroredType = typeof(global::Dorsalix.SessionManager);
    }
    public class SessionManagerArray : VmomiSupport.PropertyContainer
    {
        public SessionManagerArray(System.Type pt, string pp) : base(pt, pp) {}

        /// <summary>
        /// Each index read returns a new SessionManager whose path is the array path followed
        /// directly by the QK result for the key.
        /// </summary>
        public SessionManager this[global::Dorsalix.SessionManager key] {
            get {
                return new SessionManager(base._Provider, (base._Path + VmomiSupport.PropertyContainer.QK(key)));
}
        }





        public VirtualInfrastructure.PropertyPath Length {
            get {
                return new VirtualInfrastructure.PropertyPath(base._Provider, (base._Path + (base._Resolver + "length")));
}
        }
    }
}
