/*
 * Checks loading and browsing: a fresh workspace, opening all models or only listed ones, adding
 * and closing structures, and walking from a structure down to its atoms by index, number, ID,
 * name and secondary structure. The lookups by unknown or repeated names show which ones return
 * null, which return an empty list, and which repeat matches.
 */
using System.Collections.Generic;
using System.Linq;

using ProteinInsightInterface;
using Xunit;

public class StructureTests
{
	[Fact]
	public void StartGivesAnEmptyWorkspaceWithItsScene()
	{
		IProteinInsight proteinInsight = Host.Start();

		Assert.Empty(proteinInsight.PDBs);
		Assert.Empty(proteinInsight.VPs);
		IPropertyScene scene = proteinInsight.Property;
		Assert.Equal(2, scene.Lights.Length);
		// Each light shares its shadow object with the global shadow's entry at the same index, so
		// changing one changes the other.
		Assert.Same(scene.GlobalShadow.LightShadows[0], scene.Lights[0].LightShadow);
		Assert.Same(scene.GlobalShadow.LightShadows[1], scene.Lights[1].LightShadow);
		Assert.NotNull(scene.Camera);
		Assert.NotNull(proteinInsight.Movie);
		Assert.NotNull(proteinInsight.Utility);
		Assert.NotNull(proteinInsight.Directory);
	}

	[Fact]
	public void OpenReadsTheFileOrOnlyTheListedModels()
	{
		IProteinInsight proteinInsight = Sample.Open();

		IPDB pdb = Assert.Single(proteinInsight.PDBs);
		Assert.Equal("1TST", pdb.ID);
		Assert.Equal(Sample.File, pdb.Filename);
		Assert.Equal(new[] { 1, 2 }, pdb.Models.Select(model => model.Num));
		// Chains of a structure are flattened across models in model order, giving A and B from
		// model 1 and then from model 2.
		Assert.Equal("ABAB", string.Concat(pdb.Chains.Select(chain => chain.ID)));

		// Open replaces the current document. Listing model 2 loads only that model, so one
		// structure with one model remains.
		Assert.True(proteinInsight.Open(Sample.File, new List<int> { 2 }));
		Assert.Equal(2, Assert.Single(Assert.Single(proteinInsight.PDBs).Models).Num);
		Assert.False(proteinInsight.Open("missing.pdb"));
	}

	[Fact]
	public void BrowsingReachesChainsResiduesAndAtoms()
	{
		IPDB pdb = Sample.Open().PDBs[0];
		// GetModel takes the model number from the file, not a list index.
		IModel model = pdb.GetModel(1);
		IChain chain = model.GetChain('A');

		Assert.Equal('A', chain.ID);
		Assert.Equal("1TST", chain.PDBID);
		Assert.Equal("AGS", chain.Sequence);
		// The sequence uses one letter per residue: K for LYS, V for VAL and X for UNK.
		Assert.Equal("KVX", model.GetChain('B').Sequence);
		Assert.Same(model, chain.ParentModel);
		Assert.Same(pdb, chain.ParentPDB);
		IResidue alanine = chain.Residues[0];
		Assert.Equal(("ALA", "A"), (alanine.Name, alanine.NameOneChar));
		Assert.Equal(new[] { "N", "CA", "CB", "C", "O" }, new[] { alanine.AtomN, alanine.AtomCa, alanine.AtomCb, alanine.AtomC, alanine.AtomO }.Select(atom => atom.Name));
		// GLY has no CB atom, so its CB accessor is null.
		Assert.Null(chain.Residues[1].AtomCb);
		IAtom atom = alanine.Atoms[1];
		Assert.Equal("ALA", atom.ResidueName);
		Assert.Same(alanine, atom.ParentResidue);
		Assert.Same(chain, atom.ParentChain);
		Assert.Same(pdb, atom.ParentPDB);
		// Chain A has 15 standard atoms: ALA has 5, GLY 4 and SER 6.
		Assert.Equal(15, chain.Atoms.Count);
		IAtom water = Assert.Single(chain.HETAtoms);
		Assert.Equal(("O", "HOH"), (water.Name, water.ResidueName));
		// A HETATM atom belongs to a chain but to no residue.
		Assert.Null(water.ParentResidue);
		Assert.Same(chain, water.ParentChain);

		Assert.Equal(new[] { "ALA", "GLY" }, chain.GetSSResidues(IResidue.ISSType.Helix).Select(residue => residue.Name));
		// SER lies outside the helix 1-2 and the sheet, so it counts as coil.
		Assert.Equal(new[] { "SER" }, chain.GetSSResidues(IResidue.ISSType.Coil).Select(residue => residue.Name));
		Assert.Equal(new[] { "LYS", "VAL" }, model.GetChain('B').GetSSResidues(IResidue.ISSType.Sheet).Select(residue => residue.Name));
		Assert.Empty(chain.GetSSResidues(IResidue.ISSType.Sheet));
		Assert.Same(chain.Residues[1], Assert.Single(chain.GetResidues("GLY")));
	}

	[Fact]
	public void UnknownNamesGiveNullOrEmptyAndRepeatsRepeat()
	{
		IPDB pdb = Sample.Open().PDBs[0];
		IModel model = pdb.Models[0];
		IChain chain = model.Chains[0];

		// The sample has only models 1 and 2.
		Assert.Null(pdb.GetModel(3));
		// A model's GetChain gives null for an unknown ID, while the structure's GetChain gives an
		// empty list.
		Assert.Null(model.GetChain('Z'));
		Assert.Empty(pdb.GetChain('Z'));
		// Residue names are matched case-sensitively.
		Assert.Empty(chain.GetResidues("ala"));
		Assert.Empty(chain.GetAtoms("XX"));
		// GetChains matches each character separately, so a repeated ID gives the same chain
		// twice.
		Assert.Equal(new[] { chain, chain }, model.GetChains("AA"));
		// One chain A and one chain B in each of the two models.
		Assert.Equal("ABAB", string.Concat(pdb.GetChains("AB").Select(it => it.ID)));
		// The water's O is a HETATM atom, so only the residues' three O atoms match.
		Assert.Equal(new[] { "ALA", "GLY", "SER" }, chain.GetAtoms("O").Select(atom => atom.ResidueName));
	}

	[Fact]
	public void AddPDBAddsAndClosePDBDrops()
	{
		IProteinInsight proteinInsight = Host.Start();

		// With no document open, adding opens one.
		Assert.True(proteinInsight.AddPDB(Sample.File));
		// Only model 1 of the second copy is loaded.
		Assert.True(proteinInsight.AddPDB(Sample.File, new List<int> { 1 }));
		// A missing file returns false and adds nothing, leaving the two structures.
		Assert.False(proteinInsight.AddPDB("missing.pdb"));
		Assert.Equal(2, proteinInsight.PDBs.Count);
		IPDB second = proteinInsight.PDBs[1];
		Assert.Single(second.Models);

		// Closing the first structure leaves the second as the only one.
		Assert.True(proteinInsight.ClosePDB(proteinInsight.PDBs[0]));
		Assert.Same(second, Assert.Single(proteinInsight.PDBs));
	}
}
