/*
 * Checks selection and VP handling: selection spreading from a part to its children, each AddVP
 * overload and the atoms it collects, moving and centring a structure or VP, and bio-unit
 * detection. Most checks compare whole atom sequences in order, so the order in which the code
 * collects atoms matters as much as which atoms it collects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.DirectX;

using ProteinInsightInterface;
using Xunit;
using Style = ProteinInsightInterface.IProteinInsight.IDisplayStyle;

public class SelectionTests
{
	/// <summary>
	/// Puts standard atoms before the HETATM atoms. That is the order a VP keeps, so expected
	/// sequences built with it compare equal element by element.
	/// </summary>
	static IEnumerable<IAtom> AtomsOf(IChain chain)
	{
		return chain.Atoms.Concat(chain.HETAtoms);
	}

	[Fact]
	public void SelectingAPartSelectsItsChildrenAndClearingAllClearsAll()
	{
		IProteinInsight proteinInsight = Sample.Open();
		IPDB pdb = proteinInsight.PDBs[0];
		IChain chain = pdb.Models[0].Chains[0];

		// The false second argument selects the atom without an update. Only that atom changes;
		// its siblings do not.
		chain.Residues[0].Atoms[0].SetSelect(true, false);
		Assert.True(chain.Residues[0].Atoms[0].Select);
		Assert.False(chain.Residues[0].Atoms[1].Select);
		chain.Residues[1].SetSelect(true, false);
		Assert.All(chain.Residues[1].Atoms, atom => Assert.True(atom.Select));
		// Without an update nothing reaches the renderer yet.
		Assert.DoesNotContain("cae", Host.Calls);

		// Setting the Select property, unlike SetSelect with false, also sends the update to the
		// renderer.
		pdb.Models[1].Chains[1].Select = true;
		Assert.All(pdb.Models[1].Chains[1].Residues, residue => Assert.True(residue.Select));
		Assert.Contains("cae", Host.Calls);
		pdb.Models[0].SetSelect(true, false);
		Assert.All(AtomsOf(pdb.Models[0].Chains[1]), atom => Assert.True(atom.Select));
		pdb.SetSelect(true, false);
		Assert.True(pdb.Select);
		Assert.All(pdb.Chains.SelectMany(AtomsOf), atom => Assert.True(atom.Select));

		// Clearing from the workspace root with an update reaches every structure, model and atom,
		// and ends with the update call followed by the redraw call.
		proteinInsight.SetSelect(false, true);
		Assert.False(pdb.Select);
		Assert.All(pdb.Models, model => Assert.False(model.Select));
		Assert.All(pdb.Chains.SelectMany(AtomsOf), atom => Assert.False(atom.Select));
		Assert.Equal(new[] { "cae", "caw" }, Host.Calls.Skip(Host.Calls.Count - 2));
	}

	[Fact]
	public void EachAddVPOverloadMakesAVPOfExactlyItsItems()
	{
		IProteinInsight proteinInsight = Sample.Open();
		IPDB pdb = proteinInsight.PDBs[0];
		IModel model = pdb.Models[0];
		IChain chain = model.Chains[0];
		IResidue residue = chain.Residues[0];
		IAtom water = chain.HETAtoms[0];
		// Each case pairs one AddVP overload with the atoms the VP should hold, in order. The
		// water is passed before ALA N but is expected after it, so a VP orders standard atoms
		// ahead of HETATM atoms whatever the input order is. GLY and SER expect
		// chain.Atoms.Skip(5) because ALA's five atoms come first in the chain's 15.
		var cases = new (Func<Style, IVP> addVP, IEnumerable<IAtom> atoms)[]
		{
			(style => proteinInsight.AddVP(residue.Atoms[1], style), new[] { residue.Atoms[1] }),
			(style => proteinInsight.AddVP(new List<IAtom> { water, residue.Atoms[0] }, style), new[] { residue.Atoms[0], water }),
			(style => proteinInsight.AddVP(residue, style), residue.Atoms),
			(style => proteinInsight.AddVP(chain.Residues.GetRange(1, 2), style), chain.Atoms.Skip(5)),
			(style => proteinInsight.AddVP(chain, style), AtomsOf(chain)),
			(style => proteinInsight.AddVP(model.Chains, style), model.Chains.SelectMany(AtomsOf)),
			(style => proteinInsight.AddVP(model, style), model.Chains.SelectMany(AtomsOf)),
			(style => proteinInsight.AddVP(pdb.Models, style), pdb.Chains.SelectMany(AtomsOf)),
			(style => proteinInsight.AddVP(pdb, style), pdb.Chains.SelectMany(AtomsOf)),
			(style => proteinInsight.AddVP(proteinInsight.PDBs, style), pdb.Chains.SelectMany(AtomsOf)),
		};
		for (int i = 0; i < cases.Length; ++i)
		{
			// Cycles through enum values 0 to 5, so case 6 goes back to style 0 and every style is
			// used.
			Style style = (Style)(i % 6);
			IVP vp = cases[i].addVP(style);

			Assert.Equal(style, vp.DisplayStyle);
			Assert.True(vp.Show);
			Assert.Equal(cases[i].atoms, vp.Atoms);
			// VPs are appended in creation order, so case i is found at index i.
			Assert.Equal(i + 1, proteinInsight.VPs.Count);
			Assert.Same(vp, proteinInsight.VPs[i]);
		}

		// Index 2 is the VP made from the ALA residue. Its atoms keep file order, with CB last.
		IVP alanine = proteinInsight.VPs[2];
		Assert.Equal(new[] { "N", "CA", "C", "O", "CB" }, alanine.Atoms.Select(atom => atom.Name));
		// ALA spans x 0..2 and z 0..1.2 at y 0, so its sphere is centred at (1, 0, 0.6).
		Assert.Equal(MathF.Sqrt(1 + 0.36f), alanine.SizeRadius, 4);
		// A VP of one atom has zero radius, because its centre is that atom.
		Assert.Equal(0, proteinInsight.VPs[0].SizeRadius);
		Assert.Equal(2, alanine.Property.Clippings.Length);
		Assert.All(new object[] { alanine.Property.AnnotationVP, alanine.Property.AnnotationAtom, alanine.Property.AnnotationResidue,
			alanine.Property.RenderQuality, alanine.PropertyWireframe, alanine.PropertyStick, alanine.PropertySpaceFill,
			alanine.PropertyBallnStick, alanine.PropertySurface, alanine.PropertyRibbon.Helix, alanine.PropertyRibbon.Sheet,
			alanine.PropertyRibbon.Coil }, Assert.NotNull);
	}

	[Fact]
	public void AddVPOfNothingGivesNullAndClosingAStructureDropsItsVPs()
	{
		IProteinInsight proteinInsight = Sample.Open();
		proteinInsight.AddVP(proteinInsight.PDBs[0], Style.Ribbon);

		// An empty atom list gives null and adds no VP.
		Assert.Null(proteinInsight.AddVP(new List<IAtom>(), Style.Stick));
		Assert.Single(proteinInsight.VPs);
		// Closing a structure removes the VPs built from it.
		proteinInsight.ClosePDB(proteinInsight.PDBs[0]);
		Assert.Empty(proteinInsight.VPs);
		Assert.Null(proteinInsight.AddVP(new List<IPDB>(), Style.Stick));
	}

	[Fact]
	public void MovingAndCentringFollowTheStructureOrVP()
	{
		IProteinInsight proteinInsight = Sample.Open();
		IPDB pdb = proteinInsight.PDBs[0];
		Vector3 center = proteinInsight.Center;

		// With only one structure open, shifting it by 10 in X shifts the workspace centre by the
		// same amount.
		pdb.Move(new Vector3(10, 0, 0));
		Assert.Equal(center.X + 10, proteinInsight.Center.X, 4);
		proteinInsight.AddPDB(Sample.File);
		IPDB other = proteinInsight.PDBs[1];
		// MoveCenter makes the workspace centre and the camera's X follow that structure, even
		// with a second copy open.
		pdb.MoveCenter();
		Assert.Equal(center.X + 10, proteinInsight.Center.X, 4);
		Assert.Equal(center.X + 10, proteinInsight.Property.Camera.Position.X, 4);
		other.MoveCenter();
		Assert.Equal(center.X, proteinInsight.Center.X, 4);

		// LYS B1 of the moved structure: centred at (11, 10, 0.6).
		IVP vp = proteinInsight.AddVP(pdb.GetModel(1).GetChain('B').Residues[0], Style.Stick);
		// Centring on a VP also selects it.
		vp.MoveCenter();
		Assert.True(vp.Select);
		Assert.Equal((11f, 10f), (proteinInsight.Center.X, proteinInsight.Center.Y));
		// The VP is moved 5 in Y, from y 10 to 15. ViewAll then frames it, so the camera sits over
		// (11, 15) and behind the VP's sphere.
		vp.Move(new Vector3(0, 5, 0));
		vp.ViewAll(0);
		Vector3 position = proteinInsight.Property.Camera.Position;
		Assert.Equal((11f, 15f), (position.X, position.Y));
		Assert.True(position.Z < 0.6f - vp.SizeRadius);

		// Centring a structure no longer centres the VP that was selected.
		other.MoveCenter();
		Assert.False(vp.Select);
		Assert.Equal(center.X, proteinInsight.Center.X, 4);
	}

	[Fact]
	public void BioUnitComesFromBiomtLinesAndReachesTheView()
	{
		string plain = Path.Combine(Path.GetTempPath(), "plain.pdb");
		// Writes a copy without any REMARK lines, so only the original sample keeps the lines that
		// make a structure a bio-unit.
		File.WriteAllLines(plain, File.ReadLines(Sample.File).Where(line => !line.StartsWith("REMARK")));
		IProteinInsight proteinInsight = Sample.Open();
		proteinInsight.AddPDB(plain);
		IPDB pdb = proteinInsight.PDBs[0];

		Assert.True(pdb.IsBioUnit);
		Assert.False(proteinInsight.PDBs[1].IsBioUnit);
		IVP vp = proteinInsight.AddVP(pdb, Style.Ribbon);
		vp.Select = true;
		// Making the structure active leaves no VP selected.
		pdb.ShowBioUnit();
		Assert.False(vp.Select);
		// ShowBioUnit sends a SendMessageA call whose last two arguments are 273 and 40470.
		Assert.Contains(Host.Calls, call => call.StartsWith("SendMessageA") && call.EndsWith(" 273 40470"));
		Assert.Equal(2, proteinInsight.PDBs.Count);
		// Showing the bio-unit neither adds nor reorders structures.
		Assert.Same(pdb, proteinInsight.PDBs[0]);
	}
}
