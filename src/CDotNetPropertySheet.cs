using Microsoft.DirectX;
using System;

using ProteinInsightInterface;
using std;

/// <summary>
/// Keeps the shared native selection display pointer for sheet settings; the ribbon wrapper creates
/// it, and Init does nothing.
/// </summary>
[Serializable]
class CDotNetPropertySheet : IPropertySheet
{
	unsafe public CSelectionDisplay* m_pSelectionDisplay;

	unsafe public CDotNetPropertySheet(CSelectionDisplay* pSelectionDisplay)
	{
		m_pSelectionDisplay = pSelectionDisplay;
	}
	public override void Init() { }
}
