/*
 * Wraps one annotation slot of a native selection display, holding the display pointer and the
 * slot index it was given.
 */
using Microsoft.DirectX;

using ProteinInsightInterface;
using std;

unsafe class CDotNetAnnotation : IAnnotation
{
	CSelectionDisplay* m_pSelectionDisplay;
	int m_iAnnotation;

	public unsafe CDotNetAnnotation(CSelectionDisplay* pSelectionDisplay, int index)
	{
		m_pSelectionDisplay = pSelectionDisplay;
		m_iAnnotation = index;
	}
}
