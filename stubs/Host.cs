// Stand-in for the native host program (see README): the application, its one document with its
// view, frame and renderer, and the host calls it receives. It starts the bridge as the host does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.DirectX;

using ProteinInsightInterface;
using std;

public static unsafe class Host
{
	const uint WM_COMMAND = 0x0111;
	const uint WM_CLOSE = 0x0010;
	const uint ID_TOP_MOVECENTER = 40417;
	const uint ID_DISPLAY_WIREFRAME = 40401;

	public const string BackgroundTexture = "Background.bmp";
	public const string GroundTexture = "Ground.bmp";

	static readonly List<string> s_calls = new List<string>();
	/// <summary>
	/// Every host call that is recorded, with its arguments, in the order received.
	/// </summary>
	public static IReadOnlyList<string> Calls
	{
		get
		{
			return s_calls;
		}
	}

	static int s_nextHandle;
	/// <summary>
	/// Native strings by handle plus field offset.
	/// </summary>
	internal static readonly Dictionary<int, IntPtr> s_strings = new Dictionary<int, IntPtr>();
	internal static readonly byte* s_pModuleState = Alloc<byte>(8);

	internal static CView* s_pView;
	internal static CFrameWnd* s_pFrame;
	internal static CProteinVistaRenderer* s_pRenderer;
	internal static Vector3 s_vEyeOpened;
	static readonly List<IntPtr> s_arrayPDB = new List<IntPtr>();
	static readonly List<IntPtr> s_arraySelection = new List<IntPtr>();
	static int s_nextPDB;

	static Host()
	{
		int hApp = NewHandle();
		*(int*)(s_pModuleState + 4) = hApp;
		string strBase = AppContext.BaseDirectory;
		SetString(hApp + 184, "");
		SetString(hApp + 188, strBase);
		SetString(hApp + 204, Path.Combine(strBase, "PlugIn"));
		SetString(hApp + 212, Path.Combine(strBase, "PDB"));
		SetString(hApp + 216, Path.Combine(strBase, "Workspace"));
		SetString(hApp + 248, Path.Combine(strBase, "Movie"));
		SetString(hApp + 256, Path.Combine(strBase, "PovRay"));
		SetString(hApp + 260, Path.Combine(strBase, "ScreenShot"));
	}

	/// <summary>
	/// What the host does at start-up: no document open, a new bridge whose workspace is
	/// initialised, handed out to the scripts.
	/// </summary>
	public static IProteinInsight Start()
	{
		CloseDocument();
		s_calls.Clear();
		CDotNetProteinInsight proteinInsight = new CDotNetProteinInsight();
		proteinInsight.WorkspaceInit();
		return proteinInsight;
	}

	internal static void Record(string name, params object[] args)
	{
		s_calls.Add(args.Length == 0 ? name : name + " " + string.Join(" ", args));
	}

	internal static T* Alloc<T>(int count) where T : unmanaged
	{
		return (T*)NativeMemory.AllocZeroed((nuint)(Math.Max(count, 1) * sizeof(T)));
	}

	internal static sbyte* Str(string str)
	{
		return (sbyte*)Marshal.StringToHGlobalAnsi(str);
	}

	static int NewHandle()
	{
		return s_nextHandle += 4096;
	}

	static void SetString(int hString, string str)
	{
		s_strings[hString] = (IntPtr)Str(str);
	}

	static void OpenDocument()
	{
		CloseDocument();
		s_pView = Alloc<CView>(1);
		s_pView->m_hWnd = NewHandle();
		s_pFrame = Alloc<CFrameWnd>(1);
		s_pFrame->m_hWnd = NewHandle();
		s_pRenderer = Alloc<CProteinVistaRenderer>(1);
		s_pRenderer->m_pd3dDevice = NewHandle();
		s_pRenderer->m_pSceneSetting = NewHandle();
		SetString(s_pRenderer->m_pSceneSetting + 424, BackgroundTexture);
		SetString(s_pRenderer->m_pSceneSetting + 448, GroundTexture);
	}

	/// <summary>
	/// The native instances stay allocated, since the bridge's wrappers may still point at them.
	/// </summary>
	static void CloseDocument()
	{
		s_pView = null;
		s_pFrame = null;
		s_pRenderer = null;
		s_arrayPDB.Clear();
		s_arraySelection.Clear();
	}

