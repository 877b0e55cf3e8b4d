/*
 * Managed wrapper for one native residue, created by its chain. Init wraps each native atom with
 * this residue as parent. It also records five atoms by exact name into fixed slots, which the
 * AtomN to AtomO getters read. The name, one-letter code and secondary-structure type are read
 * through the native pointer on each access. Selection is written to the native residue, with an
 * optional refresh through the structure.
 */
using System.Collections.Generic;
using Microsoft.DirectX;
using System;

using ProteinInsightInterface;
using std;
using static Module1;

[Serializable]
partial class CDotNetResidue : IResidue
{
	List<IAtom> m_arrayAtoms;
	CDotNetAtom[] m_arrayAtomSpecial;
	unsafe CResidueInst* m_pResidueInst;

	CDotNetChain m_pChain;
	CDotNetPDB m_pPDB;

	public unsafe CDotNetResidue(CResidueInst* pResidueInst, CDotNetChain pChain)
	{
		m_pResidueInst = pResidueInst;
		m_pChain = pChain;
		m_pPDB = (CDotNetPDB)pChain.ParentPDB;
	}
	/// <summary>
	/// Builds the atoms and fills the N, Ca, Cb, C and O slots by atom name.
	/// </summary>
	override public unsafe void Init()
	{
		m_arrayAtoms = new List<IAtom>();
		m_arrayAtomSpecial = new CDotNetAtom[5];
		for (int i = 0; i < m_pResidueInst->m_nAtom; ++i)
		{
			CDotNetAtom pAtom = new CDotNetAtom(&m_pResidueInst->m_pAtoms[i], this);
			pAtom.Init();
			m_arrayAtoms.Add(pAtom);
			// IndexOf gives the slot, and a name outside the list gives -1 and is skipped. Only
			// the first atom with a given name fills its slot, so if two CA atoms occur, the
			// earlier one wins. A residue with no CB keeps a null slot, so AtomCb returns null.
			int iSpecial = Array.IndexOf(s_atomSpecialNames, pAtom.Name);
			if (iSpecial >= 0 && m_arrayAtomSpecial[iSpecial] == null)
				m_arrayAtomSpecial[iSpecial] = pAtom;
		}
	}
	/// <summary>
	/// The order here fixes the slot index each getter reads: N is 0, CA 1, CB 2, C 3 and O 4.
	/// </summary>
	static readonly string[] s_atomSpecialNames = { "N", "CA", "CB", "C", "O" };

	override public unsafe String Name
	{
		get
		{
			return new string(getChar(m_pResidueInst->m_pResidueInfo->name.data));
		}
	}
	override public unsafe IResidue.ISSType SSType
	{
		get
		{
			// Casts the native code straight to the enum, so the two numberings must line up.
			return (IResidue.ISSType)m_pResidueInst->m_SSType;
		}
	}
	override public unsafe String NameOneChar
	{
		get
		{
			return new string( getChar( m_pResidueInst->m_pResidueInfo->oneChar.data ) );
		}
	}
	override public IAtom AtomN
	{
		get
		{
			return m_arrayAtomSpecial[0];
		}
	}
	override public IAtom AtomCa
	{
		get
		{
			return m_arrayAtomSpecial[1];
		}
	}
	override public IAtom AtomCb
	{
		get
		{
			return m_arrayAtomSpecial[2];
		}
	}
	override public IAtom AtomC
	{
		get
		{
			return m_arrayAtomSpecial[3];
		}
	}
	override public IAtom AtomO
	{
		get
		{
			return m_arrayAtomSpecial[4];
		}
	}
	override public IChain ParentChain
	{
		get
		{
			return m_pChain;
		}
	}
	override public IPDB ParentPDB
	{
		get
		{
			return m_pPDB;
		}
	}
	override public List<IAtom> Atoms
	{
		get
		{
			return m_arrayAtoms;
		}
	}
	override public unsafe bool Select
	{
		get
		{
			return Convert.ToBoolean(m_pResidueInst->m_selected);
		}
		set
		{
			this.SetSelect(value, true);
		}
	}
	override public unsafe void SetSelect(bool select, bool bNeedUpdate)
	{
		m_pResidueInst->SetSelect(select);
		if (bNeedUpdate)
			m_pPDB.UpdateSelect();
	}
	/// <summary>
	/// Exposes the native residue pointer for code that works on the unmanaged side.
	/// </summary>
	public unsafe CResidueInst* GetUnManagedResidue()
	{
		return m_pResidueInst;
	}
}
