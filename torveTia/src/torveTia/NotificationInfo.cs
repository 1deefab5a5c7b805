/*
 * Holds the listeners subscribed to one property path of an inventory node and turns that path
 * into a property spec for the collector. The node keeps one instance per path string, adds and
 * removes handlers through it, and drops the instance once HasListener returns false.
 */
using VirtualInfrastructure;

namespace torveTia
{
    internal class NotificationInfo
    {
        private readonly PropertyPath mPath;
        private event XhmUpdatesHandler mHandlers;

        public NotificationInfo(PropertyPath path, XhmUpdatesHandler handler)
        {
            mPath = path;

            mHandlers += handler;
        }

        public void AddListener(XhmUpdatesHandler listener)
        {
            // Skips a handler already present with the same target and method, so subscribing
            // twice still gives one notification per update.
            if (mHandlers != null)
            {
                var delegates = mHandlers.GetInvocationList();

                foreach (XhmUpdatesHandler localListener in delegates)
                {
                    if (localListener.Equals(listener))
                    {
                        return;
                    }
                }
            }

            mHandlers += listener;
        }

        public void RemoveListener(XhmUpdatesHandler listener)
        {
            // Removes one occurrence. Once the last handler is gone the event becomes null, which
            // is what HasListener checks.
            mHandlers -= listener;
        }

        public void FireNotification(XhmObjectUpdateArray updates)
        {
            if (mHandlers != null)
            {
                var handlerList = mHandlers.GetInvocationList();

                foreach (var handler in handlerList)
                {
                    XhmUpdatesHandler localHandler = (XhmUpdatesHandler)handler;

                    // Each handler runs asynchronously on its own, so one listener doesn't hold up
                    // the others.
                    localHandler.BeginInvoke(updates, null, this);
                }
            }
        }

        public bool HasListener()
        {
            return mHandlers != null;
        }

        public Vmomi.Core.PropertyCollector.PropertySpec ToPropertySpec()
        {
            if (mPath != null)
            {
                return VirtualInfrastructure.Utils.PropertyCollectorOps.ToPropertySpec(mPath);
            }

            // Returns null when the instance was built with a null path.
            return null;
        }

        public PropertyPath Path
        {
            get
            {
                return mPath;
            }
        }

        public string PathName
        {
            get
            {
                if (mPath != null)
                {
                    return mPath.Value;
                }

                // A null path gives an empty name rather than null.
                return string.Empty;
            }
        }
    }
}