	/// <summary>
	/// Reads the file into a new structure, in a new document unless one is open and bAdd is set.
	/// </summary>
	internal static void Load(string filename, List<int> loadModel, bool bAdd)
	{
		CPDBInst* pPDB = PDBFile.Read(filename, loadModel);
		bool bOpen = !bAdd || s_pView == null;
		if (bOpen)
			OpenDocument();
		pPDB->m_iPDB = s_nextPDB++;
		s_arrayPDB.Add((IntPtr)pPDB);
		s_pRenderer->m_pActivePDB = pPDB;
		Update();
		Aim(s_pRenderer->m_boundingSphere);
		if (bOpen)
			s_vEyeOpened = s_pRenderer->m_vEyePt;
	}

	internal static void ClosePDB(int iPDB)
	{
		CPDBInst* pPDB = null;
		foreach (IntPtr itPDB in s_arrayPDB)
			if (((CPDBInst*)itPDB)->m_iPDB == iPDB)
				pPDB = (CPDBInst*)itPDB;
		if (pPDB == null)
			return;
		s_arrayPDB.Remove((IntPtr)pPDB);
		HashSet<IntPtr> atoms = new HashSet<IntPtr>(Atoms(pPDB));
		s_arraySelection.RemoveAll(itSelection => SelectionAtoms((CSelectionDisplay*)itSelection).Exists(atoms.Contains));
		if (s_pRenderer->m_pActivePDB == pPDB)
			s_pRenderer->m_pActivePDB = s_arrayPDB.Count > 0 ? (CPDBInst*)s_arrayPDB[0] : null;
		Update();
	}

	internal static void SendMessage(int hWnd, uint msg, uint wParam)
	{
		if (s_pFrame != null && hWnd == s_pFrame->m_hWnd && msg == WM_CLOSE)
			CloseDocument();
		if (s_pView == null || hWnd != s_pView->m_hWnd || msg != WM_COMMAND)
			return;
		if (wParam == ID_TOP_MOVECENTER)
		{
			List<IntPtr> atoms = CurrentAtoms();
			if (atoms == null)
				return;
			ViewTarget target = Sphere(atoms);
			s_pRenderer->m_boundingSphere.m_vCenter = target.m_vCenter;
			Aim(target);
		}
		else if (wParam >= ID_DISPLAY_WIREFRAME && wParam <= ID_DISPLAY_WIREFRAME + (uint)IProteinInsight.IDisplayStyle.Surface)
			AddSelection((int)(wParam - ID_DISPLAY_WIREFRAME));
	}

	/// <summary>
	/// A new selection display of every selected atom; none when no atom is selected.
	/// </summary>
	static void AddSelection(int displayStyle)
	{
		List<IntPtr> atoms = new List<IntPtr>();
		foreach (IntPtr itPDB in s_arrayPDB)
			atoms.AddRange(Atoms((CPDBInst*)itPDB).FindAll(itAtom => ((CAtomInst*)itAtom)->m_selected != 0));
		if (atoms.Count == 0)
			return;
		CSelectionDisplay* pSelection = Alloc<CSelectionDisplay>(1);
		pSelection->m_displaystyle = displayStyle;
		pSelection->m_show = 1;
		pSelection->m_nAtom = atoms.Count;
		pSelection->m_ppAtoms = (CAtomInst**)Alloc<IntPtr>(atoms.Count);
		for (int i = 0; i < atoms.Count; ++i)
			pSelection->m_ppAtoms[i] = (CAtomInst*)atoms[i];
		s_arraySelection.Add((IntPtr)pSelection);
		Update();
	}

	internal static void Move(Vector3 vec)
	{
		List<IntPtr> atoms = CurrentAtoms();
		if (atoms == null)
			return;
		foreach (IntPtr itAtom in atoms)
		{
			CAtomInst* pAtom = (CAtomInst*)itAtom;
			pAtom->m_pos = new Vector3(pAtom->m_pos.X + vec.X, pAtom->m_pos.Y + vec.Y, pAtom->m_pos.Z + vec.Z);
		}
		Update();
	}

	/// <summary>
	/// The atoms of the selected VP, else of the active structure; null when there is neither.
	/// </summary>
	static List<IntPtr> CurrentAtoms()
	{
		foreach (IntPtr itSelection in s_arraySelection)
			if (((CSelectionDisplay*)itSelection)->m_selected != 0)
				return SelectionAtoms((CSelectionDisplay*)itSelection);
		if (s_pRenderer == null || s_pRenderer->m_pActivePDB == null)
			return null;
		return Atoms(s_pRenderer->m_pActivePDB);
	}

