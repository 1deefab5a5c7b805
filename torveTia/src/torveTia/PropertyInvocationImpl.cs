/*
 * Represents an invocation that reads a property rather than calling a method. It makes no remote
 * call of its own; when run, it only hands itself to CompletedHandler. Its action name and return
 * type both come from PropertyPath, which must be set through the internal setter before either is
 * read.
 */
using System;

using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

namespace torveTia
{
    internal class PropertyInvocationImpl : InvocationImpl, PropertyInvocation
    {
        private PropertyInvocationReturnHandler mPropertyCompletedHandler;
        private PropertyPath mPropertyPath = null;

        public PropertyInvocationImpl()
        {
        }

        public override string ActionName
        {
            get { return mPropertyPath.ToPathString(); }
        }

        public PropertyPath PropertyPath
        {
            get { return mPropertyPath; }
            internal set { mPropertyPath = value; }
        }

        public PropertyInvocationReturnHandler CompletedHandler
        {
            get { return mPropertyCompletedHandler; }
            set { mPropertyCompletedHandler = value; }
        }

        protected override void Invoke()
        {
            // With no completed handler set, running the invocation does nothing.
            if (mPropertyCompletedHandler != null)
            {
                mPropertyCompletedHandler(this);
            }

            return;
        }

        public override Type ReturnType
        {
            get
            {
                return mPropertyPath.PropertyType;
            }
        }
    }
}
