// Stand-in for the Microsoft.VisualC attributes that the C++/CLI compiler puts on native structs;
// .NET has no such assembly.
using System;

namespace Microsoft.VisualC
{
	[AttributeUsage(AttributeTargets.All)]
	class MiscellaneousBitsAttribute : Attribute
	{
		public int m_dwAttrs;

		public MiscellaneousBitsAttribute(int dwAttrs)
		{
			m_dwAttrs = dwAttrs;
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	class DebugInfoInPDBAttribute : Attribute
	{
	}
}
