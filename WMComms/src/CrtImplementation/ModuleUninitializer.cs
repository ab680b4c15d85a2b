/*
 * Keeps one process-wide stack of cleanup handlers that runs when the application domain unloads
 * or the process exits. AddHandler pushes each handler under a shared lock, and the private
 * constructor hooks SingletonDomainUnload to both events. When either event fires, the stored
 * handlers run under the same lock, newest first, because a Stack enumerates from its top.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;
using System.Security;

namespace CrtImplementation
{
    class ModuleUninitializer : Stack
    {
        [System.Security.SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // lockTaken turns true only once the lock is held, so the finally block exits the
                // monitor only if it was entered.
                Monitor.Enter(@lock, ref lockTaken);
                // Preparing the delegate now lets it run inside the constrained region at unload.
                RuntimeHelpers.PrepareDelegate(handler);
                base.Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }


        // Fields
        private static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;

        // Methods
        [SecurityCritical]
        static ModuleUninitializer()
        {
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical, PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Enumerating does not pop, so handlers stay on the stack after they run.
                foreach (EventHandler handler in ((IEnumerable)this))
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }
    }
}
