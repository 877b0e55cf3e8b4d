// Stand-in for the native host's data model: the structs that the bridge reads, with the names and
// offsets it reads them at (see README). Instances live in unmanaged memory and never move.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.DirectX;

using std;

namespace std
{
	/// <summary>
	/// A sphere the camera can aim at: the scene and each selection display keep one.
	/// </summary>
	struct ViewTarget
	{
		public Vector3 m_vCenter;
		public float m_fRadius;
	}

	/// <summary>
	/// One REMARK 350 BIOMT line: its row of the transformation.
	/// </summary>
	unsafe struct BioUnit
	{
		public fixed float m_row[4];
	}

	unsafe struct BioUnitList
	{
		public BioUnit* _Myfirst;
		public BioUnit* _Mylast;
	}
}

unsafe struct CName
{
	public fixed sbyte data[8];
}

struct CResidueInfo
{
	public CName name;
	public CName oneChar;
}

struct CAtomInfo
{
	public CName name;
}

unsafe struct CAtomInst
{
	public CResidueInfo* m_pResidueInfo;
	public CAtomInfo* m_pAtomInfo;
	public int m_selected;
	public Vector3 m_pos;

	public void SetSelect(bool bSelect)
	{
		m_selected = bSelect ? 1 : 0;
	}
}

unsafe struct CResidueInst
{
	public CResidueInfo* m_pResidueInfo;
	public int m_selected;
	/// <summary>
	/// An IResidue.ISSType value.
	/// </summary>
	public int m_SSType;
	public CAtomInst* m_pAtoms;
	public int m_nAtom;

	public void SetSelect(bool bSelect)
	{
		m_selected = bSelect ? 1 : 0;
		for (int i = 0; i < m_nAtom; ++i)
			m_pAtoms[i].SetSelect(bSelect);
	}
}

unsafe struct CChainInfo
{
	public sbyte* m_pentryID;
	public sbyte* m_sequence;
	public sbyte m_chainID;
}

unsafe struct CChainInst
{
	public CChainInfo* m_pChainInfo;
	public int m_selected;
	public CResidueInst* m_pResidues;
	public int m_nResidue;
	public CAtomInst* m_pHETAtoms;
	public int m_nHETAtom;

	public void SetSelect(bool bSelect)
	{
		m_selected = bSelect ? 1 : 0;
		for (int i = 0; i < m_nResidue; ++i)
			m_pResidues[i].SetSelect(bSelect);
		for (int i = 0; i < m_nHETAtom; ++i)
			m_pHETAtoms[i].SetSelect(bSelect);
	}
}

unsafe struct CModelInst
{
	public int m_selected;
	public int m_num;
	public CChainInst* m_pChains;
	public int m_nChain;

	public void SetSelect(bool bSelect)
	{
		m_selected = bSelect ? 1 : 0;
		for (int i = 0; i < m_nChain; ++i)
			m_pChains[i].SetSelect(bSelect);
	}
}

unsafe struct CPDBInfo
{
	public sbyte* pentryID;
	public sbyte* pfilename;
	public BioUnitList m_BioUnits;
}

[StructLayout(LayoutKind.Explicit, Size = 144)]
unsafe struct CPDBInst
{
	[FieldOffset(0)] public CPDBInfo* m_pPDBInfo;
	[FieldOffset(8)] public int m_selected;
	[FieldOffset(16)] public CModelInst* m_pModels;
	[FieldOffset(24)] public int m_nModel;
	/// <summary>
	/// The structure's number in the view.
	/// </summary>
	[FieldOffset(140)] public int m_iPDB;

	public void SetSelect(bool bSelect)
	{
		m_selected = bSelect ? 1 : 0;
		for (int i = 0; i < m_nModel; ++i)
			m_pModels[i].SetSelect(bSelect);
	}
}

/// <summary>
/// A visualization part: the atoms that were selected when it was made, drawn in one style.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 80)]
unsafe struct CSelectionDisplay
{
	[FieldOffset(0)] public int m_displaystyle;
	[FieldOffset(4)] public int m_show;
	[FieldOffset(8)] public int m_selected;
	[FieldOffset(16)] public CAtomInst** m_ppAtoms;
	[FieldOffset(24)] public int m_nAtom;
	[FieldOffset(64)] public ViewTarget m_uiBoundingSphere;
}

[StructLayout(LayoutKind.Explicit, Size = 36)]
struct CView
{
	[FieldOffset(32)] public int m_hWnd;
}

[StructLayout(LayoutKind.Explicit, Size = 36)]
struct CFrameWnd
{
	[FieldOffset(32)] public int m_hWnd;
}

struct CProteinVistaView
{
}

struct CD3DApplication
{
}

struct CLight
{
	public double m_radiusOriginal;
}

[InlineArray(2)]
struct CLightArray
{
	CLight m_element;
}

struct CLightManager
{
	public CLightArray m_light;
}

[StructLayout(LayoutKind.Explicit, Size = 2840)]
unsafe struct CProteinVistaRenderer
{
	[FieldOffset(0)] public CPDBInst** m_arrayPDB;
	[FieldOffset(8)] public int m_nPDB;
	[FieldOffset(16)] public CSelectionDisplay** m_arraySelection;
	[FieldOffset(24)] public int m_nSelection;
	[FieldOffset(32)] public CPDBInst* m_pActivePDB;
	/// <summary>
	/// Handle of the Direct3D device.
	/// </summary>
	[FieldOffset(244)] public int m_pd3dDevice;
	[FieldOffset(1080)] public Vector3 m_vEyePt;
	/// <summary>
	/// The bounding sphere of every loaded atom, or what ID_TOP_MOVECENTER centred on.
	/// </summary>
	[FieldOffset(1128)] public ViewTarget m_boundingSphere;
	/// <summary>
	/// Handle of the scene settings, whose texture names Module1.byr reads.
	/// </summary>
	[FieldOffset(2816)] public int m_pSceneSetting;
	[FieldOffset(2824)] public CLightManager m_LightManager;

	public void Light_AutoRadius(int index)
	{
		Host.Record("Light_AutoRadius", index);
		m_LightManager.m_light[index].m_radiusOriginal = 2 * m_boundingSphere.m_fRadius;
	}
	public void OnMouseStop()
	{
		Host.Record("OnMouseStop");
	}
	public void ViewAll(ViewTarget* pTarget, float time)
	{
		Host.Aim(*pTarget);
	}
	/// <summary>
	/// Makes the structure the current item of the workspace, so no VP stays selected.
	/// </summary>
	public void SetActivePDB(CPDBInst* pPDB)
	{
		m_pActivePDB = pPDB;
		for (int i = 0; i < m_nSelection; ++i)
			m_arraySelection[i]->m_selected = 0;
	}
	/// <summary>
	/// Selecting a VP makes it the only selected one.
	/// </summary>
	public void SelectSelection(CSelectionDisplay* pSelection, bool bSelect)
	{
		if (bSelect)
			SetActivePDB(m_pActivePDB);
		pSelection->m_selected = bSelect ? 1 : 0;
	}
	/// <summary>
	/// Shifts the selected VP, else the active structure.
	/// </summary>
	public void Move(float x, float y, float z)
	{
		Host.Move(new Vector3(x, y, z));
	}
}
