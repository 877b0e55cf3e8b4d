/*
 * Managed wrapper for one native model of a loaded structure. Init wraps and initializes each
 * native chain in order, which in turn builds residues and atoms. Lookups compare the
 * single-character chain ID. GetChain returns the first match or null. GetChains walks an ID
 * string and adds every match for each character. Selection is written to the native model, with
 * an optional refresh through the parent structure.
 */
using System.Collections.Generic;
using Microsoft.DirectX;
using System;
using System.Runtime.InteropServices;

using ProteinInsightInterface;
using std;

[Serializable]
partial class CDotNetModel : IModel
{
	unsafe CModelInst* m_pModelInst;

	unsafe List<IChain> m_arrayListChains;
	CDotNetPDB m_pPDB;

	public unsafe CDotNetModel(CModelInst* pModel, CDotNetPDB pdb)
	{
		m_pModelInst = pModel;
		m_pPDB = pdb;
	}
	override public unsafe void Init()
	{
		m_arrayListChains = new List<IChain>();
		for (int i = 0; i < m_pModelInst->m_nChain; ++i)
		{
			CDotNetChain pChain = new CDotNetChain(&m_pModelInst->m_pChains[i], this);
			pChain.Init();
			m_arrayListChains.Add(pChain);
		}
	}
	/// <summary>
	/// The MODEL serial of the file, 1 when it has no MODEL records.
	/// </summary>
	override public unsafe int Num
	{
		get
		{
			return m_pModelInst->m_num;
		}
	}
	override public IPDB ParentPDB
	{
		get
		{
			return m_pPDB;
		}
	}
	override public unsafe List<IChain> Chains
	{
		get
		{
			return m_arrayListChains;
		}
	}
	/// <summary>
	/// The char is marshalled as a 16-bit unsigned value; a linear scan returns the first chain
	/// with that ID.
	/// </summary>
	override public unsafe IChain GetChain([MarshalAs(UnmanagedType.U2)] Char chainID)
	{
		CDotNetChain pChain;
		foreach (IChain itChain in m_arrayListChains)
		{
			pChain = (CDotNetChain)itChain;
			if (pChain.ID == chainID)
				return pChain;
		}
		return null;
	}
	/// <summary>
	/// Example: "AB" yields the matches for A, then those for B; "AA" adds the same chain twice; an
	/// empty string gives an empty list; chainID must not be null.
	/// </summary>
	override public List<IChain> GetChains(string chainID)
	{
		CDotNetChain pChain;

		List<IChain> arrayChains = new List<IChain>(chainID.Length);

		for (int i = 0; i < chainID.Length; ++i)
		{
			foreach (IChain itChain in m_arrayListChains)
			{
				pChain = (CDotNetChain)itChain;
				if (pChain.ID == chainID[i])
					arrayChains.Add(pChain);
			}
		}
		return arrayChains;
	}
	override public unsafe bool Select
	{
		get
		{
			return Convert.ToBoolean(m_pModelInst->m_selected);
		}
		set
		{
			SetSelect(value, true);
		}
	}
	override public unsafe void SetSelect(bool select, bool bNeedUpdate)
	{
		m_pModelInst->SetSelect(select);
		if (bNeedUpdate)
			m_pPDB.UpdateSelect();
	}

}
