/*
 * Managed wrapper around one native atom that reads its name, residue name and selection flag
 * through the unmanaged pointer on each access. The parent residue, chain and structure are fixed
 * at construction. An atom built from a chain, as HETATM atoms are, has no residue. An atom built
 * from a residue takes its chain and structure from that residue. Selection writes go straight to
 * the native atom and, unless deferred, ask the owning structure to refresh.
 */
using System;

using ProteinInsightInterface;
using std;
using static Module1;

[Serializable]
partial class CDotNetAtom : IAtom
{
	CDotNetResidue m_pResidue;
	CDotNetChain m_pChain;
	CDotNetPDB m_pPDB;

	unsafe CAtomInst* m_pAtomInst;

	public unsafe CDotNetAtom(CAtomInst* pAtom, CDotNetChain pChain)
	{
		m_pAtomInst = pAtom;
		m_pResidue = null;
		m_pChain = pChain;
		// Casts the chain's parent to CDotNetPDB, so the chain must belong to one of these
		// structure wrappers.
		m_pPDB = (CDotNetPDB)pChain.ParentPDB;
	}
	public unsafe CDotNetAtom(CAtomInst* pAtom, CDotNetResidue pResidue)
	{
		m_pAtomInst = pAtom;
		m_pResidue = pResidue;
		if(pResidue != null)
		{
			m_pChain = (CDotNetChain)pResidue.ParentChain;
			m_pPDB = (CDotNetPDB)pResidue.ParentPDB;
		}
		else
		{
			m_pChain = null;
			m_pPDB = null;
		}
	}
	public override void Init(){}

	override public unsafe String Name
	{
		get
		{
			return new string(getChar(m_pAtomInst->m_pAtomInfo->name.data));
		}
	}

	override public unsafe String ResidueName
	{
		get
		{
			return new string(getChar( m_pAtomInst->m_pResidueInfo->name.data ));
		}
	}
	override public IResidue ParentResidue
	{
		get
		{
			return m_pResidue;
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
	override public unsafe bool Select
	{
		get
		{
			// Convert.ToBoolean turns the native flag into a bool, with nonzero read as true.
			return Convert.ToBoolean(m_pAtomInst->m_selected);
		}
		set
		{
			this.SetSelect(value, true);
		}
	}
	/// <summary>
	/// bNeedUpdate false leaves the redraw to a later UpdateSelect.
	/// </summary>
	override public unsafe void SetSelect(bool select, bool bNeedUpdate)
	{
		m_pAtomInst->SetSelect(select);
		if (bNeedUpdate)
			m_pPDB.UpdateSelect();
	}
	/// <summary>
	/// Exposes the native pointer so the selection wrapper can match its display atoms back to this
	/// wrapper.
	/// </summary>
	public unsafe CAtomInst* GetUnManagedAtom()
	{
		return m_pAtomInst;
	}
}
