/*
 * Managed wrapper for one native chain, built by its model. Init wraps each native residue, which
 * builds its own atoms, and collects those atoms in residue order. It then wraps the chain's
 * HETATM atoms separately, so they appear in HETAtoms but never in Atoms. The lists exist only
 * after Init, so the filters and list getters need Init to have run first. ID, sequence and entry
 * strings are read from the native chain info on every access. Selection changes go to the native
 * chain, with an optional refresh through the owning structure.
 */
using System.Collections.Generic;
using System;

using ProteinInsightInterface;
using std;
using static Module1;

[Serializable]
unsafe partial class CDotNetChain : IChain
{
	unsafe CChainInst* m_pChainInst;

	CDotNetModel m_pModel;
	CDotNetPDB m_pPDB;

	unsafe List<IResidue> m_arrayResidues;
	unsafe List<IAtom> m_arrayAtoms;
	unsafe List<IAtom> m_arrayHETAtoms;

	public unsafe CDotNetChain(CChainInst* pChain, CDotNetModel pModel)
	{
		m_pChainInst = pChain;
		m_pModel = pModel;
		// The structure comes from the model, so the model must already hold its parent structure.
		m_pPDB = (CDotNetPDB)pModel.ParentPDB;
	}
	/// <summary>
	/// Builds the residues, then takes their atoms in order; HETATM atoms get no residue.
	/// </summary>
	public override unsafe void Init()
	{
		m_arrayResidues = new List<IResidue>();
		m_arrayAtoms = new List<IAtom>();
		m_arrayHETAtoms = new List<IAtom>();
		for (int i = 0; i < m_pChainInst->m_nResidue; ++i)
		{
			CDotNetResidue pResidue = new CDotNetResidue(&m_pChainInst->m_pResidues[i], this);
			pResidue.Init();
			m_arrayResidues.Add(pResidue);
			// Adds the residue's own atom wrappers, so the same instances are reached through both
			// the chain and the residue.
			m_arrayAtoms.AddRange(pResidue.Atoms);
		}
		for (int i = 0; i < m_pChainInst->m_nHETAtom; ++i)
		{
			// These atoms use the chain constructor, so their ParentResidue is null and their
			// structure comes from this chain.
			CDotNetAtom pAtom = new CDotNetAtom(&m_pChainInst->m_pHETAtoms[i], this);
			pAtom.Init();
			m_arrayHETAtoms.Add(pAtom);
		}
	}
	public override unsafe char ID
	{
		get
		{
			// Narrows the native chain ID to a single char.
			return (char)m_pChainInst->m_pChainInfo->m_chainID;
		}
	}
	public override unsafe string PDBID
	{
		get
		{
			return new string(getChar(m_pChainInst->m_pChainInfo->m_pentryID));
		}
	}
	public override unsafe IPDB ParentPDB
	{
		get
		{
			return m_pPDB;
		}
	}
	public override IModel ParentModel
	{
		get
		{
			return m_pModel;
		}
	}
	public override unsafe String Sequence
	{
		get
		{
			return new string(getChar(m_pChainInst->m_pChainInfo->m_sequence));
		}
	}
	/// <summary>
	/// Exact, case-sensitive name match; returns a new list, which is empty when no residue
	/// matches.
	/// </summary>
	public override unsafe List<IResidue> GetResidues(string residueName)
	{
		CDotNetResidue pResidue;

		List<IResidue> arrayResidues = new List<IResidue>();

		foreach (IResidue itResidue in m_arrayResidues)
		{
			pResidue = (CDotNetResidue)itResidue;
			if (residueName == pResidue.Name)
				arrayResidues.Add(pResidue);
		}
		return arrayResidues;
	}
	/// <summary>
	/// Searches only Atoms, so HETATM atoms are never returned here even when the name matches.
	/// </summary>
	public override unsafe List<IAtom> GetAtoms(string atomName)
	{
		CDotNetAtom pAtom;

		List<IAtom> arrayAtoms = new List<IAtom>();

		foreach (IAtom itAtom in m_arrayAtoms)
		{
			pAtom = (CDotNetAtom)itAtom;
			if (atomName == pAtom.Name)
				arrayAtoms.Add(pAtom);
		}
		return arrayAtoms;
	}
	/// <summary>
	/// Keeps the residues whose native secondary-structure code, cast to the enum, equals the
	/// requested type.
	/// </summary>
	override public unsafe List<IResidue> GetSSResidues(IResidue.ISSType type)
	{
		CDotNetResidue pResidue;

		List<IResidue> arrayResidues = new List<IResidue>();

		foreach (IResidue itResidue in m_arrayResidues)
		{
			pResidue = (CDotNetResidue)itResidue;
			if (pResidue.SSType == type)
				arrayResidues.Add(pResidue);
		}
		return arrayResidues;
	}

	override public unsafe List<IAtom> Atoms
	{
		get
		{
			return m_arrayAtoms;
		}
	}

	override public unsafe List<IAtom> HETAtoms
	{
		get
		{
			return m_arrayHETAtoms;
		}
	}

	override public unsafe List<IResidue> Residues
	{
		get
		{
			return m_arrayResidues;
		}
	}
	override public unsafe bool Select
	{
		get
		{
			return Convert.ToBoolean(m_pChainInst->m_selected);
		}
		set
		{
			SetSelect(value, true);
		}
	}
	override public unsafe void SetSelect(bool select, bool bNeedUpdate)
	{
		m_pChainInst->SetSelect(select);
		if (bNeedUpdate)
			m_pPDB.UpdateSelect();
	}

}
