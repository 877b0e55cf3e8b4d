using System;

using ProteinInsightInterface;
using std;

/// <summary>
/// Groups the ribbon settings of one selection display into helix, sheet and coil wrappers, each
/// given the same native display pointer. Init creates and initializes all three, and until then
/// the getters return null.
/// </summary>
[Serializable]
unsafe class CDotNetPropertyRibbon : IPropertyRibbon
{
	public unsafe CSelectionDisplay* m_pSelectionDisplay;
	/// <summary>
	/// The public fields hold the concrete types, while the properties below return them through
	/// the interfaces.
	/// </summary>
	public CDotNetPropertyHelix m_propertyHelix;
	public CDotNetPropertySheet m_propertySheet;
	public CDotNetPropertyCoil m_propertyCoil;
	public unsafe CDotNetPropertyRibbon(CSelectionDisplay* pSelectionDisplay)
	{
		m_pSelectionDisplay = pSelectionDisplay;
	}
	override public unsafe void Init()
	{
		m_propertyHelix = new CDotNetPropertyHelix(m_pSelectionDisplay);
        m_propertyHelix.Init();
		m_propertySheet = new CDotNetPropertySheet(m_pSelectionDisplay);
        m_propertySheet.Init();
		m_propertyCoil = new CDotNetPropertyCoil(m_pSelectionDisplay);
        m_propertyCoil.Init();
	}
	override public IPropertyHelix Helix
	{
		get
		{
			return m_propertyHelix;
		}
	}
	override public IPropertySheet Sheet
	{
		get
		{
			return m_propertySheet;
		}
	}
	override public IPropertyCoil Coil
	{
		get
		{
			return m_propertyCoil;
		}
	}

}