	/// <summary>
	/// Hands the renderer its lists again and recomputes the scene's and each VP's sphere.
	/// </summary>
	static void Update()
	{
		NativeMemory.Free(s_pRenderer->m_arrayPDB);
		NativeMemory.Free(s_pRenderer->m_arraySelection);
		s_pRenderer->m_nPDB = s_arrayPDB.Count;
		s_pRenderer->m_arrayPDB = (CPDBInst**)Alloc<IntPtr>(s_arrayPDB.Count);
		List<IntPtr> atoms = new List<IntPtr>();
		for (int i = 0; i < s_arrayPDB.Count; ++i)
		{
			s_pRenderer->m_arrayPDB[i] = (CPDBInst*)s_arrayPDB[i];
			atoms.AddRange(Atoms((CPDBInst*)s_arrayPDB[i]));
		}
		s_pRenderer->m_boundingSphere = Sphere(atoms);
		s_pRenderer->m_nSelection = s_arraySelection.Count;
		s_pRenderer->m_arraySelection = (CSelectionDisplay**)Alloc<IntPtr>(s_arraySelection.Count);
		for (int i = 0; i < s_arraySelection.Count; ++i)
		{
			CSelectionDisplay* pSelection = (CSelectionDisplay*)s_arraySelection[i];
			s_pRenderer->m_arraySelection[i] = pSelection;
			pSelection->m_uiBoundingSphere = Sphere(SelectionAtoms(pSelection));
		}
	}

	/// <summary>
	/// The camera looks along +Z at the sphere from outside it.
	/// </summary>
	internal static void Aim(ViewTarget target)
	{
		Vector3 vCenter = target.m_vCenter;
		s_pRenderer->m_vEyePt = new Vector3(vCenter.X, vCenter.Y, vCenter.Z - 3 * target.m_fRadius - 10);
	}

	/// <summary>
	/// The centre of the atoms' bounding box and the distance to the farthest atom.
	/// </summary>
	internal static ViewTarget Sphere(List<IntPtr> atoms)
	{
		ViewTarget sphere = new ViewTarget();
		if (atoms.Count == 0)
			return sphere;
		Vector3 vMin = ((CAtomInst*)atoms[0])->m_pos, vMax = vMin;
		foreach (IntPtr itAtom in atoms)
		{
			Vector3 vPos = ((CAtomInst*)itAtom)->m_pos;
			vMin = new Vector3(Math.Min(vMin.X, vPos.X), Math.Min(vMin.Y, vPos.Y), Math.Min(vMin.Z, vPos.Z));
			vMax = new Vector3(Math.Max(vMax.X, vPos.X), Math.Max(vMax.Y, vPos.Y), Math.Max(vMax.Z, vPos.Z));
		}
		sphere.m_vCenter = new Vector3((vMin.X + vMax.X) / 2, (vMin.Y + vMax.Y) / 2, (vMin.Z + vMax.Z) / 2);
		foreach (IntPtr itAtom in atoms)
		{
			Vector3 vPos = ((CAtomInst*)itAtom)->m_pos;
			float dx = vPos.X - sphere.m_vCenter.X, dy = vPos.Y - sphere.m_vCenter.Y, dz = vPos.Z - sphere.m_vCenter.Z;
			sphere.m_fRadius = Math.Max(sphere.m_fRadius, MathF.Sqrt(dx * dx + dy * dy + dz * dz));
		}
		return sphere;
	}

	/// <summary>
	/// Every atom of the structure, HETATM atoms included.
	/// </summary>
	static List<IntPtr> Atoms(CPDBInst* pPDB)
	{
		List<IntPtr> atoms = new List<IntPtr>();
		for (int m = 0; m < pPDB->m_nModel; ++m)
			for (int c = 0; c < pPDB->m_pModels[m].m_nChain; ++c)
			{
				CChainInst* pChain = &pPDB->m_pModels[m].m_pChains[c];
				for (int r = 0; r < pChain->m_nResidue; ++r)
					for (int a = 0; a < pChain->m_pResidues[r].m_nAtom; ++a)
						atoms.Add((IntPtr)(&pChain->m_pResidues[r].m_pAtoms[a]));
				for (int a = 0; a < pChain->m_nHETAtom; ++a)
					atoms.Add((IntPtr)(&pChain->m_pHETAtoms[a]));
			}
		return atoms;
	}

	static List<IntPtr> SelectionAtoms(CSelectionDisplay* pSelection)
	{
		List<IntPtr> atoms = new List<IntPtr>();
		for (int i = 0; i < pSelection->m_nAtom; ++i)
			atoms.Add((IntPtr)pSelection->m_ppAtoms[i]);
		return atoms;
	}
}
