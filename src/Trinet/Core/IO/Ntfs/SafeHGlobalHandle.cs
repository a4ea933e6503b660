/*
 * Wraps unmanaged memory from Marshal.AllocHGlobal in a SafeHandle, so the runtime frees it with
 * FreeHGlobal when the handle is disposed or finalized. It also keeps the requested byte count
 * next to the pointer.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Trinet.Core.IO.Ntfs
{
    internal sealed class SafeHGlobalHandle : SafeHandle
    {
        private readonly int _size;

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        private SafeHGlobalHandle(IntPtr toManage, int size)
            : base(IntPtr.Zero, true)
        {
            _size = size;
            // The base constructor set ownsHandle to true, so a non-zero pointer stored here is
            // released exactly once through ReleaseHandle.
            SetHandle(toManage);
        }

        private SafeHGlobalHandle() : base(IntPtr.Zero, true) { }

        public override bool IsInvalid { get { return IntPtr.Zero == handle; } }

        public int Size { get { return _size; } }

        public static SafeHGlobalHandle Allocate(int bytes)
        {
            return new SafeHGlobalHandle(Marshal.AllocHGlobal(bytes), bytes);
        }

        /// <summary>
        /// The pointer stays zero, so IsInvalid is true and ReleaseHandle is never called.
        /// </summary>
        public static SafeHGlobalHandle Invalid()
        {
            return new SafeHGlobalHandle();
        }

        protected override bool ReleaseHandle()
        {
            Marshal.FreeHGlobal(handle);
            return true;
        }
    }
}
