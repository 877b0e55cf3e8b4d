/*
 * Checks the scene side of IProteinInsight against the sample file: the centre and bounding radius
 * computed on open, camera moves and their reset, ViewAll option bits, light radii, textures,
 * workspace teardown, idle timing, host folders and the rendering device. Most tests open the
 * sample first. Many then read Host.Calls, the ordered log of calls the host received. They either
 * note its length beforehand and look only past that index, so calls made while opening don't
 * count, or they read its last entry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.DirectX;

using ProteinInsightInterface;
using Xunit;
using Option = ProteinInsightInterface.IProteinInsight.IViewAllOption;

public class SceneTests
{
	/// <summary>
	/// Counts exact matches only, so an entry with arguments, such as one starting "cax ", is not
	/// counted under "cax".
	/// </summary>
	static int CallsSince(int start, string call)
	{
		return Host.Calls.Skip(start).Count(it => it == call);
	}

	[Fact]
	public void CameraAndViewFollowTheOpenScene()
	{
		IProteinInsight proteinInsight = Sample.Open();
		ICamera camera = proteinInsight.Property.Camera;
		IChain chain = proteinInsight.PDBs[0].Models[0].Chains[0];
		// Kept so the test can later check that ViewAllInitPos puts the camera back exactly where
		// opening left it.
		Vector3 opened = camera.Position;

		// Both models' atoms span x 0..11.1, y -4..10 and z 0..1.5; the farthest is B1 N at (0, 10, 0).
		Assert.Equal((5.55f, 3f, 0.75f), (proteinInsight.Center.X, proteinInsight.Center.Y, proteinInsight.Center.Z));
		// The radius is the distance from the centre (5.55, 3, 0.75) to B1 N at (0, 10, 0): the
		// offsets -5.55, 7 and -0.75 give sqrt(30.8025 + 49 + 0.5625).
		Assert.Equal(MathF.Sqrt(5.55f * 5.55f + 49 + 0.5625f), proteinInsight.SizeRadius, 4);
		Assert.Equal((5.55f, 3f), (opened.X, opened.Y));
		// The camera looks along +Z from behind the whole bounding sphere, so its Z lies below the
		// centre's Z minus the radius.
		Assert.True(opened.Z < 0.75f - proteinInsight.SizeRadius);

		// Each Animation call below moves the camera's X and Y onto the target's centre: an atom,
		// a residue, then a VP.
		camera.Animation(chain.Residues[0].Atoms[0], 1);
		Assert.Equal((0f, 0f), (camera.Position.X, camera.Position.Y));
		camera.Animation(chain.Residues[1], 1);
		Assert.Equal(4.55f, camera.Position.X, 4);
		camera.Animation(proteinInsight.AddVP(chain.Residues[2], IProteinInsight.IDisplayStyle.Stick), 1);
		Assert.Equal(8.85f, camera.Position.X, 4);
		// Undoes all three animations by going back to the position computed at open.
		proteinInsight.ViewAllInitPos();
		Assert.Equal(opened, camera.Position);

		int start = Host.Calls.Count;
		camera.Animation();
		camera.AutoSetNearFarClipPlane();
		// With no target, Animation and the clip-plane update each log exactly one host call, in
		// call order.
		Assert.Equal(new[] { "caa", "bzu" }, Host.Calls.Skip(start));
	}

	[Fact]
	public void ViewAllMakesTheCallOfEachBitSet()
	{
		IProteinInsight proteinInsight = Sample.Open();
		ICamera camera = proteinInsight.Property.Camera;
		Vector3 opened = camera.Position;
		camera.Animation(proteinInsight.PDBs[0].Chains[0].Residues[0], 1);

		int start = Host.Calls.Count;
		// Only the Light and Scene bits are set. Each of the two lights gets its radius set, in
		// index order, and then the scene call is logged. The camera stays where the animation
		// left it.
		proteinInsight.ViewAll(Option.Light | Option.Scene);
		Assert.Equal(new[] { "Light_AutoRadius 0", "Light_AutoRadius 1", "bzx" }, Host.Calls.Skip(start));
		Assert.NotEqual(opened, camera.Position);
		proteinInsight.ViewAll(Option.Camera | Option.ClipPlane);
		Assert.Equal(opened, camera.Position);
		// Each call is logged once in total, so the second ViewAll did not repeat the scene call
		// made by the first.
		Assert.Equal(1, CallsSince(start, "bzu"));
		Assert.Equal(1, CallsSince(start, "bzx"));
	}

	[Fact]
	public void WithNoDocumentTheSceneIsEmpty()
	{
		// Started with nothing opened, so every query below returns a zero or null default.
		IProteinInsight proteinInsight = Host.Start();
		IPropertyScene scene = proteinInsight.Property;

		Assert.Equal(new Vector3(0, 0, 0), scene.Camera.Position);
		Assert.Equal(new Vector3(0, 0, 0), proteinInsight.Center);
		Assert.Equal(0, proteinInsight.SizeRadius);
		scene.Lights[0].AutoSetRadius();
		Assert.Equal(0, scene.Lights[0].Radius);
		Assert.Null(scene.Background.TextureFilename);
		Assert.Null(scene.Ground.TextureFilename);
		Assert.Null(proteinInsight.Utility.GetDirect3DDevice9());
		proteinInsight.ViewAll(Option.Camera | Option.Light | Option.ClipPlane | Option.Scene);
		proteinInsight.ViewAllInitPos();
		proteinInsight.RayTracingPovRay();
		// None of the actions above reach the host when no document is open, and the log is empty
		// after Start.
		Assert.Empty(Host.Calls);
	}

	[Fact]
	public void LightRadiusFollowsTheScene()
	{
		IProteinInsight proteinInsight = Sample.Open();
		ILight light = proteinInsight.Property.Lights[1];

		// A light's radius stays 0 until AutoSetRadius is called on that light.
		Assert.Equal(0, light.Radius);
		light.AutoSetRadius();
		// It becomes the scene's diameter, twice SizeRadius, and the other light keeps radius 0.
		Assert.Equal(2 * proteinInsight.SizeRadius, light.Radius, 4);
		Assert.Equal(0, proteinInsight.Property.Lights[0].Radius);
	}

	[Fact]
	public void SceneSettingsComeFromTheHost()
	{
		IProteinInsight proteinInsight = Sample.Open();
		IPropertyScene scene = proteinInsight.Property;

		Assert.Equal(Host.BackgroundTexture, scene.Background.TextureFilename);
		Assert.Equal(Host.GroundTexture, scene.Ground.TextureFilename);
		int start = Host.Calls.Count;
		scene.AntiAliasing = IPropertyScene.IAntiAliasing.None;
		// One property set produces exactly one logged call.
		Assert.Equal(1, CallsSince(start, "caw"));
	}

	[Fact]
	public void WorkspaceIsSavedClosedAndDestroyed()
	{
		IProteinInsight proteinInsight = Sample.Open();

		Assert.True(proteinInsight.SaveWorkspace("workspace"));
		// The save shows up as the newest logged call, with its argument after a space.
		Assert.StartsWith("cax ", Host.Calls[^1]);
		Assert.True(proteinInsight.CloseWorkspace());
		// Closing clears the scene's textures and resets the radius, but the objects stay usable
		// until WorkspaceDestroy.
		Assert.Null(proteinInsight.Property.Background.TextureFilename);
		Assert.Equal(0, proteinInsight.SizeRadius);

		proteinInsight.WorkspaceDestroy();
		Assert.Null(proteinInsight.PDBs);
		Assert.Null(proteinInsight.VPs);
		Assert.Null(proteinInsight.Property);
		proteinInsight = Sample.Open();
		((IDisposable)proteinInsight).Dispose();
		Assert.Null(proteinInsight.PDBs);
		Assert.Null(proteinInsight.VPs);
		Assert.Null(proteinInsight.Property);
		Assert.Null(proteinInsight.Movie);
	}

	[Fact]
	public void IdleWaitsAfterRedrawing()
	{
		IProteinInsight proteinInsight = Sample.Open();
		Stopwatch stopwatch = Stopwatch.StartNew();

		// Idle logs its call and then waits at least the given number of milliseconds.
		proteinInsight.Idle(50);
		Assert.True(stopwatch.ElapsedMilliseconds >= 50);
		Assert.Equal("caw", Host.Calls[^1]);
		stopwatch.Restart();
		proteinInsight.Idle(0);
		// With 0 the wait is skipped; one second is only a loose upper bound for the timing check.
		Assert.True(stopwatch.ElapsedMilliseconds < 1000);
	}

	[Fact]
	public void DirectoryGivesTheHostFolders()
	{
		IDirectory directory = Host.Start().Directory;

		// The host folder is the test binaries' base directory, and every other folder is a
		// subfolder of it with the name listed below.
		Assert.Equal(AppContext.BaseDirectory, directory.ProteinInsight);
		Assert.Equal(new[] { "PlugIn", "PDB", "Workspace", "Movie", "ScreenShot", "PovRay" },
			new[] { directory.PlugIn, directory.PDB, directory.Workspace, directory.Movie, directory.ScreenShot, directory.PovRay }
				.Select(folder => Path.GetRelativePath(AppContext.BaseDirectory, folder)));
		Assert.Null(directory.PlugInPath);
	}

	[Fact]
	public void DeviceAndPovRayReachTheRenderer()
	{
		IProteinInsight proteinInsight = Sample.Open();

		// Once a document is open, the utility hands out a device with a non-zero pointer.
		Assert.NotEqual(IntPtr.Zero, proteinInsight.Utility.GetDirect3DDevice9().Pointer);
		proteinInsight.RayTracingPovRay();
		Assert.Equal("caj", Host.Calls[^1]);
	}
}
