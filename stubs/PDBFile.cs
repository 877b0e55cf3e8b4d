// Stand-in for the native host's structure-file loader (see README): reads a PDB-format text file
// into the native instances of Native.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.DirectX;

using ProteinInsightInterface;
using std;

static unsafe class PDBFile
{
	const string AminoAcids = "ALA:A ARG:R ASN:N ASP:D CYS:C GLN:Q GLU:E GLY:G HIS:H ILE:I LEU:L LYS:K MET:M PHE:F PRO:P SER:S THR:T TRP:W TYR:Y VAL:V";

	class Atom
	{
		public string m_name;
		public string m_residueName;
		public Vector3 m_pos;
	}

	class Residue
	{
		public string m_name;
		public int m_num;
		public char m_insertion;
		public int m_SSType = (int)IResidue.ISSType.Coil;
		public List<Atom> m_arrayAtoms = new List<Atom>();
	}

	class Chain
	{
		public char m_ID;
		public List<Residue> m_arrayResidues = new List<Residue>();
		public List<Atom> m_arrayHETAtoms = new List<Atom>();
	}

	class Model
	{
		public int m_num;
		public List<Chain> m_arrayChains = new List<Chain>();
	}

	/// <summary>
	/// A non-empty loadModel list keeps only the models it names.
	/// </summary>
	public static CPDBInst* Read(string filename, List<int> loadModel)
	{
		string entryID = "";
		List<Model> arrayModels = new List<Model>();
		List<string> arraySS = new List<string>();
		List<float[]> arrayBioUnits = new List<float[]>();
		Model model = null;
		foreach (string line in File.ReadLines(filename))
		{
			string record = line.PadRight(80);
			switch (record.Substring(0, 6).Trim())
			{
			case "HEADER":
				entryID = record.Substring(62, 4).Trim();
				break;
			case "MODEL":
				model = new Model { m_num = int.Parse(record.Substring(10, 4)) };
				arrayModels.Add(model);
				break;
			case "ENDMDL":
				model = null;
				break;
			case "HELIX":
			case "SHEET":
				arraySS.Add(record);
				break;
			case "REMARK":
				if (record.Substring(13, 5) == "BIOMT")
				{
					string[] fields = record.Substring(19).Split(' ', StringSplitOptions.RemoveEmptyEntries);
					arrayBioUnits.Add(Array.ConvertAll(fields[1..5], Number));
				}
				break;
			case "ATOM":
			case "HETATM":
				if (model == null)
				{
					model = new Model { m_num = 1 };
					arrayModels.Add(model);
				}
				Chain chain = model.m_arrayChains.Find(it => it.m_ID == record[21]);
				if (chain == null)
				{
					chain = new Chain { m_ID = record[21] };
					model.m_arrayChains.Add(chain);
				}
				Atom atom = new Atom { m_name = record.Substring(12, 4).Trim(), m_residueName = record.Substring(17, 3).Trim(),
					m_pos = new Vector3(Number(record.Substring(30, 8)), Number(record.Substring(38, 8)), Number(record.Substring(46, 8))) };
				if (record[0] == 'H')
				{
					chain.m_arrayHETAtoms.Add(atom);
					break;
				}
				int num = int.Parse(record.Substring(22, 4));
				Residue residue = chain.m_arrayResidues.Count > 0 ? chain.m_arrayResidues[^1] : null;
				if (residue == null || residue.m_num != num || residue.m_insertion != record[26])
				{
					residue = new Residue { m_name = atom.m_residueName, m_num = num, m_insertion = record[26] };
					chain.m_arrayResidues.Add(residue);
				}
				residue.m_arrayAtoms.Add(atom);
				break;
			}
		}
		if (entryID.Length == 0)
			entryID = Path.GetFileNameWithoutExtension(filename);
		if (loadModel.Count > 0)
			arrayModels.RemoveAll(it => !loadModel.Contains(it.m_num));
		foreach (string record in arraySS)
			SetSSType(arrayModels, record);

		CPDBInst* pPDB = Host.Alloc<CPDBInst>(1);
		CPDBInfo* pInfo = pPDB->m_pPDBInfo = Host.Alloc<CPDBInfo>(1);
		pInfo->pentryID = Host.Str(entryID);
		pInfo->pfilename = Host.Str(filename);
		pInfo->m_BioUnits._Myfirst = Host.Alloc<BioUnit>(arrayBioUnits.Count);
		pInfo->m_BioUnits._Mylast = pInfo->m_BioUnits._Myfirst + arrayBioUnits.Count;
		for (int i = 0; i < arrayBioUnits.Count; ++i)
			for (int j = 0; j < 4; ++j)
				pInfo->m_BioUnits._Myfirst[i].m_row[j] = arrayBioUnits[i][j];
		pPDB->m_nModel = arrayModels.Count;
		pPDB->m_pModels = Host.Alloc<CModelInst>(arrayModels.Count);
		for (int m = 0; m < arrayModels.Count; ++m)
		{
			CModelInst* pModel = &pPDB->m_pModels[m];
			pModel->m_num = arrayModels[m].m_num;
			pModel->m_nChain = arrayModels[m].m_arrayChains.Count;
			pModel->m_pChains = Host.Alloc<CChainInst>(pModel->m_nChain);
			for (int c = 0; c < pModel->m_nChain; ++c)
				MakeChain(&pModel->m_pChains[c], arrayModels[m].m_arrayChains[c], pInfo->pentryID);
		}
		return pPDB;
	}

