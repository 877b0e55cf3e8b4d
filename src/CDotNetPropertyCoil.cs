using System;
using Microsoft.DirectX;

using ProteinInsightInterface;
using std;

/// <summary>
/// Keeps the shared native selection display pointer for coil settings; the ribbon wrapper creates
/// it, and Init does nothing.
/// </summary>
[Serializable]
class CDotNetPropertyCoil : IPropertyCoil
{
	unsafe public CSelectionDisplay* m_pSelectionDisplay;

	unsafe public CDotNetPropertyCoil(CSelectionDisplay* pSelectionDisplay)
	{
		m_pSelectionDisplay = pSelectionDisplay;
	}
	public override void Init() { }
}
