using System;

using ProteinInsightInterface;

/// <summary>
/// Starts the host stand-in, opens the structure file named on the command line and prints its tree.
/// </summary>
static class Program
{
	static int Main(string[] args)
	{
		IProteinInsight proteinInsight = Host.Start();
		if (args.Length != 1 || !proteinInsight.Open(args[0]))
		{
			Console.Error.WriteLine("usage: Example <structure file>");
			return 1;
		}
		foreach (IPDB pdb in proteinInsight.PDBs)
		{
			Console.WriteLine("PDB " + pdb.ID);
			foreach (IModel model in pdb.Models)
			{
				Console.WriteLine("  model " + model.Num);
				foreach (IChain chain in model.Chains)
					Console.WriteLine("    chain " + chain.ID + " " + chain.Sequence + ": " + chain.Residues.Count + " residues, "
						+ chain.Atoms.Count + " atoms, " + chain.HETAtoms.Count + " HETATM atoms");
			}
		}
		return 0;
	}
}
