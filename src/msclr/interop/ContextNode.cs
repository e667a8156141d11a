/*
 * Marshaling helpers that copy managed strings into native memory and free it later.
 * context_node_wchar copies a string into unmanaged UTF-16 memory, hands out the pointer through
 * its first argument, and frees that memory on Dispose or finalization; context_node_char releases
 * its narrow buffer the same way through the native free. marshal_context keeps a list that other
 * code fills and disposes each disposable item in it when disposed.
 */
namespace msclr.interop
{
    internal class context_node_base
    {
        public context_node_base()
        {
        }
        public static bool _Needs_Context = true;
    }

    internal partial class context_node_wchar : context_node_base, System.IDisposable
    {
        private System.IntPtr _ip;

        public unsafe context_node_wchar(char** _to_object,
            string _from_object)
        {
            // Allocates a null-terminated UTF-16 copy; a null string yields IntPtr.Zero, so the
            // caller receives a null pointer.
            System.IntPtr ip = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(_from_object);
            _ip = ip;
            *_to_object = (char*)_ip.ToPointer();
            System.GC.KeepAlive(this);
        }
        ~context_node_wchar()
        {
            Dispose(false);
        }
        protected virtual void Dispose(bool disposing)
        {
            ReleaseString();
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        private void ReleaseString()
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(_ip);
            // Zeroing the handle makes a second release pass IntPtr.Zero, which FreeHGlobal
            // ignores, so disposing and then finalizing frees the memory once.
            _ip = System.IntPtr.Zero;
        }
    }

    internal class context_node_char : context_node_base, System.IDisposable
    {
        private unsafe sbyte* _ptr;

        private unsafe void ReleaseBuffer()
        {
            NativeMethods.free(_ptr);
            System.GC.KeepAlive(this);
        }
        ~context_node_char()
        {
            Dispose(false);
        }
        protected virtual void Dispose(bool disposing)
        {
            ReleaseBuffer();
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    internal class marshal_context : System.IDisposable
    {
        public marshal_context()
        {
        }
        /// <summary>
        /// Items that are not IDisposable are skipped, and the list is not emptied afterwards.
        /// </summary>
        private void OnDispose()
        {
            foreach (var item in _clean_up_list)
            {
                System.IDisposable id = item as System.IDisposable;
                if (id != null)
                {
                    (id)?.Dispose();
                }
            }
        }
        internal readonly System.Collections.Generic.LinkedList<object> _clean_up_list = new System.Collections.Generic.LinkedList<object>();

        /// <summary>
        /// Items are disposed only on an explicit Dispose, since this class has no finalizer;
        /// undisposed nodes fall back on their own finalizers.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                OnDispose();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
