/*
 * Declares the scripting object model as abstract classes and interfaces with no bodies.
 * IProteinInsight is the root: it opens or adds structure files, lists the loaded IPDB and IVP
 * objects, and builds an IVP from atoms, residues, chains, models or structures in one display
 * style. Each structure nests downward through Models and Chains to Residues and Atoms, and each
 * level reaches back up through its Parent getters. Scene settings such as camera, lights,
 * shadows, fog, background and ground hang off IProteinInsight.Property. The example program gets
 * the root from Host.Start, calls Open, and only then walks PDBs, Models and Chains.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX;

// The scripting API that the bridge hands to the user's scripts; the CDotNet* classes implement
// it over the host's native data.
namespace ProteinInsightInterface
{
	/// <summary>
	/// An atom reaches its residue, chain and structure directly but has no ParentModel, so the
	/// model must be read through ParentChain.ParentModel.
	/// </summary>
	public abstract class IAtom
	{
		/// <summary>
		/// Every abstract class in this file except IAnnotation and IRenderQuality declares an Init
		/// that takes no arguments and returns nothing.
		/// </summary>
		public abstract void Init();
		public abstract string Name { get; }
		public abstract string ResidueName { get; }
		public abstract IResidue ParentResidue { get; }
		public abstract IChain ParentChain { get; }
		public abstract IPDB ParentPDB { get; }
		/// <summary>
		/// IAtom, IResidue, IChain, IModel and IPDB each pair the Select property with
		/// SetSelect(select, bNeedUpdate); IVP has only the property.
		/// </summary>
		public abstract bool Select { get; set; }
		public abstract void SetSelect(bool select, bool bNeedUpdate);
	}

	public abstract class IResidue
	{
		/// <summary>
		/// The secondary-structure kinds the ribbon shows.
		/// </summary>
		public enum ISSType { Helix, Sheet, Coil }

		public abstract void Init();
		public abstract string Name { get; }
		public abstract string NameOneChar { get; }
		/// <summary>
		/// Holds one of the three ISSType values, the same enum that IChain.GetSSResidues filters
		/// by.
		/// </summary>
		public abstract ISSType SSType { get; }
		public abstract IAtom AtomN { get; }
		public abstract IAtom AtomCa { get; }
		public abstract IAtom AtomCb { get; }
		public abstract IAtom AtomC { get; }
		public abstract IAtom AtomO { get; }
		public abstract IChain ParentChain { get; }
		public abstract IPDB ParentPDB { get; }
		public abstract List<IAtom> Atoms { get; }
		public abstract bool Select { get; set; }
		public abstract void SetSelect(bool select, bool bNeedUpdate);
	}

	public abstract class IChain
	{
		public abstract void Init();
		/// <summary>
		/// A single char, the same type that IModel.GetChain and IPDB.GetChain take.
		/// </summary>
		public abstract char ID { get; }
		public abstract string PDBID { get; }
		public abstract IPDB ParentPDB { get; }
		public abstract IModel ParentModel { get; }
		public abstract string Sequence { get; }
		/// <summary>
		/// GetResidues and GetAtoms filter by a name string, and GetSSResidues by
		/// secondary-structure kind; each returns a List.
		/// </summary>
		public abstract List<IResidue> GetResidues(string residueName);
		public abstract List<IAtom> GetAtoms(string atomName);
		public abstract List<IResidue> GetSSResidues(IResidue.ISSType type);
		/// <summary>
		/// Atoms and HETAtoms are separate lists, and the example program reports their counts
		/// apart.
		/// </summary>
		public abstract List<IAtom> Atoms { get; }
		public abstract List<IAtom> HETAtoms { get; }
		public abstract List<IResidue> Residues { get; }
		public abstract bool Select { get; set; }
		public abstract void SetSelect(bool select, bool bNeedUpdate);
	}

	public abstract class IModel
	{
		public abstract void Init();
		public abstract int Num { get; }
		public abstract IPDB ParentPDB { get; }
		public abstract List<IChain> Chains { get; }
		/// <summary>
		/// GetChain takes one char and returns one chain, while GetChains takes a string and
		/// returns a list.
		/// </summary>
		public abstract IChain GetChain(char chainID);
		public abstract List<IChain> GetChains(string chainID);
		public abstract bool Select { get; set; }
		public abstract void SetSelect(bool select, bool bNeedUpdate);
	}

	public abstract class IPDB
	{
		public abstract void Init();
		public abstract string ID { get; }
		public abstract string Filename { get; }
		public abstract List<IChain> Chains { get; }
		public abstract List<IModel> Models { get; }
		public abstract void ShowBioUnit();
		public abstract bool IsBioUnit { get; }
		public abstract void MoveCenter();
		/// <summary>
		/// Takes a Managed DirectX Vector3, the same type that IVP.Move takes, while MoveCenter
		/// takes no argument.
		/// </summary>
		public abstract void Move(Vector3 vec);
		public abstract List<IChain> GetChains(string chainID);
		/// <summary>
		/// Unlike IModel.GetChain, this returns a list for one chain ID rather than a single chain.
		/// </summary>
		public abstract List<IChain> GetChain(char chainID);
		/// <summary>
		/// Takes an int, the same type that IModel.Num reports.
		/// </summary>
		public abstract IModel GetModel(int modelNum);
		public abstract bool Select { get; set; }
		public abstract void SetSelect(bool select, bool bNeedUpdate);
	}

	/// <summary>
	/// IProteinInsight.AddVP returns objects of this type and IProteinInsight.VPs lists them; apart
	/// from the common IProperty, each property getter here belongs to one display style.
	/// </summary>
	public abstract class IVP
	{
		public abstract void Init();
		public abstract IProperty Property { get; }
		public abstract IPropertyWireframe PropertyWireframe { get; }
		public abstract IPropertyStick PropertyStick { get; }
		public abstract IPropertySpaceFill PropertySpaceFill { get; }
		public abstract IPropertyBallnStick PropertyBallnStick { get; }
		public abstract IPropertyRibbon PropertyRibbon { get; }
		public abstract IPropertySurface PropertySurface { get; }
		/// <summary>
		/// The enum is nested in IProteinInsight and is the same one that every AddVP overload
		/// takes.
		/// </summary>
		public abstract IProteinInsight.IDisplayStyle DisplayStyle { get; }
		public abstract bool Show { get; }
		public abstract bool Select { get; set; }
		public abstract float SizeRadius { get; }
		public abstract void MoveCenter();
		public abstract void Move(Vector3 vec);
		/// <summary>
		/// Takes a float time, unlike IProteinInsight.ViewAll, which takes IViewAllOption flags.
		/// </summary>
		public abstract void ViewAll(float time);
		public abstract List<IAtom> Atoms { get; }
	}

	public abstract class IProperty
	{
		public abstract void Init();
		public abstract IAnnotation AnnotationVP { get; }
		public abstract IAnnotation AnnotationAtom { get; }
		public abstract IAnnotation AnnotationResidue { get; }
		/// <summary>
		/// An array here, while IPropertyScene holds a single Clipping.
		/// </summary>
		public abstract IClipping[] Clippings { get; }
		public abstract IRenderQuality RenderQuality { get; }
	}

	/// <summary>
	/// The eight classes from here through IPropertyCoil declare only Init; the last three are
	/// reached through IPropertyRibbon.
	/// </summary>
	public abstract class IPropertyWireframe { public abstract void Init(); }
	public abstract class IPropertyStick { public abstract void Init(); }
	public abstract class IPropertySpaceFill { public abstract void Init(); }
	public abstract class IPropertyBallnStick { public abstract void Init(); }
	public abstract class IPropertySurface { public abstract void Init(); }
	public abstract class IPropertyHelix { public abstract void Init(); }
	public abstract class IPropertySheet { public abstract void Init(); }
	public abstract class IPropertyCoil { public abstract void Init(); }

	/// <summary>
	/// Splits the ribbon's settings into one object for each of the three ISSType kinds.
	/// </summary>
	public abstract class IPropertyRibbon
	{
		public abstract void Init();
		public abstract IPropertyHelix Helix { get; }
		public abstract IPropertySheet Sheet { get; }
		public abstract IPropertyCoil Coil { get; }
	}

	public abstract class IClipping { public abstract void Init(); }
	public abstract class IAnnotation { }
	public abstract class IRenderQuality { }
	public abstract class ILightShadow { public abstract void Init(); }

	/// <summary>
	/// Holds an array of ILightShadow, while each ILight holds one through its LightShadow getter.
	/// </summary>
	public abstract class IGlobalShadow
	{
		public abstract void Init();
		public abstract IAO AO { get; }
		public abstract ILightShadow[] LightShadows { get; }
	}

	public abstract class ILight
	{
		public abstract void Init();
		public abstract ILightShadow LightShadow { get; }
		public abstract float Radius { get; }
		public abstract void AutoSetRadius();
	}

	/// <summary>
	/// The enums are nested inside an interface, which the language allows from C# 8.
	/// </summary>
	public interface IProteinInsight
	{
		/// <summary>
		/// In the order of the VP's property getters; the host keeps the same order.
		/// </summary>
		enum IDisplayStyle { Wireframe, Stick, SpaceFill, BallnStick, Ribbon, Surface }

		/// <summary>
		/// ViewAll runs the branch of each bit that is set.
		/// </summary>
		[Flags]
		enum IViewAllOption { Camera = 1, Light = 2, ClipPlane = 4, Scene = 8 }

		void WorkspaceInit();
		void WorkspaceDestroy();
		List<IPDB> PDBs { get; }
		List<IVP> VPs { get; }
		/// <summary>
		/// Open and AddPDB each come with and without a List&lt;int&gt; loadModel; the example uses
		/// the one-argument Open and exits with an error when it returns false.
		/// </summary>
		bool Open(string filename, List<int> loadModel);
		bool Open(string filename);
		bool AddPDB(string filename, List<int> loadModel);
		bool AddPDB(string filename);
		bool ClosePDB(IPDB pdb);
		bool CloseWorkspace();
		bool SaveWorkspace(string filename);
		IDirectory Directory { get; }
		void SetSelect(bool select, bool bNeedUpdate);
		void UpdateSelect();
		/// <summary>
		/// There are ten AddVP overloads: a single object and a list for each of atom, residue,
		/// chain, model and structure, each taking one IDisplayStyle and returning an IVP.
		/// </summary>
		IVP AddVP(List<IAtom> atoms, IDisplayStyle displayStyle);
		IVP AddVP(IAtom atom, IDisplayStyle displayStyle);
		IVP AddVP(List<IResidue> residues, IDisplayStyle displayStyle);
		IVP AddVP(IResidue residue, IDisplayStyle displayStyle);
		IVP AddVP(List<IChain> chains, IDisplayStyle displayStyle);
		IVP AddVP(IChain chain, IDisplayStyle displayStyle);
		IVP AddVP(List<IModel> models, IDisplayStyle displayStyle);
		IVP AddVP(IModel model, IDisplayStyle displayStyle);
		IVP AddVP(List<IPDB> pdbs, IDisplayStyle displayStyle);
		IVP AddVP(IPDB pdb, IDisplayStyle displayStyle);
		void Idle(float millisecond);
		IPropertyScene Property { get; }
		IMovie Movie { get; }
		IUtility Utility { get; }
		Vector3 Center { get; }
		float SizeRadius { get; }
		/// <summary>
		/// Options combine by bitwise OR: Camera | ClipPlane is 1 | 4 = 5, and all four together
		/// give 15.
		/// </summary>
		void ViewAll(IViewAllOption option);
		void ViewAllInitPos();
		void RayTracingPovRay();
	}

	public interface IPropertyScene
	{
		/// <summary>
		/// Only None is declared, so AntiAliasing has no other named value to take.
		/// </summary>
		enum IAntiAliasing { None }

		IClipping Clipping { get; }
		ILight[] Lights { get; }
		ICamera Camera { get; }
		IRenderQuality RenderQuality { get; }
		IAntiAliasing AntiAliasing { get; set; }
		IGlobalShadow GlobalShadow { get; }
		IFog Fog { get; }
		IBackground Background { get; }
		IGround Ground { get; }
	}

	/// <summary>
	/// Animation has four overloads: one with no arguments, and one each for an IVP, IResidue or
	/// IAtom target with a float time.
	/// </summary>
	public interface ICamera
	{
		Vector3 Position { get; }
		void AutoSetNearFarClipPlane();
		void Animation();
		void Animation(IVP vp, float time);
		void Animation(IResidue residue, float time);
		void Animation(IAtom atom, float time);
	}

	public interface IAO { }
	public interface IFog { }

	public interface IBackground
	{
		string TextureFilename { get; }
	}

	public interface IGround
	{
		string TextureFilename { get; }
		void AutoSetHeight();
	}

	public interface IUtility
	{
		/// <summary>
		/// Returns the Managed DirectX Direct3D Device type, so a script that calls this depends on
		/// that library.
		/// </summary>
		Microsoft.DirectX.Direct3D.Device GetDirect3DDevice9();
	}

	public interface IMovie
	{
		enum ICaptureSource { Screen }
		enum ICaptionPosition { Top, Bottom }

		/// <summary>
		/// Takes the caption text, an int frame, a Top or Bottom position, and a font family name
		/// with an int height.
		/// </summary>
		void Caption(string strCaption, int frame, ICaptionPosition pos, string fontFamily, int fontHeight);
	}

	/// <summary>
	/// Each getter returns a path as a plain string.
	/// </summary>
	public interface IDirectory
	{
		string PlugIn { get; }
		string PlugInPath { get; }
		string ProteinInsight { get; }
		string PDB { get; }
		string Workspace { get; }
		string Movie { get; }
		string ScreenShot { get; }
		string PovRay { get; }
	}
}
