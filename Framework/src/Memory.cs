using System;
using System.Runtime.InteropServices;

namespace Framework
{
	/// <summary>
	/// Unmanaged memory blocks for buffers that outlive the message that brought them.
	/// </summary>
	public unsafe sealed class Memory
	{
		private Memory()
		{
		}

		public static void* Alloc(int size)
		{
			return Marshal.AllocHGlobal(size).ToPointer();
		}

		public static void Copy(void* src, void* dst, int count)
		{
			Buffer.MemoryCopy(src, dst, count, count);
		}

		public static void Free(void* block)
		{
			Marshal.FreeHGlobal(new IntPtr(block));
		}
	}
}
