/// <summary>
/// Managed wrappers expose a native molecule renderer and its host application through the
/// ProteinInsightInterface types. Most members fetch the renderer pointer from
/// Module1.GetProteinVistaRenderer on every call. When that pointer is null they do nothing or
/// return a zero, empty or null value; otherwise they read fields at fixed byte offsets or forward
/// to Module1 routines. CDotNetProteinInsight is the root object: it holds movie, utility and
/// directory for its whole life, and a scene, a PDB list and a VP list that exist only between
/// WorkspaceInit and WorkspaceDestroy. Its Init and UpdateSelections match those lists to the
/// renderer's current structures and selection displays. Most changes are followed by a caw call
/// and message pumping, so the host handles them before control returns.
/// </summary>
[System.Serializable]
internal class CDotNetCamera : ProteinInsightInterface.ICamera {
    public CDotNetCamera() {
    }
    
    public virtual void Init() {
        return;
    }
    
    /// <summary>
    /// Reads three floats stored 4 bytes apart, starting at offset 1080 of the renderer. The
    /// renderer is fetched again on every read, so the value follows the renderer's current state
    /// instead of a cached copy. Without a renderer the origin is returned.
    /// </summary>
    public virtual unsafe Microsoft.DirectX.Vector3 Position {
        get {
            CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
            if (pRender != null) {
                Microsoft.DirectX.Vector3 position = new Microsoft.DirectX.Vector3();
                position.X = *(float*)((byte*)pRender + 1080);
                position.Y = *(float*)((byte*)pRender + 1084);
                position.Z = *(float*)((byte*)pRender + 1088);
                return position;
            }
            else {
                return new Microsoft.DirectX.Vector3(0.0f, 0.0f, 0.0f);
            }
        }
    }
    
    /// <summary>
    /// Forwards to bzu; ViewAll with the ClipPlane flag makes the same call.
    /// </summary>
    public virtual unsafe void AutoSetNearFarClipPlane() {
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.bzu(pRender);
        }
    }
    
    /// <summary>
    /// This overload passes only the renderer to caa; the overloads below also pass a target and a
    /// time.
    /// </summary>
    public virtual unsafe void Animation() {
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.caa(pRender);
        }
    }
    
    public virtual unsafe void Animation(ProteinInsightInterface.IVP vp, float time) {
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            // An IVP that is not a CDotNetSelection is ignored without error. The target handed to
            // caa is the address 64 bytes into that selection's display, not a copy of it.
            CDotNetSelection pSel = vp as CDotNetSelection;
            if (pSel != null) {
                Module1.caa(pRender, (std.ViewTarget*)((byte*)pSel.m_pSelectionDisplay + 64), time);
            }
        }
    }
    
    public virtual unsafe void Animation(ProteinInsightInterface.IResidue residue, float time) {
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            // The as-cast is followed directly by a call on its result, so a residue that is not a
            // CDotNetResidue raises NullReferenceException instead of being skipped as in the IVP
            // overload.
            Module1.caa(pRender, (residue as CDotNetResidue).GetUnManagedResidue(), time);
        }
    }
    
    public virtual unsafe void Animation(ProteinInsightInterface.IAtom atom, float time) {
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            // Same for atoms: an IAtom that is not a CDotNetAtom raises NullReferenceException.
            Module1.caa(pRender, (atom as CDotNetAtom).GetUnManagedAtom(), time);
        }
    }
}

[System.Serializable]
internal class CDotNetSceneRenderQuality : ProteinInsightInterface.IRenderQuality {
    public CDotNetSceneRenderQuality() {
    }
    
    public virtual void Init() {
        return;
    }
}

[System.Serializable]
internal class CDotNetAO : ProteinInsightInterface.IAO {
    public CDotNetAO() {
    }
}

[System.Serializable]
internal class CDotNetFog : ProteinInsightInterface.IFog {
    public CDotNetFog() {
    }
}

[System.Serializable]
internal class CDotNetBackground : ProteinInsightInterface.IBackground {
    public CDotNetBackground() {
    }
    
    public virtual unsafe string TextureFilename {
        get {
            CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
            if (pRender != null) {
                // The int at offset 2816 of the renderer plus 424 is passed to byr, and the result
                // is copied into a new managed string. Returns null without a renderer.
                return new string(Module1.byr(*(int*)((byte*)pRender + 2816) + 424));
            }
            return null;
        }
    }
}

[System.Serializable]
internal class CDotNetGround : ProteinInsightInterface.IGround {
    public CDotNetGround() {
    }
    
    public virtual unsafe string TextureFilename {
        get {
            CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
            if (pRender != null) {
                // Uses the same base value as the background texture, with 448 added instead of
                // 424.
                return new string(Module1.byr(*(int*)((byte*)pRender + 2816) + 448));
            }
            return null;
        }
    }
    
    public virtual void AutoSetHeight() {
        return;
    }
}

