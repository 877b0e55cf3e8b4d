using System;
using System.IO;

using ProteinInsightInterface;
using Xunit;

// The host stand-in's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Sample
{
	/// <summary>
	/// Two models of chains A (ALA GLY SER, helix 1-2, one HOH) and B (LYS VAL UNK, sheet 1-2).
	/// </summary>
	public static readonly string File = Path.Combine(AppContext.BaseDirectory, "sample.pdb");

	public static IProteinInsight Open()
	{
		IProteinInsight proteinInsight = Host.Start();
		Assert.True(proteinInsight.Open(File));
		return proteinInsight;
	}
}
