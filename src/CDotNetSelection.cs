/*
 * Managed view of one native selection display: the atoms it covers, its style and visibility, and
 * the property groups that tune how it is drawn. Init builds each property wrapper around the
 * shared display pointer. It then looks up each display atom by native address among all loaded
 * structures' atoms, so Atoms returns the wrappers those structures already hold. For that reason
 * the structures must be initialized before this Init runs. Selecting, centering, moving and
 * ViewAll go through the current renderer, and centering also sends a command to the active view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.DirectX;

using ProteinInsightInterface;
using std;
using static Module1;

[Serializable]
unsafe partial class CDotNetSelection : IVP
{
	const uint WM_COMMAND = 0x0111;
	const uint ID_TOP_MOVECENTER = 40417;

	public unsafe CSelectionDisplay* m_pSelectionDisplay;
	public bool m_bSelectionUsed;

	CDotNetProperty m_property;
	CDotNetPropertyWireframe m_propertyWireframe;
	CDotNetPropertyStick m_propertyStick;
	CDotNetPropertySpaceFill m_propertySpaceFill;
	CDotNetPropertyBallnStick m_propertyBallnStick;
	CDotNetPropertyRibbon m_propertyRibbon;
	CDotNetPropertySurface m_propertySurface;

	List<IAtom> m_arrayAtoms;

	CDotNetProteinInsight m_pDotNetProteinVista;
	public unsafe CDotNetSelection(CSelectionDisplay* pSelectionDisplay, CDotNetProteinInsight proteinVista)
		: base()
	{
		m_pDotNetProteinVista = proteinVista;
		m_pSelectionDisplay = pSelectionDisplay;
		m_bSelectionUsed = false;
	}

	/// <summary>
	/// Every property object shares the native display; Atoms holds the structures' own atom
	/// wrappers, in the display's order.
	/// </summary>
	override public unsafe void Init()
	{
		m_property = new CDotNetProperty(m_pSelectionDisplay);
		m_property.Init();
		m_propertyWireframe = new CDotNetPropertyWireframe(m_pSelectionDisplay);
		m_propertyWireframe.Init();
		m_propertyStick = new CDotNetPropertyStick(m_pSelectionDisplay);
		m_propertyStick.Init();
		m_propertySpaceFill = new CDotNetPropertySpaceFill(m_pSelectionDisplay);
		m_propertySpaceFill.Init();
		m_propertyBallnStick = new CDotNetPropertyBallnStick(m_pSelectionDisplay);
		m_propertyBallnStick.Init();
		m_propertyRibbon = new CDotNetPropertyRibbon(m_pSelectionDisplay);
		m_propertyRibbon.Init();
		m_propertySurface = new CDotNetPropertySurface(m_pSelectionDisplay);
		m_propertySurface.Init();

		// Keyed by native atom address, so that the display's pointer array can be turned back
		// into existing wrappers.
		Dictionary<IntPtr, IAtom> mapAtoms = new Dictionary<IntPtr, IAtom>();
		foreach (IPDB itPDB in m_pDotNetProteinVista.PDBs)
			foreach (IChain itChain in itPDB.Chains)
				foreach (IAtom itAtom in itChain.Atoms.Concat(itChain.HETAtoms))
					mapAtoms[(IntPtr)((CDotNetAtom)itAtom).GetUnManagedAtom()] = itAtom;
		m_arrayAtoms = new List<IAtom>();
		// HETATM atoms were added to the map because Atoms leaves them out. Every display atom
		// must belong to a loaded chain, or the indexer throws KeyNotFoundException.
		for (int i = 0; i < m_pSelectionDisplay->m_nAtom; ++i)
			m_arrayAtoms.Add(mapAtoms[(IntPtr)m_pSelectionDisplay->m_ppAtoms[i]]);
	}
	override public IProperty Property
	{
		get
		{
			return m_property;
		}
	}
	override public IPropertyWireframe PropertyWireframe
	{
		get
		{
			return m_propertyWireframe;
		}
	}
	override public IPropertyStick PropertyStick
	{
		get
		{
			return m_propertyStick;
		}
	}
	override public IPropertySpaceFill PropertySpaceFill
	{
		get
		{
			return m_propertySpaceFill;
		}
	}
	override public IPropertyBallnStick PropertyBallnStick
	{
		get
		{
			return m_propertyBallnStick;
		}
	}
	override public IPropertyRibbon PropertyRibbon
	{
		get
		{
			return m_propertyRibbon;
		}
	}
	override public IPropertySurface PropertySurface
	{
		get
		{
			return m_propertySurface;
		}
	}
	override public unsafe IProteinInsight.IDisplayStyle DisplayStyle
	{
		get
		{
            // Casts the native style code straight to the enum.
            return (IProteinInsight.IDisplayStyle)m_pSelectionDisplay->m_displaystyle;
		}
	}
	override public unsafe bool Show
	{
		get
		{
			return Convert.ToBoolean(m_pSelectionDisplay->m_show);
		}
	}
	override public unsafe bool Select
	{
		get
		{
			return Convert.ToBoolean(m_pSelectionDisplay->m_selected);
		}
		set
		{
			// Selection goes through the renderer rather than a direct write to the native flag;
			// with no renderer, the setter does nothing.
			CProteinVistaRenderer* pViewRenderer = GetProteinVistaRenderer();
			if (pViewRenderer != null)
				pViewRenderer->SelectSelection(m_pSelectionDisplay, value);
		}
	}
	override public unsafe float SizeRadius
	{
		get
		{
			// The radius of the display's bounding sphere, the same sphere that ViewAll hands to
			// the renderer.
			return m_pSelectionDisplay->m_uiBoundingSphere.m_fRadius;
		}
	}
	override public unsafe void MoveCenter()
	{
		// Selects this display through the renderer first, then sends the same center command that
		// the structure wrapper uses.
		this.Select = true;
		CProteinVistaRenderer* pViewRenderer;
		CView* pView = GetActiveView();
		if (pView != null)
			SendMessageA(pView->m_hWnd, WM_COMMAND, ID_TOP_MOVECENTER, 0);
		pViewRenderer = GetProteinVistaRenderer();
		if( pViewRenderer != null )
			pViewRenderer->OnMouseStop();
        PumpMessage();
	}
	override public void Move(Vector3 vec)
	{ 
        Move(vec.X, vec.Y, vec.Z);
	}
	public unsafe void Move(float x, float y, float z)
	{
		// Selects this display before asking the renderer to move; with no renderer, only the
		// message pump runs.
		this.Select = true;
		CProteinVistaRenderer* pViewRenderer = GetProteinVistaRenderer();
		if (pViewRenderer != null)
			pViewRenderer->Move(x, y, z);
		PumpMessage();
	}
	override public unsafe void ViewAll(float time)
	{
		CProteinVistaRenderer* pViewRenderer = GetProteinVistaRenderer();
		if (pViewRenderer != null)
			pViewRenderer->ViewAll( (ViewTarget*)&m_pSelectionDisplay->m_uiBoundingSphere, time);
	}

	override public List<IAtom> Atoms
	{
		get
		{
			return m_arrayAtoms;
		}
	}
}