/// <summary>
/// Holds the scene's sub-objects. Every field stays null until Init runs, so each getter backed by
/// a field returns null before that.
/// </summary>
[System.Serializable]
internal class CDotNetPropertyScene : ProteinInsightInterface.IPropertyScene {
    private ProteinInsightInterface.IClipping m_clipping;
    private ProteinInsightInterface.ILight[] m_arrayLights;
    private ProteinInsightInterface.ICamera m_camera;
    private ProteinInsightInterface.IRenderQuality m_renderQuality;
    private ProteinInsightInterface.IFog m_fog;
    private ProteinInsightInterface.IBackground m_background;
    private ProteinInsightInterface.IGround m_ground;
    private ProteinInsightInterface.IGlobalShadow m_globalShadow;
    public CDotNetPropertyScene() {
    }
    
    public virtual unsafe void Init() {
        // Clipping is created with no selection display and index zero.
        this.m_clipping = new CDotNetClipping(null, 0);
        // Camera, render quality, fog, background and ground need no setup here; their members
        // that touch the renderer read it on each access.
        this.m_camera = new CDotNetCamera();
        this.m_renderQuality = new CDotNetSceneRenderQuality();
        // The global shadow is built and initialised before the lights because each light takes
        // one entry of its LightShadows. In the other order, LightShadows would be read from a
        // null field.
        CDotNetGlobalShadow globalShadow = new CDotNetGlobalShadow();
        this.m_globalShadow = globalShadow;
        globalShadow.Init();
        this.m_fog = new CDotNetFog();
        this.m_background = new CDotNetBackground();
        this.m_ground = new CDotNetGround();
        m_arrayLights = new ProteinInsightInterface.ILight[2];
        // Light index 0 pairs with shadow entry 0, and index 1 with entry 1. The cast throws
        // InvalidCastException if an entry is not a CDotNetLightShadow. Each light is initialised
        // before it is stored in the array.
        CDotNetLight pLight1 = new CDotNetLight(0, (CDotNetLightShadow)this.m_globalShadow.LightShadows[0]);
        pLight1.Init();
        m_arrayLights[0] = pLight1;
        CDotNetLight pLight2 = new CDotNetLight(1, (CDotNetLightShadow)this.m_globalShadow.LightShadows[1]);
        pLight2.Init();
        m_arrayLights[1] = pLight2;
    }
    
    public virtual ProteinInsightInterface.IClipping Clipping {
        get {
            return this.m_clipping;
        }
    }
    
    public virtual ProteinInsightInterface.ILight[] Lights {
        get {
            return m_arrayLights;
        }
    }
    
    public virtual ProteinInsightInterface.ICamera Camera {
        get {
            return this.m_camera;
        }
    }
    
    public virtual ProteinInsightInterface.IRenderQuality RenderQuality {
        get {
            return this.m_renderQuality;
        }
    }
    
    public virtual unsafe ProteinInsightInterface.IPropertyScene.IAntiAliasing AntiAliasing {
        get {
            return default(ProteinInsightInterface.IPropertyScene.IAntiAliasing);
        }
        set {
            CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
            if (pRender != null) {
                Module1.caw((CD3DApplication*)pRender);
            }
            Module1.PumpMessage();
        }
    }
    
    public virtual ProteinInsightInterface.IGlobalShadow GlobalShadow {
        get {
            return this.m_globalShadow;
        }
    }
    
    public virtual ProteinInsightInterface.IFog Fog {
        get {
            return this.m_fog;
        }
    }
    
    public virtual ProteinInsightInterface.IBackground Background {
        get {
            return this.m_background;
        }
    }
    
    public virtual ProteinInsightInterface.IGround Ground {
        get {
            return this.m_ground;
        }
    }
}

[System.Serializable]
internal class CDotNetUtility : ProteinInsightInterface.IUtility {
    public CDotNetUtility() {
    }
    
    public virtual void Init() {
        return;
    }
    
    public virtual unsafe Microsoft.DirectX.Direct3D.Device GetDirect3DDevice9() {
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            // Each call wraps the pointer stored at renderer offset 244 in a new managed Device
            // object, so every caller gets its own wrapper. Returns null without a renderer.
            return new Microsoft.DirectX.Direct3D.Device(new System.IntPtr(*(int*)((byte*)pRender + 244)));
        }
        return null;
    }
}

[System.Serializable]
internal class CDotNetMovie : ProteinInsightInterface.IMovie {
    private string m_movieFilename;
    private int m_width;
    private int m_height;
    private int m_fps;
    private ProteinInsightInterface.IMovie.ICaptureSource m_captureSource;
    private int m_currentFrame;
    private string m_captureImageFilenamePrefix;
    private int m_iCaptureImages;
    private readonly System.Collections.Generic.List<string> m_listImageFilename = new System.Collections.Generic.List<string>();
    private readonly System.Collections.Generic.List<int> m_listImageFrame = new System.Collections.Generic.List<int>();
    public CDotNetMovie() {
        this.m_movieFilename = "Temp.wmv";
        this.m_width = -1;
        this.m_height = -1;
        this.m_fps = 10;
        this.m_captureSource = default(ProteinInsightInterface.IMovie.ICaptureSource);
        this.m_iCaptureImages = 0;
        this.m_currentFrame = 0;
    }
    
