/*
 * Keeps a single stack of EventHandler delegates and runs them all when the AppDomain unloads or
 * the process exits. The static constructor creates the lock and the one instance, and the
 * instance subscribes itself to both events. AddHandler pushes handlers under the shared lock.
 * SingletonDomainUnload enumerates the stack under that lock, so handlers run in reverse order of
 * registration.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace ProtonLibCore
{
    internal class ModuleUninitializer : System.Collections.Stack
    {
        /// <summary>
        /// Guards the stack for AddHandler and SingletonDomainUnload.
        /// </summary>
        private static object _lock;

        internal static ModuleUninitializer _ModuleUninitializer;

        /// <summary>
        /// _lock is set before the instance is created, so it exists whenever the instance can be
        /// reached.
        /// </summary>
        [SecurityCritical]
        static ModuleUninitializer()
        {
            _lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        /// <summary>
        /// PrepareDelegate prepares the handler ahead of time for the constrained region at unload;
        /// Monitor.Enter with lockTaken lets the finally block release the lock only if it was
        /// taken.
        /// </summary>
        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(_lock, ref lockTaken);
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lock);
                }
            }
        }

        /// <summary>
        /// The same handler is attached to both DomainUnload and ProcessExit.
        /// </summary>
        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();

                // lock here in case some one calls AddHandler on a different thread than the AppDomain unload thread
                Monitor.Enter(_lock, ref lockTaken);

                // A Stack enumerates from the last pushed item, and an exception from a handler
                // stops the remaining ones and leaves after the lock is released.
                foreach (EventHandler handler in this)
                {
                    handler.Invoke(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lock);
                }
            }
        }
    }
}
