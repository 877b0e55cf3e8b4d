using System;
using Microsoft.DirectX;

using ProteinInsightInterface;
using std;

/// <summary>
/// Keeps the shared native selection display pointer for stick settings; the selection wrapper
/// creates it, and Init does nothing.
/// </summary>
[Serializable]
class CDotNetPropertyStick : IPropertyStick
{
	unsafe public CSelectionDisplay* m_pSelectionDisplay;

	unsafe public CDotNetPropertyStick(CSelectionDisplay* pSelectionDisplay)
	{
		m_pSelectionDisplay = pSelectionDisplay;
	}
	public override void Init() { }
}
