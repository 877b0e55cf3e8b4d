/*
 * Holds a native selection display pointer and a clipping index; the owning property object
 * creates indices 1 and 2.
 */
using System;
using Microsoft.DirectX;

using ProteinInsightInterface;
using std;

[Serializable]
unsafe class CDotNetClipping : IClipping
{
	CSelectionDisplay* m_pSelectionDisplay;
	int m_clipIndex;

	public unsafe CDotNetClipping(CSelectionDisplay* pSelectionDisplay, int clipIndex)
	{
		m_pSelectionDisplay = pSelectionDisplay;
		m_clipIndex = clipIndex;
	}
	override public void Init() { }
}
