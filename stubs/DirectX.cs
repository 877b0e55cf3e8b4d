// Stand-in for Managed DirectX (Microsoft.DirectX, Microsoft.DirectX.Direct3D), which no package
// serves here: only the members the bridge calls.
using System;

namespace Microsoft.DirectX
{
	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}
}

namespace Microsoft.DirectX.Direct3D
{
	/// <summary>
	/// A device over an existing native device pointer; it creates nothing of its own.
	/// </summary>
	public class Device
	{
		public Device(IntPtr unmanagedObject)
		{
			Pointer = unmanagedObject;
		}
		public IntPtr Pointer { get; }
	}
}
