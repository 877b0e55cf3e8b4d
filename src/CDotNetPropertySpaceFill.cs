using System;

using ProteinInsightInterface;
using std;

/// <summary>
/// Keeps the shared native selection display pointer for SpaceFill settings; Init does nothing and
/// the pointer is public.
/// </summary>
[Serializable]
class CDotNetPropertySpaceFill : IPropertySpaceFill
{
	unsafe public CSelectionDisplay* m_pSelectionDisplay;

	unsafe public CDotNetPropertySpaceFill(CSelectionDisplay* pSelectionDisplay)
	{
		m_pSelectionDisplay = pSelectionDisplay;
	}
	public override void Init() { }
}
