using Microsoft.DirectX;
using System;

using ProteinInsightInterface;
using std;

/// <summary>
/// Keeps the shared native selection display pointer for wireframe settings; the selection wrapper
/// creates it, and Init does nothing.
/// </summary>
[Serializable]
class CDotNetPropertyWireframe : IPropertyWireframe
{
	public unsafe CSelectionDisplay* m_pSelectionDisplay;

	public unsafe CDotNetPropertyWireframe(CSelectionDisplay* pSelectionDisplay)
	{
		m_pSelectionDisplay = pSelectionDisplay;
	}
	public override void Init() { }
}
