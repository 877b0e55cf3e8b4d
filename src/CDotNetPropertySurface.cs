using System;

using ProteinInsightInterface;
using std;

/// <summary>
/// Keeps the shared native selection display pointer for surface settings; Init does nothing and
/// the pointer is public.
/// </summary>
[Serializable]
class CDotNetPropertySurface : IPropertySurface
{
	unsafe public CSelectionDisplay* m_pSelectionDisplay;

	unsafe public CDotNetPropertySurface(CSelectionDisplay* pSelectionDisplay)
	{
		m_pSelectionDisplay = pSelectionDisplay;
	}
	public override void Init() { }
}
