using System;
using Microsoft.DirectX;

using ProteinInsightInterface;
using std;

/// <summary>
/// Keeps the native selection display pointer passed in when the property object builds it.
/// </summary>
[Serializable]
unsafe class CDotNetRenderQuality : IRenderQuality
{
	CSelectionDisplay* m_pSelectionDisplay;

	public unsafe CDotNetRenderQuality(CSelectionDisplay* pSelectionDisplay)
	{
		m_pSelectionDisplay = pSelectionDisplay;
	}
}