    public virtual void Init() {
        return;
    }
    
    public virtual void Caption(string strCaption, int frame, ProteinInsightInterface.IMovie.ICaptionPosition pos, string fontFamily, int fontHeight) {
        return;
    }
}

/// <summary>
/// Each property reads the int at offset 4 of AfxGetModuleState and adds a per-folder offset. It
/// returns null when bzh reports true for that slot, otherwise a new string from byr. The module
/// state is read on every access, so a changed folder shows at the next read.
/// </summary>
[System.Serializable]
internal class CDotNetDirectory : ProteinInsightInterface.IDirectory {
    public virtual unsafe string PlugIn {
        get {
            // PlugIn uses slot 204. The other folders differ only in the offset: 184, 188, 212,
            // 216, 248, 260 and 256.
            if (!Module1.bzh(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 204)) {
                return new string(Module1.byr(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 204));
            }
            return null;
        }
    }
    
    public virtual unsafe string PlugInPath {
        get {
            if (!Module1.bzh(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 184)) {
                return new string(Module1.byr(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 184));
            }
            return null;
        }
    }
    
    public virtual unsafe string ProteinInsight {
        get {
            if (!Module1.bzh(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 188)) {
                return new string(Module1.byr(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 188));
            }
            return null;
        }
    }
    
    public virtual unsafe string PDB {
        get {
            if (!Module1.bzh(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 212)) {
                return new string(Module1.byr(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 212));
            }
            return null;
        }
    }
    
    public virtual unsafe string Workspace {
        get {
            if (!Module1.bzh(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 216)) {
                return new string(Module1.byr(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 216));
            }
            return null;
        }
    }
    
    public virtual unsafe string Movie {
        get {
            if (!Module1.bzh(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 248)) {
                return new string(Module1.byr(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 248));
            }
            return null;
        }
    }
    
    public virtual unsafe string ScreenShot {
        get {
            if (!Module1.bzh(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 260)) {
                return new string(Module1.byr(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 260));
            }
            return null;
        }
    }
    
    public virtual unsafe string PovRay {
        get {
            if (!Module1.bzh(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 256)) {
                return new string(Module1.byr(*(int*)((byte*)Module1.AfxGetModuleState() + 4) + 256));
            }
            return null;
        }
    }
}

[System.Serializable]
internal partial class CDotNetProteinInsight : ProteinInsightInterface.IProteinInsight, System.IDisposable {
    /// <summary>
    /// Standard Win32 message values passed to SendMessageA: WM_CLOSE asks a window to close, and
    /// WM_COMMAND delivers a command id.
    /// </summary>
    private const uint WM_CLOSE = 0x0010;
    private const uint WM_COMMAND = 0x0111;
    /// <summary>
    /// The view's display-style commands, one for each IDisplayStyle in the same order.
    /// </summary>
    private const uint ID_DISPLAY_WIREFRAME = 40401;
    /// <summary>
    /// Null except between WorkspaceInit and WorkspaceDestroy. Init, SetSelect and anything else
    /// that walks this list needs it to be non-null.
    /// </summary>
    private System.Collections.Generic.List<ProteinInsightInterface.IPDB> m_arrayPDB;
    /// <summary>
    /// Also null outside a workspace; UpdateSelections returns early then, and VPs returns null.
    /// </summary>
    private System.Collections.Generic.List<ProteinInsightInterface.IVP> m_arrayVP;
    private CDotNetPropertyScene m_pPropertyScene;
    private CDotNetMovie m_pMovie;
    private CDotNetUtility m_pUtility;
    /// <summary>
    /// The folders need no workspace, so Directory exists from construction.
    /// </summary>
    private CDotNetDirectory m_directory = new CDotNetDirectory();
    /// <summary>
    /// Movie and utility are created once here. WorkspaceInit and WorkspaceDestroy never touch
    /// them, so they survive workspace resets.
    /// </summary>
    public CDotNetProteinInsight() {
        if (this.m_pMovie == null) {
            CDotNetMovie pMovie = new CDotNetMovie();
            this.m_pMovie = pMovie;
            pMovie.Init();
        }
        if (this.m_pUtility == null) {
            CDotNetUtility pUtility = new CDotNetUtility();
            this.m_pUtility = pUtility;
            pUtility.Init();
        }
    }
    
