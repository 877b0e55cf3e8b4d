// Stand-in for the native host's functions that the bridge calls (see README): each does the plain
// work HOST.md gives it on the state that Host keeps.
using System;
using System.Collections.Generic;
using System.Diagnostics;

using ATL;
using std;

unsafe static class Module1
{
	public static CProteinVistaRenderer* GetProteinVistaRenderer()
	{
		return Host.s_pRenderer;
	}
	public static CView* GetActiveView()
	{
		return Host.s_pView;
	}
	public static int SendMessageA(int hWnd, uint msg, uint wParam, int lParam)
	{
		Host.Record("SendMessageA", hWnd, msg, wParam);
		Host.SendMessage(hWnd, msg, wParam);
		return 0;
	}
	public static int GetParent(int hWnd)
	{
		return Host.s_pView != null && hWnd == Host.s_pView->m_hWnd ? Host.s_pFrame->m_hWnd : 0;
	}
	public static CFrameWnd* bzp(int hWnd)
	{
		return Host.s_pFrame != null && hWnd == Host.s_pFrame->m_hWnd ? Host.s_pFrame : null;
	}
	/// <summary>
	/// The stand-in's messages run when they are sent, so nothing is left pending.
	/// </summary>
	public static void PumpMessage()
	{
	}
	public static void MessagePump()
	{
	}
	/// <summary>
	/// Milliseconds from a clock finer than the system tick, so a wait is never cut short.
	/// </summary>
	public static uint GetTickCount()
	{
		return (uint)(Stopwatch.GetTimestamp() / (Stopwatch.Frequency / 1000));
	}
	public static void OpenDocumentFile(string filename, List<int> loadModel, string centralVP)
	{
		Host.Record("OpenDocumentFile", filename, centralVP);
		Host.Load(filename, loadModel, false);
	}
	public static void AddPDB(CProteinVistaView* pView, string filename, List<int> loadModel, string centralVP)
	{
		Host.Record("AddPDB", filename, centralVP);
		Host.Load(filename, loadModel, true);
	}
	public static void bzs(CProteinVistaView* pView, int iPDB)
	{
		Host.Record("bzs", iPDB);
		Host.ClosePDB(iPDB);
	}
	public static void caw(CD3DApplication* pApp)
	{
		Host.Record("caw");
	}
	public static void cae(CProteinVistaRenderer* pRender)
	{
		Host.Record("cae");
	}
	public static void cai(CProteinVistaRenderer* pRender)
	{
		Host.Record("cai");
	}
	public static void bzu(CProteinVistaRenderer* pRender)
	{
		Host.Record("bzu");
	}
	public static void bzx(CProteinVistaRenderer* pRender)
	{
		Host.Record("bzx");
	}
	public static void caj(CProteinVistaRenderer* pRender)
	{
		Host.Record("caj");
	}
	public static void cax(int hApp)
	{
		Host.Record("cax", hApp);
	}
	public static void caa(CProteinVistaRenderer* pRender)
	{
		Host.Record("caa");
	}
	public static void caa(CProteinVistaRenderer* pRender, ViewTarget* pTarget, float time)
	{
		pRender->ViewAll(pTarget, time);
	}
	public static void caa(CProteinVistaRenderer* pRender, CResidueInst* pResidue, float time)
	{
		List<IntPtr> atoms = new List<IntPtr>();
		for (int i = 0; i < pResidue->m_nAtom; ++i)
			atoms.Add((IntPtr)(&pResidue->m_pAtoms[i]));
		Host.Aim(Host.Sphere(atoms));
	}
	public static void caa(CProteinVistaRenderer* pRender, CAtomInst* pAtom, float time)
	{
		Host.Aim(Host.Sphere(new List<IntPtr> { (IntPtr)pAtom }));
	}
	public static void bzv(CProteinVistaRenderer* pRender)
	{
		Host.Aim(pRender->m_boundingSphere);
	}
	public static void bzy(CProteinVistaRenderer* pRender)
	{
		pRender->m_vEyePt = Host.s_vEyeOpened;
	}
	public static void bzw(CProteinVistaRenderer* pRender, int index)
	{
		pRender->Light_AutoRadius(index);
	}
	public static byte* AfxGetModuleState()
	{
		return Host.s_pModuleState;
	}
	/// <summary>
	/// The string that the handle plus field offset names.
	/// </summary>
	public static sbyte* byr(int hString)
	{
		return (sbyte*)Host.s_strings[hString];
	}
	/// <summary>
	/// True when that string is empty.
	/// </summary>
	public static bool bzh(int hString)
	{
		return *byr(hString) == 0;
	}
	public static void byt(Handle* target, Handle* source)
	{
		*(int*)target = *(int*)source;
	}
	public static void byu(Handle* handle)
	{
		*(int*)handle = 0;
	}
	public static sbyte* getChar(sbyte* pString)
	{
		return pString;
	}
}
