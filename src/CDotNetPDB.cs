/*
 * Managed wrapper for one loaded structure and the hub for its models and chains. Init wraps each
 * native model, which builds chains, residues and atoms, and gathers every chain into one flat
 * list. The viewing actions (bio unit, centering, moving) first make this structure the renderer's
 * active one. They then send a command to the active view or call the renderer, and pump messages
 * before returning. Selection changes made anywhere below this structure refresh through
 * UpdateSelect, which hands off to the owning ProteinInsight object.
 */
using System.Collections.Generic;
using Microsoft.DirectX;
using System;
using System.Runtime.InteropServices;

using ProteinInsightInterface;
using std;
using static Module1;

[Serializable]
partial class CDotNetPDB : IPDB
{
	/// <summary>
	/// Win32 WM_COMMAND value used with SendMessageA; the two IDs below are the command identifiers
	/// sent with it.
	/// </summary>
	const uint WM_COMMAND = 0x0111;
	const uint ID_DISPLAY_BIOUNIT = 40470;
	const uint ID_TOP_MOVECENTER = 40417;

	public bool m_bUsed;

	unsafe CPDBInst* m_pPDBInst;

	CDotNetProteinInsight m_pDotNetProteinVista;

	unsafe List<IModel> m_arrayListModels;
	unsafe List<IChain> m_arrayListChains;

	public unsafe CDotNetPDB(CPDBInst* pPDBInst, CDotNetProteinInsight proteinVista)
	{
		m_pDotNetProteinVista = proteinVista;
		m_pPDBInst = pPDBInst;
	}
	/// <summary>
	/// Chains lists the chains of every model, model by model.
	/// </summary>
	override public unsafe void Init()
	{
		m_arrayListModels = new List<IModel>();
		m_arrayListChains = new List<IChain>();
		for (int i = 0; i < m_pPDBInst->m_nModel; ++i)
		{
			CDotNetModel pModel = new CDotNetModel(&m_pPDBInst->m_pModels[i], this);
			pModel.Init();
			m_arrayListModels.Add(pModel);
			m_arrayListChains.AddRange(pModel.Chains);
		}
	}
	/// <summary>
	/// Setting true makes this the view's active structure; false changes nothing.
	/// </summary>
	public unsafe bool Active
	{
		set
		{
			CProteinVistaRenderer* pViewRenderer = GetProteinVistaRenderer();
			if (value && pViewRenderer != null)
				pViewRenderer->SetActivePDB(m_pPDBInst);
		}
	}
	override public unsafe string ID
	{
		get
		{
			return new string(getChar(m_pPDBInst->m_pPDBInfo->pentryID));
		}
	}
	override public unsafe string Filename
	{
		get
		{
			return new string(getChar(m_pPDBInst->m_pPDBInfo->pfilename));
		}
	}
	override public unsafe List<IChain> Chains
	{
		get
		{
			return m_arrayListChains;
		}
	}
	override public unsafe List<IModel> Models
	{
		get
		{
			return m_arrayListModels;
		}
	}
	override public unsafe void ShowBioUnit()
	{
		this.Active = true;

		CProteinVistaRenderer* pViewRenderer;

		// SendMessageA sends the command to the active view window and waits for it; nothing is
		// sent when there is no active view.
		CView* pView = GetActiveView();
		if (pView != null)
			SendMessageA(pView->m_hWnd, WM_COMMAND, ID_DISPLAY_BIOUNIT, 0);
		// Reinitializes the owning ProteinInsight object after the view has handled the command.
		m_pDotNetProteinVista.Init();
		pViewRenderer = GetProteinVistaRenderer();
		if( pViewRenderer != null )
			pViewRenderer->OnMouseStop();

		PumpMessage();
		MessagePump();
	}
	override public unsafe bool IsBioUnit
	{
		get
		{
			// The native vector counts as empty when its last pointer equals its first; any entry
			// means IsBioUnit is true.
			BioUnitList* biounits = &m_pPDBInst->m_pPDBInfo->m_BioUnits;
			return (biounits->_Mylast - biounits->_Myfirst) != 0;
		}
	}
	override public unsafe void MoveCenter() 
	{
		this.Active = true;
		CProteinVistaRenderer* pViewRenderer;

		CView* pView = GetActiveView();
		// Sends the same center command that the selection wrapper uses, after this structure has
		// been made active.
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
		// Makes this structure active so the renderer's Move acts on it; with no renderer, only
		// the message pump runs.
		this.Active = true;
		CProteinVistaRenderer* pViewRenderer = GetProteinVistaRenderer();
		if (pViewRenderer != null)
			pViewRenderer->Move(x, y, z);
		PumpMessage();
	}
	/// <summary>
	/// Models form the outer loop and characters the inner one. For "AB" with two models, the order
	/// is model 1's A, model 1's B, model 2's A, model 2's B. Each model adds at most its first
	/// match per character, and null results are skipped.
	/// </summary>
	override public List<IChain> GetChains(String chainID)
	{
		CDotNetChain pChain;

		List<IChain> arrayChains = new List<IChain>(m_arrayListModels.Count);

		foreach (IModel itModel in m_arrayListModels)
		{
			for (int i = 0; i < chainID.Length; ++i)
			{
				pChain = (CDotNetChain)itModel.GetChain(chainID[i]);
				if (pChain != null)
					arrayChains.Add(pChain);
			}
		}
		return arrayChains;
	}
	/// <summary>
	/// Returns a list because the same chain ID can occur once in each model.
	/// </summary>
	override public List<IChain> GetChain([MarshalAs(UnmanagedType.U2)] Char chainID)
	{
		string strChainID = new string(chainID, 1);

		return GetChains(strChainID);
	}
	/// <summary>
	/// Linear search by model number; returns null when no model matches.
	/// </summary>
	override public IModel GetModel(int modelNum)
	{
		CDotNetModel pModel;
		foreach (IModel itModel in m_arrayListModels)
		{
			pModel = (CDotNetModel)itModel;
			if (pModel.Num == modelNum)
				return pModel;
		}
		return null;
	}
	override public unsafe bool Select
	{
		get
		{
			return Convert.ToBoolean(m_pPDBInst->m_selected);
		}
		set
		{
			SetSelect(value, true);
		}
	}
	override public unsafe void SetSelect(bool select, bool bNeedUpdate)
	{
		m_pPDBInst->SetSelect(select);
		if (bNeedUpdate)
			UpdateSelect();
	}
	public void UpdateSelect()
	{
		m_pDotNetProteinVista.UpdateSelect();
	}
	/// <summary>
	/// Exposes the native structure pointer for code that works on the unmanaged side.
	/// </summary>
	public unsafe CPDBInst* GetPDB()
	{
		return m_pPDBInst;
	}
}