    /// <summary>
    /// DestroyOnFinalize and DestroyOnDispose run the same steps. The workspace references are
    /// dropped first and a collection is forced, then movie and utility are dropped and a second
    /// collection follows. Only managed references are released; no host window or document is
    /// closed.
    /// </summary>
    private void DestroyOnFinalize() {
        this.m_arrayVP = null;
        this.m_pPropertyScene = null;
        this.m_arrayPDB = null;
        System.GC.Collect();
        this.m_pMovie = null;
        this.m_pUtility = null;
        System.GC.Collect();
    }
    
    private void DestroyOnDispose() {
        this.m_arrayVP = null;
        this.m_pPropertyScene = null;
        this.m_arrayPDB = null;
        System.GC.Collect();
        this.m_pMovie = null;
        this.m_pUtility = null;
        System.GC.Collect();
    }
    
    /// <summary>
    /// Always starts from scratch: the old scene, VP list and PDB list are dropped and a collection
    /// is forced, so the null tests that follow always build new objects. The scene is initialised,
    /// then Init fills the PDB list from the renderer. The VP list stays empty until VPs or
    /// UpdateSelections is called.
    /// </summary>
    public void WorkspaceInit() {
        this.m_arrayVP = null;
        this.m_pPropertyScene = null;
        this.m_arrayPDB = null;
        System.GC.Collect();
        if (this.m_arrayVP == null) {
            this.m_arrayVP = new System.Collections.Generic.List<ProteinInsightInterface.IVP>();
        }
        if (this.m_pPropertyScene == null) {
            CDotNetPropertyScene pPropertyScene = new CDotNetPropertyScene();
            this.m_pPropertyScene = pPropertyScene;
            pPropertyScene.Init();
        }
        if (this.m_arrayPDB == null) {
            this.m_arrayPDB = new System.Collections.Generic.List<ProteinInsightInterface.IPDB>();
        }
        this.Init();
    }
    
    /// <summary>
    /// Leaves the three fields null. Property, PDBs and VPs then return null, and methods that walk
    /// the PDB list throw NullReferenceException until WorkspaceInit runs again.
    /// </summary>
    public void WorkspaceDestroy() {
        this.m_arrayVP = null;
        this.m_pPropertyScene = null;
        this.m_arrayPDB = null;
        System.GC.Collect();
    }
    
    /// <summary>
    /// Returns the live list, not a copy, and does not match it to the renderer; only Init does
    /// that, and Load and ClosePDB call it.
    /// </summary>
    public virtual System.Collections.Generic.List<ProteinInsightInterface.IPDB> PDBs {
        get {
            return this.m_arrayPDB;
        }
    }
    
    /// <summary>
    /// Each read matches the list to the renderer first, so two reads can return different
    /// contents. AddVP relies on this to see a newly made display.
    /// </summary>
    public virtual System.Collections.Generic.List<ProteinInsightInterface.IVP> VPs {
        get {
            this.UpdateSelections();
            return this.m_arrayVP;
        }
    }
    
    /// <summary>
    /// Keeps the wrappers of the structures the renderer still has, wraps the new ones and drops
    /// the rest; with no renderer every wrapper is dropped.
    /// </summary>
    public unsafe void Init() {
        // Mark phase: every wrapper is unmarked, then each renderer structure marks the wrapper
        // whose GetPDB equals its pointer. Example: wrappers A and B hold p1 and p2, and the
        // renderer now has p2 and p3. B is reused, a wrapper C for p3 is appended, and A stays
        // unmarked and is removed, leaving B, C.
        foreach (CDotNetPDB pPDB in this.m_arrayPDB) {
            pPDB.m_bUsed = false;
        }
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        for (int i = 0; pRender != null && i < pRender->m_nPDB; i++) {
            CDotNetPDB pPDB = null;
            // The scan does not stop at a match. If two wrappers hold the same pointer, the later
            // one is reused and the earlier one is removed by the sweep.
            foreach (CDotNetPDB pOld in this.m_arrayPDB) {
                if (pOld.GetPDB() == pRender->m_arrayPDB[i]) {
                    pPDB = pOld;
                }
            }
            if (pPDB == null) {
                // New wrappers are initialised before being appended. The list therefore keeps the
                // surviving wrappers in their old order, followed by new ones in renderer order.
                pPDB = new CDotNetPDB(pRender->m_arrayPDB[i], this);
                pPDB.Init();
                this.m_arrayPDB.Add(pPDB);
            }
            pPDB.m_bUsed = true;
        }
        // RemoveAll casts each entry to CDotNetPDB, so any other IPDB in the list throws
        // InvalidCastException here.
        this.m_arrayPDB.RemoveAll(pdb => !((CDotNetPDB)pdb).m_bUsed);
    }
    
