/*
 * Exception types and a process-wide cleanup stack used while a module loads and unloads.
 * ModuleLoadException reports a failed load, and its subclass also carries a second exception
 * raised while the first was being handled, keeping both through serialization and in ToString.
 * ModuleUninitializer is one static stack of handlers that subscribes to DomainUnload and
 * ProcessExit and, on either event, runs every pushed handler under a shared lock.
 */
namespace b
{
	using System;
	using System.Security;
	using System.Runtime.ConstrainedExecution;
	using System.Runtime.Serialization;
	using System.Collections;
	using System.Threading;
    using System.Runtime.CompilerServices;

    [Serializable]
    class ModuleLoadException : Exception
	{
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

		protected ModuleLoadException(SerializationInfo info, StreamingContext context) :
			base(info, context) { }
		public ModuleLoadException(string message, Exception innerException) :
			base(message, innerException) { }
		public ModuleLoadException(string message) : base(message) { }	
	}

	[Serializable]
	class ModuleLoadExceptionHandlerException : ModuleLoadException
	{		
		/// <summary>
		/// Slots: {0} the exception type, {1} the message, {2} the primary (inner) exception, {3}
		/// the nested exception.
		/// </summary>
		const string formatString = "\n{0}: {1}\n" +
			"--- Start of primary exception ---\n" +
			"{2}\n" +
			"--- End of primary exception ---\n" +
			"\n" +
			"--- Start of nested exception ---\n" +
			"{3}\n" +
			"--- End of nested exception ---\n";

		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : 
			base(info, context) 
		{
			// Reads the key that GetObjectData writes; the two names must match for the nested
			// exception to survive deserialization.
			NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
		}
		
		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : 
			base(message, innerException) 
		{
			this.NestedException = nestedException;
		}
		
		Exception nestedException;
        public Exception NestedException
        {
            get
            {
                return nestedException;
            }
            set
            {
                nestedException = value;
            }
        }
		/// <summary>
		/// A null message, inner exception or nested exception prints as an empty line inside its
		/// section rather than failing.
		/// </summary>
		public override string ToString()
		{
			string innerString;
			if (InnerException != null)
				innerString = InnerException.ToString();
			else
				innerString = string.Empty;

			string nestedString;
			if (NestedException != null)
				nestedString = NestedException.ToString();
			else
				nestedString = string.Empty;

			string returnValue = string.Format(formatString, 
				GetType(),
				Message != null ? Message : string.Empty,
				innerString != null ? innerString : string.Empty,
				nestedString != null ? nestedString : string.Empty
				);
            return returnValue;
		}

        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("NestedException", NestedException, typeof(Exception));
        }
    }

    internal class ModuleUninitializer : Stack
	{
		/// <summary>
		/// Guards the stack both while handlers are pushed and while they run at unload.
		/// </summary>
		[SecurityCritical]
		static object @lock = new object();
		[SecurityCritical]
		static internal ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool fLock = false;
			// Marks the following try as a constrained region so the runtime prepares the finally
			// ahead of time and the lock can still be released on out-of-band failures.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{				                
                RuntimeHelpers.PrepareConstrainedRegions();
                // The ref flag becomes true only if the lock is actually taken, so finally exits
                // only a lock that was acquired.
                Monitor.Enter(@lock, ref fLock);
                // Prepares the handler's code now so it can run inside the constrained unload path
                // later.
                RuntimeHelpers.PrepareDelegate(handler);
				Push(handler);
			}
			finally
			{
				if (fLock)
					Monitor.Exit(@lock);
			}
		}

		[SecuritySafeCritical]
		private ModuleUninitializer()
		{                
			EventHandler handler = new EventHandler(SingletonDomainUnload);
			AppDomain.CurrentDomain.DomainUnload += handler;
			// The same delegate serves both events, which covers unloading of the domain and exit
			// of the process.
			AppDomain.CurrentDomain.ProcessExit += handler;
		}
	
		[SecurityCritical]
        [PrePrepareMethod]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{      
			bool fLock = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{                                
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref fLock);
				// Stack enumeration yields the newest entry first, so handlers run in reverse
				// order of registration; a handler that throws stops the remaining ones, and
				// finally still releases the lock.
				foreach (EventHandler handler in this)
					handler(source, arguments);	
			}
			finally
			{
				if (fLock) 
					Monitor.Exit(@lock);				
			}
		}
	}	
}