	static void MakeChain(CChainInst* pChain, Chain chain, sbyte* pentryID)
	{
		string sequence = "";
		pChain->m_nResidue = chain.m_arrayResidues.Count;
		pChain->m_pResidues = Host.Alloc<CResidueInst>(pChain->m_nResidue);
		for (int r = 0; r < pChain->m_nResidue; ++r)
		{
			Residue residue = chain.m_arrayResidues[r];
			CResidueInst* pResidue = &pChain->m_pResidues[r];
			pResidue->m_pResidueInfo = MakeResidueInfo(residue.m_name);
			pResidue->m_SSType = residue.m_SSType;
			MakeAtoms(&pResidue->m_pAtoms, &pResidue->m_nAtom, residue.m_arrayAtoms);
			sequence += OneChar(residue.m_name);
		}
		MakeAtoms(&pChain->m_pHETAtoms, &pChain->m_nHETAtom, chain.m_arrayHETAtoms);
		pChain->m_pChainInfo = Host.Alloc<CChainInfo>(1);
		pChain->m_pChainInfo->m_pentryID = pentryID;
		pChain->m_pChainInfo->m_sequence = Host.Str(sequence);
		pChain->m_pChainInfo->m_chainID = (sbyte)chain.m_ID;
	}

	static void MakeAtoms(CAtomInst** ppAtoms, int* pnAtom, List<Atom> arrayAtoms)
	{
		*pnAtom = arrayAtoms.Count;
		*ppAtoms = Host.Alloc<CAtomInst>(arrayAtoms.Count);
		for (int a = 0; a < arrayAtoms.Count; ++a)
		{
			CAtomInst* pAtom = &(*ppAtoms)[a];
			pAtom->m_pResidueInfo = MakeResidueInfo(arrayAtoms[a].m_residueName);
			pAtom->m_pAtomInfo = Host.Alloc<CAtomInfo>(1);
			SetName(&pAtom->m_pAtomInfo->name, arrayAtoms[a].m_name);
			pAtom->m_pos = arrayAtoms[a].m_pos;
		}
	}

	static CResidueInfo* MakeResidueInfo(string name)
	{
		CResidueInfo* pInfo = Host.Alloc<CResidueInfo>(1);
		SetName(&pInfo->name, name);
		SetName(&pInfo->oneChar, OneChar(name));
		return pInfo;
	}

	static void SetName(CName* pName, string name)
	{
		for (int i = 0; i < name.Length && i < 7; ++i)
			pName->data[i] = (sbyte)name[i];
	}

	/// <summary>
	/// The standard code of the 20 amino acids, X for anything else.
	/// </summary>
	static string OneChar(string residueName)
	{
		int index = residueName.Length == 3 ? AminoAcids.IndexOf(residueName + ":") : -1;
		return index < 0 ? "X" : AminoAcids.Substring(index + 4, 1);
	}

	/// <summary>
	/// Marks the residues that a HELIX or SHEET range covers, in every model.
	/// </summary>
	static void SetSSType(List<Model> arrayModels, string record)
	{
		bool bHelix = record.StartsWith("HELIX");
		char chainID = bHelix ? record[19] : record[21];
		int start = int.Parse(bHelix ? record.Substring(21, 4) : record.Substring(22, 4));
		int end = int.Parse(record.Substring(33, 4));
		foreach (Model model in arrayModels)
			foreach (Chain chain in model.m_arrayChains)
				if (chain.m_ID == chainID)
					foreach (Residue residue in chain.m_arrayResidues)
						if (residue.m_num >= start && residue.m_num <= end)
							residue.m_SSType = (int)(bHelix ? IResidue.ISSType.Helix : IResidue.ISSType.Sheet);
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