    /// <summary>
    /// The same for the renderer's selection displays: a new display gets a new VP at the end. Without
    /// a workspace there is no list to update.
    /// </summary>
    public unsafe void UpdateSelections() {
        if (this.m_arrayVP == null) {
            return;
        }
        // This is the same mark-and-sweep as Init, keyed on the m_pSelectionDisplay pointer. Kept
        // VPs hold their positions and new displays are appended after them.
        foreach (CDotNetSelection pSel in this.m_arrayVP) {
            pSel.m_bSelectionUsed = false;
        }
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        for (int i = 0; pRender != null && i < pRender->m_nSelection; i++) {
            CDotNetSelection pSelection = null;
            foreach (CDotNetSelection pOld in this.m_arrayVP) {
                if (pOld.m_pSelectionDisplay == pRender->m_arraySelection[i]) {
                    pSelection = pOld;
                }
            }
            if (pSelection == null) {
                pSelection = new CDotNetSelection(pRender->m_arraySelection[i], this);
                pSelection.Init();
                this.m_arrayVP.Add(pSelection);
            }
            pSelection.m_bSelectionUsed = true;
        }
        this.m_arrayVP.RemoveAll(vp => !((CDotNetSelection)vp).m_bSelectionUsed);
    }
    
    public virtual bool Open(string filename, System.Collections.Generic.List<int> loadModel, string centralVP) {
        return this.Load(filename, loadModel, centralVP, false);
    }
    
    public virtual bool AddPDB(string filename, System.Collections.Generic.List<int> loadModel, string centralVP) {
        return this.Load(filename, loadModel, centralVP, true);
    }
    
    /// <summary>
    /// A missing file gives false; otherwise the host opens a document with the file, or adds it to
    /// the active one, and the wrappers follow.
    /// </summary>
    private unsafe bool Load(string filename, System.Collections.Generic.List<int> loadModel, string centralVP, bool bAdd) {
        // File.Exists also returns false for a null or empty name, so those cases return false
        // before the host is called.
        if (!System.IO.File.Exists(filename)) {
            return false;
        }
        if (bAdd) {
            // Adding works on the active view cast to CProteinVistaView; opening goes through
            // OpenDocumentFile. Both receive the model list and central VP name as given.
            Module1.AddPDB((CProteinVistaView*)Module1.GetActiveView(), filename, loadModel, centralVP);
        }
        else {
            Module1.OpenDocumentFile(filename, loadModel, centralVP);
        }
        // Init matches PDBs to whatever the renderer holds after the host call, before the caw and
        // PumpMessage step.
        this.Init();
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.caw((CD3DApplication*)pRender);
        }
        Module1.PumpMessage();
        return true;
    }
    
    /// <summary>
    /// The shorter overloads fill in an empty model list and an empty central VP name; the AddPDB
    /// overloads do the same.
    /// </summary>
    public virtual bool Open(string filename, System.Collections.Generic.List<int> loadModel) {
        return this.Open(filename, loadModel, "");
    }
    
    public virtual bool Open(string filename) {
        return this.Open(filename, new System.Collections.Generic.List<int>(), "");
    }
    
    public virtual bool AddPDB(string filename, System.Collections.Generic.List<int> loadModel) {
        return this.AddPDB(filename, loadModel, "");
    }
    
    public virtual bool AddPDB(string filename) {
        return this.AddPDB(filename, new System.Collections.Generic.List<int>(), "");
    }
    
    public virtual unsafe bool ClosePDB(ProteinInsightInterface.IPDB pdb) {
        CView* pView = Module1.GetActiveView();
        if (pView != null) {
            // The int at offset 140 of the native structure is passed to bzs. A pdb that is not a
            // CDotNetPDB throws InvalidCastException. Without an active view nothing is closed,
            // yet the list is still matched to the renderer and true is returned.
            Module1.bzs((CProteinVistaView*)pView, *(int*)((byte*)((CDotNetPDB)pdb).GetPDB() + 140));
        }
        this.Init();
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.caw((CD3DApplication*)pRender);
        }
        Module1.PumpMessage();
        // Both PumpMessage and MessagePump run after closing; Load runs only PumpMessage.
        Module1.MessagePump();
        return true;
    }
    
    public virtual unsafe bool CloseWorkspace() {
        CView* pView = Module1.GetActiveView();
        if (pView != null) {
            // The frame is found from the int at offset 32 of the view, through GetParent and bzp.
            // SendMessageA is synchronous, so the close message is handled before this method
            // returns. True is returned whether or not a frame was found.
            CFrameWnd* pFrame = (CFrameWnd*)Module1.bzp(Module1.GetParent(*(int*)((byte*)pView + 32)));
            if (pFrame != null) {
                Module1.SendMessageA(*(int*)((byte*)pFrame + 32), WM_CLOSE, 0u, 0);
            }
        }
        return true;
    }
    
    public virtual unsafe bool SaveWorkspace(string filename) {
        Module1.cax(*(int*)((byte*)Module1.AfxGetModuleState() + 4));
        return true;
    }
    
    public virtual ProteinInsightInterface.IDirectory Directory {
        get {
            return this.m_directory;
        }
    }
    
    /// <summary>
    /// Each PDB is changed without its own update, and one UpdateSelect follows only when asked. A
    /// batch of changes therefore costs a single refresh.
    /// </summary>
    public virtual void SetSelect(bool select, bool bNeedUpdate) {
        foreach (CDotNetPDB pPDB in this.m_arrayPDB) {
            pPDB.SetSelect(select, false);
        }
        if (bNeedUpdate) {
            this.UpdateSelect();
        }
    }
    
    /// <summary>
    /// The renderer is fetched a second time after cae, and each fetch is null-checked separately.
    /// </summary>
    public virtual unsafe void UpdateSelect() {
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.cae(pRender);
        }
        pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.caw((CD3DApplication*)pRender);
        }
        Module1.PumpMessage();
        Module1.MessagePump();
    }
    
    /// <summary>
    /// Every AddVP overload with items follows one pattern. It clears all selections without
    /// update, selects the given items without update, calls cai on the renderer, then lets
    /// AddVP(displayStyle) make the display. An empty list leaves nothing selected before the
    /// command is sent.
    /// </summary>
    public virtual unsafe ProteinInsightInterface.IVP AddVP(System.Collections.Generic.List<ProteinInsightInterface.IAtom> atoms, ProteinInsightInterface.IProteinInsight.IDisplayStyle displayStyle) {
        this.SetSelect(false, false);
        foreach (ProteinInsightInterface.IAtom atom in atoms) {
            atom.SetSelect(true, false);
        }
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.cai(pRender);
        }
        return this.AddVP(displayStyle);
    }
    
    public virtual unsafe ProteinInsightInterface.IVP AddVP(ProteinInsightInterface.IAtom atom, ProteinInsightInterface.IProteinInsight.IDisplayStyle displayStyle) {
        this.SetSelect(false, false);
        atom.SetSelect(true, false);
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.cai(pRender);
        }
        return this.AddVP(displayStyle);
    }
    
    public virtual unsafe ProteinInsightInterface.IVP AddVP(System.Collections.Generic.List<ProteinInsightInterface.IResidue> residues, ProteinInsightInterface.IProteinInsight.IDisplayStyle displayStyle) {
        this.SetSelect(false, false);
        foreach (ProteinInsightInterface.IResidue residue in residues) {
            residue.SetSelect(true, false);
        }
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.cai(pRender);
        }
        return this.AddVP(displayStyle);
    }
    
    public virtual unsafe ProteinInsightInterface.IVP AddVP(ProteinInsightInterface.IResidue residue, ProteinInsightInterface.IProteinInsight.IDisplayStyle displayStyle) {
        this.SetSelect(false, false);
        residue.SetSelect(true, false);
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.cai(pRender);
        }
        return this.AddVP(displayStyle);
    }
    
    public virtual unsafe ProteinInsightInterface.IVP AddVP(System.Collections.Generic.List<ProteinInsightInterface.IChain> chains, ProteinInsightInterface.IProteinInsight.IDisplayStyle displayStyle) {
        this.SetSelect(false, false);
        foreach (ProteinInsightInterface.IChain chain in chains) {
            chain.SetSelect(true, false);
        }
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.cai(pRender);
        }
        return this.AddVP(displayStyle);
    }
    
    public virtual unsafe ProteinInsightInterface.IVP AddVP(ProteinInsightInterface.IChain chain, ProteinInsightInterface.IProteinInsight.IDisplayStyle displayStyle) {
        this.SetSelect(false, false);
        chain.SetSelect(true, false);
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.cai(pRender);
        }
        return this.AddVP(displayStyle);
    }
    
    public virtual unsafe ProteinInsightInterface.IVP AddVP(System.Collections.Generic.List<ProteinInsightInterface.IModel> models, ProteinInsightInterface.IProteinInsight.IDisplayStyle displayStyle) {
        this.SetSelect(false, false);
        foreach (ProteinInsightInterface.IModel model in models) {
            model.SetSelect(true, false);
        }
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.cai(pRender);
        }
        return this.AddVP(displayStyle);
    }
    
    public virtual unsafe ProteinInsightInterface.IVP AddVP(ProteinInsightInterface.IModel model, ProteinInsightInterface.IProteinInsight.IDisplayStyle displayStyle) {
        this.SetSelect(false, false);
        model.SetSelect(true, false);
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.cai(pRender);
        }
        return this.AddVP(displayStyle);
    }
    
    /// <summary>
    /// The pdb overloads select whole structures through IPDB.SetSelect.
    /// </summary>
    public virtual unsafe ProteinInsightInterface.IVP AddVP(System.Collections.Generic.List<ProteinInsightInterface.IPDB> pdbs, ProteinInsightInterface.IProteinInsight.IDisplayStyle displayStyle) {
        this.SetSelect(false, false);
        foreach (ProteinInsightInterface.IPDB pdb in pdbs) {
            pdb.SetSelect(true, false);
        }
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.cai(pRender);
        }
        return this.AddVP(displayStyle);
    }
    
    public virtual unsafe ProteinInsightInterface.IVP AddVP(ProteinInsightInterface.IPDB pdb, ProteinInsightInterface.IProteinInsight.IDisplayStyle displayStyle) {
        this.SetSelect(false, false);
        pdb.SetSelect(true, false);
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.cai(pRender);
        }
        return this.AddVP(displayStyle);
    }
    
    /// <summary>
    /// The view makes a display of the selected atoms in that style; null when it made none.
    /// </summary>
    public virtual unsafe ProteinInsightInterface.IVP AddVP(ProteinInsightInterface.IProteinInsight.IDisplayStyle displayStyle) {
        // With no active view, null is returned before anything is counted.
        CView* pView = Module1.GetActiveView();
        if (pView == null) {
            return null;
        }
        // The count is taken through VPs, so it already reflects the renderer and needs a
        // workspace; VPs is null without one. The command id is ID_DISPLAY_WIREFRAME plus the
        // style's numeric value, so value 2 sends 40403. SendMessageA waits for the view to handle
        // the command, and PumpMessage lets follow-up messages run before the second count.
        int nVP = this.VPs.Count;
        Module1.SendMessageA(pView->m_hWnd, WM_COMMAND, ID_DISPLAY_WIREFRAME + (uint)displayStyle, 0);
        Module1.PumpMessage();
        System.Collections.Generic.List<ProteinInsightInterface.IVP> arrayVP = this.VPs;
        // New displays are appended after kept ones, so when the list has grown, its last entry is
        // the display just made.
        if (arrayVP.Count > nVP) {
            return arrayVP[arrayVP.Count - 1];
        }
        return null;
    }
    
    public virtual unsafe void Idle(float millisecond) {
        // GetTickCount is unsigned, so the difference stays correct when the tick count wraps
        // around. Example: with millisecond 100, messages are pumped until more than 100 ms have
        // passed since the start. With a negative value the loop is skipped, but the redraw and
        // the two pumps before it still run.
        uint tickStart = Module1.GetTickCount();
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.caw((CD3DApplication*)pRender);
        }
        Module1.PumpMessage();
        Module1.PumpMessage();
        while (Module1.GetTickCount() - tickStart <= millisecond) {
            Module1.PumpMessage();
        }
    }
    
    /// <summary>
    /// Null outside a workspace.
    /// </summary>
    public virtual ProteinInsightInterface.IPropertyScene Property {
        get {
            return this.m_pPropertyScene;
        }
    }
    
    public virtual ProteinInsightInterface.IMovie Movie {
        get {
            return this.m_pMovie;
        }
    }
    
    public virtual ProteinInsightInterface.IUtility Utility {
        get {
            return this.m_pUtility;
        }
    }
    
    public virtual unsafe Microsoft.DirectX.Vector3 Center {
        get {
            CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
            if (pRender != null) {
                // Reads three floats 4 bytes apart from offset 1128, fresh on each access;
                // SizeRadius reads the float right after them, at 1140.
                return new Microsoft.DirectX.Vector3(*(float*)((byte*)pRender + 1128), *(float*)((byte*)pRender + 1132), *(float*)((byte*)pRender + 1136));
            }
            else {
                return new Microsoft.DirectX.Vector3(0.0f, 0.0f, 0.0f);
            }
        }
    }
    
    public virtual unsafe float SizeRadius {
        get {
            CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
            if (pRender != null) {
                return *(float*)((byte*)pRender + 1140);
            }
            // Zero when there is no renderer, like Center's zero vector.
            return 0f;
        }
    }
    
    /// <summary>
    /// The option is a bit mask; flags combine, and they run in the order camera, light, clip plane,
    /// scene whatever order the caller set them.
    /// </summary>
    public virtual unsafe void ViewAll(ProteinInsightInterface.IProteinInsight.IViewAllOption option) {
        // Option 0 does nothing; Camera combined with ClipPlane calls bzv and then bzu. Without a
        // renderer no flag has any effect.
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            if ((option & ProteinInsightInterface.IProteinInsight.IViewAllOption.Camera) != 0) {
                Module1.bzv(pRender);
            }
            if ((option & ProteinInsightInterface.IProteinInsight.IViewAllOption.Light) != 0) {
                // The light option runs the same call for index 0 and index 1, matching the two lights built
                // in the scene.
                Module1.bzw(pRender, 0);
                Module1.bzw(pRender, 1);
            }
            if ((option & ProteinInsightInterface.IProteinInsight.IViewAllOption.ClipPlane) != 0) {
                // The clip-plane option calls the same routine as ICamera.AutoSetNearFarClipPlane.
                Module1.bzu(pRender);
            }
            if ((option & ProteinInsightInterface.IProteinInsight.IViewAllOption.Scene) != 0) {
                Module1.bzx(pRender);
            }
        }
    }
    
    public virtual unsafe void ViewAllInitPos() {
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.bzy(pRender);
        }
    }
    
    public virtual unsafe void RayTracingPovRay() {
        CProteinVistaRenderer* pRender = Module1.GetProteinVistaRenderer();
        if (pRender != null) {
            Module1.caj(pRender);
        }
    }
    
    /// <summary>
    /// Both branches drop the same references; the flag only picks which helper runs.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
        if (disposing) {
            this.DestroyOnDispose();
        }
        else {
            this.DestroyOnFinalize();
        }
    }
    
    public void Dispose() {
        this.Dispose(true);
        // SuppressFinalize keeps the finalizer path from running again for an object already
        // cleaned by Dispose(true).
        System.GC.SuppressFinalize(this);
    }
}

namespace ATL {
    /// <summary>
    /// A four-byte struct with sequential layout. CopyFrom and Release pass their pointers straight
    /// to byt and byu, so what copying or releasing does is decided there.
    /// </summary>
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB()]
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size=4)]
    [System.Runtime.CompilerServices.NativeCppClass()]
    internal struct Handle {
        [System.Runtime.CompilerServices.SpecialName()]
        public static unsafe void CopyFrom(Handle* target, Handle* source) {
            Module1.byt(target, source);
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public static unsafe void Release(Handle* handle) {
            Module1.byu(handle);
        }
    }
}

namespace std {
    /// <summary>
    /// Every struct in this namespace has a CopyFrom with an empty body, so calling it leaves the
    /// target unchanged.
    /// </summary>
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB()]
    [System.Runtime.CompilerServices.NativeCppClass()]
    internal struct NodeLink {
        [System.Runtime.CompilerServices.SpecialName()]
        public static unsafe void CopyFrom(NodeLink* target, NodeLink* source) {
        }
    }
    
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB()]
    [System.Runtime.CompilerServices.NativeCppClass()]
    internal struct NodeIterator {
        [System.Runtime.CompilerServices.SpecialName()]
        public static unsafe void CopyFrom(NodeIterator* target, NodeIterator* source) {
        }
    }
    
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB()]
    [System.Runtime.CompilerServices.NativeCppClass()]
    internal struct TreeLink {
        [System.Runtime.CompilerServices.SpecialName()]
        public static unsafe void CopyFrom(TreeLink* target, TreeLink* source) {
        }
    }
    
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB()]
    [System.Runtime.CompilerServices.NativeCppClass()]
    internal struct RefCounter {
        [System.Runtime.CompilerServices.SpecialName()]
        public static unsafe void CopyFrom(RefCounter* target, RefCounter* source) {
        }
    }
    
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB()]
    [System.Runtime.CompilerServices.NativeCppClass()]
    internal struct BufferSlot {
        [System.Runtime.CompilerServices.SpecialName()]
        public static unsafe void CopyFrom(BufferSlot* target, BufferSlot* source) {
        }
    }
    
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB()]
    [System.Runtime.CompilerServices.NativeCppClass()]
    internal struct ListNode {
        [System.Runtime.CompilerServices.SpecialName()]
        public static unsafe void CopyFrom(ListNode* target, ListNode* source) {
        }
    }
    
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB()]
    [System.Runtime.CompilerServices.NativeCppClass()]
    internal struct MapEntry {
        [System.Runtime.CompilerServices.SpecialName()]
        public static unsafe void CopyFrom(MapEntry* target, MapEntry* source) {
        }
    }
    
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB()]
    [System.Runtime.CompilerServices.NativeCppClass()]
    internal struct PairStorage {
        [System.Runtime.CompilerServices.SpecialName()]
        public static unsafe void CopyFrom(PairStorage* target, PairStorage* source) {
        }
    }
    
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB()]
    [System.Runtime.CompilerServices.NativeCppClass()]
    internal struct SetNode {
        [System.Runtime.CompilerServices.SpecialName()]
        public static unsafe void CopyFrom(SetNode* target, SetNode* source) {
        }
    }
    
    /// <summary>
    /// ArrayHolder follows the same empty-CopyFrom shape as the other structs here.
    /// </summary>
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB()]
    [System.Runtime.CompilerServices.NativeCppClass()]
    internal struct ArrayHolder {
        [System.Runtime.CompilerServices.SpecialName()]
        public static unsafe void CopyFrom(ArrayHolder* target, ArrayHolder* source) {
        }
    }
    
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB()]
    [System.Runtime.CompilerServices.NativeCppClass()]
    internal struct QueueNode {
        [System.Runtime.CompilerServices.SpecialName()]
        public static unsafe void CopyFrom(QueueNode* target, QueueNode* source) {
        }
    }
}
