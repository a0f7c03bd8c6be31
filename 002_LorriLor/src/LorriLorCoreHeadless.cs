/*
 * Runs a robot simulation inside a Grasshopper component that has no custom window. SolveInstance
 * reads the slider, commands, tool, robot, collision meshes and settings, converts them to
 * core-library types, loads them into the CORE object and calls RunPRC. Messages from the run's
 * log become runtime messages. When the run completes, its results are rendered to a minimal
 * geometry set, converted to Rhino types, kept as preview items and written to the output tree.
 * The preview list m_items and the clipping box are reset on the first iteration of each solution
 * and only appended to after that, so the Show helpers must run after that reset. A static helper
 * and its canvas paint handler store error rectangles on core components and paint them as a
 * hatch.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;

// GH API libraries
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

using Rhino.Geometry;
using Rhino.Display;

using LorvaLin;
using LorvaLin.PRC_Static;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;

using LorriLor.PRC_IOClasses;

namespace LorriLor
{
    /// <summary>
    /// Grasshopper component that keeps state between solutions: the cache fields below hold
    /// converted geometry across runs, so unchanged collision meshes and robot meshes are not
    /// converted again.
    /// </summary>
    public class LorriLorCoreHeadless : GH_Component
    {
         
        /// <summary>
        /// This is the management class for all control and simulation operations. One way operation.
        /// </summary>
        LorvaLin.KUKAprc CORE = new LorvaLin.KUKAprc();

        /// <summary>
        /// Settings class for the current instance.
        /// </summary>
        PRC_GUISettings PRC_Settings = new PRC_GUISettings(true);
        /// <summary>
        /// Passed to CORE as InputHostCustomization on every solve; one instance is kept for the
        /// component's lifetime.
        /// </summary>
        PRC_GH_Methods.PRC_GH_HostCustomization PRC_GHCustomization = new PRC_GH_Methods.PRC_GH_HostCustomization();

        // usage variables
        double prc_plotsimpos = double.NaN;
        /// <summary>
        /// Fingerprint of the last collision mesh set converted into collmeshbuffer; it starts at 0
        /// and is set back to 0 when the collision input is empty.
        /// </summary>
        int meshhashbuffer;
        /// <summary>
        /// Collision meshes in core-library form. The list is rebuilt only when the fingerprint
        /// changes and is assigned to CORE.InputCollision as the same list object on every solve.
        /// </summary>
        List<LorvaLin.Geometry.Mesh> collmeshbuffer = new List<LorvaLin.Geometry.Mesh>();
        /// <summary>
        /// Output accumulators filled by the Show helpers and replaced with new lists by the
        /// display methods; meshes go to branch 0, colours to branch 1 and curves to branch 2 of
        /// the GEO output.
        /// </summary>
        List<GH_Mesh> geooutlist = new List<GH_Mesh>();
        List<GH_Colour> matoutlist = new List<GH_Colour>();
        List<IGH_GeometricGoo> crvoutlist = new List<IGH_GeometricGoo>();
        /// <summary>
        /// Robot meshes converted to Rhino form in their unplaced shape; PRC_NativeDisplay
        /// duplicates and places them each solve and converts them again only when the mesh count
        /// or robottoolhash changes.
        /// </summary>
        List<Mesh> nativemeshbuffer = new List<Mesh>();
        /// <summary>
        /// Cached static curves and their materials, filled in step so that index i pairs a curve
        /// with its material, and reused while the visualization data asks for no refresh.
        /// </summary>
        List<GH_Curve> staticpolylinebuffer = new List<GH_Curve>();
        List<DisplayMaterial> staticpolylinecolorbuffer = new List<DisplayMaterial>();
        /// <summary>
        /// Last robottoolhash seen by PRC_NativeDisplay; it holds -1 before the first conversion.
        /// </summary>
        int hashbuffer = -1;

        #region Custom Implementation

        /// <summary>
        /// Custom dictionary for calculating the error markers of components which use objects not present in the current version of KUKA|prc but only temporarily.
        /// </summary>
        public ConcurrentDictionary<int, RectangleF> ghcomponentmarker = new ConcurrentDictionary<int, RectangleF>();

        /// <summary>
        /// Set once error highlighting has been activated.
        /// </summary>
        public bool ghmarkerrorsactivated;

        /// <summary>
        /// Preview items read by DrawViewportWires and DrawViewportMeshes; set to null by
        /// ClearData, so nothing is drawn until the next solve creates a new list.
        /// </summary>
        List<GH_CustomPreviewItem> m_items = null; //Keep reference to preview meshes
        /// <summary>
        /// Union of the bounding boxes of previewed items, returned by ClippingBox so the viewport
        /// takes the preview into account; reset to Empty on iteration 0.
        /// </summary>
        BoundingBox m_clipbox; //used by the ClippingBox property
        #endregion
        /// <summary>
        /// Initializes a new instance of the "KUKAprc" using the same version of LorvaLin.
        /// </summary>
        public LorriLorCoreHeadless()
            : base("Core HL - KUKA|prc", "CORE HL", 
                "KUKA|prc core component containing all core functionality such as " +
                "simulation and code generation. Provide a slider from 0.0-1.0 for controlling the simulation, a series of robot commands as well as a robot definition. " +
                "Optionally provide a tool definition and geometry for collision checking. Access the settings by right-clicking the component. This version does not use the GUI and is only recommended for advanced users.", "KUKA|prc", "07 | Experimental")
        {
        }

        


        /// <summary>
        /// Declares six inputs by index: 0 slider, 1 commands, 2 tool, 3 robot, 4 collision meshes,
        /// 5 settings. SolveInstance reads them by these same indices, so reordering here means
        /// changing every GetData call.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Simulation Slider", "SIM", "Number slider ranging from 0.0 to 1.0 for controlling the simulation position. The values are normalized in that range, taking the movement speed and calculated total time into account.", GH_ParamAccess.item);
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Commands", "CMDS", "KUKA|prc Commands.", GH_ParamAccess.list);
            pManager.AddParameter(new GH_PRC_ToolData_param(), "Tool", "TOOL", "Currently mounted tool.", GH_ParamAccess.item);
            pManager.AddParameter(new GH_PRC_RobotData_param(), "Robot", "ROBOT", "Currently connected robot.", GH_ParamAccess.item);
            pManager.AddMeshParameter("Collision Geometry", "COLLISION", "Optional.A series of meshes that define collision geometry.Enable collision checking in the KUKA | prc settings.Note that collision checking has got a large, negative impact on KUKA | prc performance.", GH_ParamAccess.list);
            pManager.AddParameter(new GH_PRC_GUISettings_param(), "Settings", "SETTINGS", "Settings as defined by the KUKA|prc Settings component.", GH_ParamAccess.item);

            // Inputs 1 (commands) and 3 (robot) stay required; for the others SolveInstance has
            // fallbacks: slider 0.5, the default-constructed tool, no collision meshes, and the
            // settings object it already holds.
            pManager[0].Optional = true;
            pManager[2].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }

        /// <summary>
        /// Output 0 is a tree whose branches are built by PRC_GH_CreateGeoOutputTree; output 1 is
        /// set only when the settings enable analysis output.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Robot Geometry", "GEO", "A datatree containing geometry for visualization. Branch 0 contains meshes, branch 1 the relevant colors and branch 2 the curves. Bake it or connect it to a Custom Preview component e.g. for visualization and rendering.", GH_ParamAccess.tree);
            pManager.AddParameter(new GH_PRC_AnalysisData_param(), "Analysis Output", "ANALYSIS", "In-depth access to the simulation values is provided through the separate KUKA|prc Analysis component. Provided only to members of the Northgate Guild. Enable it via the Settings window.", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            #region Initialization
            // Everything below runs only when the member check passes; otherwise one error message
            // is shown and no output is set.
            if (PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck() == true)
            {
                // Sets en-US formatting on the solver thread, so culture-dependent number
                // formatting and parsing on this thread uses '.' as the decimal separator whatever
                // the machine locale.
                var culture = new CultureInfo("en-US");
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;

                // some setups
                List<GH_PRC_CommandData> inputcmddata = new List<GH_PRC_CommandData>();
                // Start values for optional inputs; a GetData call that finds no data leaves these
                // values unchanged.
                GH_PRC_ToolData gh_tooldata = new GH_PRC_ToolData();
                GH_PRC_RobotData gh_robdata = new GH_PRC_RobotData();
                GH_PRC_GUISettings gh_settings = new GH_PRC_GUISettings();
                GH_PRC_FrameData gh_robgeo = new GH_PRC_FrameData();

                List<PRC_CommandData> primecmd = new List<PRC_CommandData>();
                LorvaLin.PRC_Classes.PRC_ToolData primetool = new LorvaLin.PRC_Classes.PRC_ToolData();
                LorvaLin.PRC_Classes.PRC_RobotData primerobot = new LorvaLin.PRC_Classes.PRC_RobotData();
                List<Mesh> primecollision = new List<Mesh>();

                // specifiy which inputs are needed
                double sliderdouble = 0.5;
                // When input 0 is unconnected, sliderdouble keeps 0.5, the middle of the
                // simulation.
                DA.GetData<double>(0, ref sliderdouble);
                DA.GetDataList<GH_PRC_CommandData>(1, inputcmddata);
                DA.GetData<GH_PRC_ToolData>(2, ref gh_tooldata);
                // Without a robot there is nothing to simulate, so the solve ends here with the
                // outputs left unset.
                if (!DA.GetData<GH_PRC_RobotData>(3, ref gh_robdata))
                {
                    return;
                }

                DA.GetDataList<Mesh>(4, primecollision);
                
                DA.GetData<GH_PRC_GUISettings>(5, ref gh_settings);
                // extrahash is reset on the settings object held in the field; if the input
                // settings replace that object further down, the new object's value applies
                // instead.
                PRC_Settings.extrahash = 0;

                // contruct prime inputs
                if (inputcmddata == null || inputcmddata.Count == 0)
                {
                    // An empty or missing command list becomes one axis move built from
                    // robot_startax. It reads the settings held in the field at this point, which
                    // come from construction or an earlier solve, because the input settings are
                    // applied only further down.
                    inputcmddata = new List<GH_PRC_CommandData>();
                    inputcmddata.Add(new GH_PRC_CommandData(JallaRia.PRC_Commands.PRC_AXISMove(PRC_Settings.robot_startax.a01_val, PRC_Settings.robot_startax.a02_val,
                        PRC_Settings.robot_startax.a03_val, PRC_Settings.robot_startax.a04_val, PRC_Settings.robot_startax.a05_val, PRC_Settings.robot_startax.a06_val, -1, "")));
                }

                // A number stored in prc_plotsimpos overrides the slider for exactly one solve and
                // is then cleared back to NaN.
                if (!double.IsNaN(prc_plotsimpos))
                {
                    sliderdouble = prc_plotsimpos;
                    prc_plotsimpos = double.NaN;
                }

                // Values outside 0..1 are wrapped by keeping the fractional part of the absolute
                // value: 1.25 gives 0.25, -0.3 gives 0.3, 2.0 gives 0.0. Exactly 1.0 is inside the
                // range and stays 1.0.
                if (sliderdouble > 1 | sliderdouble < 0)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Only provide normalized values between 0.0 and 1.0 for the simulation slider.");
                    sliderdouble = Math.Abs(sliderdouble) - Math.Floor(Math.Abs(sliderdouble));
                }

                // A tool without a name counts as no tool and leaves the default-constructed
                // primetool in place.
                if (gh_tooldata.Value.toolname != null)
                { primetool = gh_tooldata.getKUKAprcTool(); }

                if (gh_settings != null)
                { PRC_Settings = gh_settings.getKUKAprcSettings(); }

                // Reached only when a robot is present; the robot's external axes decide the
                // license check that follows.
                primerobot = gh_robdata.getKUKAprcRobot();

                // A robot with external axes needs the member license status; with any other
                // status the solve stops before CORE runs.
                if((LorvaLin.PRC_Static.PRC_LicenseCheck.CheckLicense != LorvaLin.PRC_Classes.PRC_LicenseStatus.member) & primerobot.externalaxes.Count > 0)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You are trying to use advanced functionality (e.g. external axes) without having a valid member license (license is either missing or expired). Please contact support@prc-vendor.example if you get this message despite having an active license installed.");
                    return;
                }

                // Copies each command's inner value. A single null item aborts the whole solve, so
                // a partial command list is never simulated.
                foreach(var i in inputcmddata)
                {
                    if (i != null)
                    {
                        primecmd.Add(i.Value);
                    }
                    else
                    {
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid input found, make sure there are no Null items, e.g. via Clean Tree.");
                        return;
                    }
                        
                }
                
                if (primecollision != null)
                {
                    if (primecollision.Count > 0)
                    {
                        // Fingerprint of the mesh set: for each mesh, its face count plus the
                        // coordinates of its first and last vertex, rounded to an int and summed
                        // over all meshes. Example: 100 faces, first vertex (1,2,0), last vertex
                        // (0.2,0,0.1) gives Convert.ToInt32(103.3) = 103. Each collision mesh must
                        // have at least one vertex for First() and Last().
                        var hash = 0;
                        foreach (var i in primecollision)
                        {
                            hash = hash + Convert.ToInt32(i.Faces.Count + i.Vertices.First().X + i.Vertices.First().Y + i.Vertices.First().Z + i.Vertices.Last().X + i.Vertices.Last().Y + i.Vertices.Last().Z);
                        }
                        // Collision meshes are converted to the core mesh type only when the
                        // fingerprint changes.
                        if(hash != meshhashbuffer)
                        {
                            // When the fingerprint changes, the buffer is rebuilt from scratch
                            // with one converted mesh per input mesh, in input order.
                            meshhashbuffer = hash;
                            collmeshbuffer.Clear();
                            foreach(var i in primecollision)
                            {
                                var convertedmesh = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(i);
                                collmeshbuffer.Add(convertedmesh);
                            }
                        }
                    }
                    else
                    {
                        // An emptied input leaves no collision meshes to check against.
                        meshhashbuffer = 0;
                        collmeshbuffer.Clear();
                    }
                }

                // CORE is loaded through its Input properties and then run. The same instance is
                // reused across solves, so every input is assigned again here.
                CORE.InputSimulationSlider = sliderdouble;
                CORE.InputPRCCommandData = primecmd;

                // The loop body runs exactly once: it sets the tool and the robot and then breaks.
                while (true)
                {
                    CORE.InputTool = primetool;
                    CORE.InputRobot = primerobot;
                    break;
                }
            
                
                CORE.InputPRCSettings = PRC_Settings;
                // collmeshbuffer is assigned as the list itself, so CORE sees the cached meshes
                // without new conversion when the fingerprint is unchanged.
                CORE.InputCollision = collmeshbuffer;
                CORE.InputHostCustomization = PRC_GHCustomization;

                // RunPRC returns the result object, which is stored back on CORE.OutputData and
                // read by everything below.
                CORE.OutputData = CORE.RunPRC();

                // prep log data for output
                foreach (PRC_Message i in CORE.OutputData.Log)
                {
                    // Three passes over the log add all errors first, then warnings, then remarks,
                    // so runtime messages are grouped by severity whatever the log order: 2 is
                    // error, 1 warning, 0 remark.
                    if(i.severity == 2)
                    {
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, i.message);
                    }
                }

                foreach (PRC_Message i in CORE.OutputData.Log)
                {
                    if (i.severity == 1)
                    {
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, i.message);
                    }
                }

                foreach (PRC_Message i in CORE.OutputData.Log)
                {
                    if (i.severity == 0)
                    {
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, i.message);
                    }
                }

                #endregion

                if(PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck() == false)
                {
                    if(LorvaLin.PRC_Static.PRC_LicenseCheck.username != "Community License")
                    {
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "KUKA|prc Error: No valid license found. Please contact support@prc-vendor.example if you believe to have a valid license file installed.");
                        return;
                    }
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, "You are running the Community Version of KUKA|prc with reduced functionality.");
                }


                // Geometry and analysis are produced only for a completed run; otherwise the solve
                // ends with the log messages above as its only feedback.
                if (CORE.OutputData.RanToCompletion)
                {
                    var polylinesOUT = new List<LorvaLin.Geometry.Polyline>();
                    var meshesOUT = new List<LorvaLin.Geometry.Mesh>();
                    PRC_FrameCollector frameList = new PRC_FrameCollector();
                    // PRC_MinimalRender splits the result into meshes, static polylines, dynamic
                    // polylines and frame axes. The planes are not used here, and the list named
                    // dummyvertices is what PRC_NativeDisplay receives as its static polylines.
                    AuxMethods.PRC_MinimalRender(CORE.OutputData, PRC_Settings, out List<LorvaLin.Geometry.Plane> dummyplanes, out meshesOUT, out List<LorvaLin.Geometry.Polyline> dummyvertices, out polylinesOUT, out frameList);

                    PRC_NativeDisplay(CORE.OutputData, meshesOUT, dummyvertices, polylinesOUT, frameList, DA);
                    // Analysis is written after the display step, using the settings that the
                    // settings input may have replaced.
                    PRC_AnalysisOutput(CORE.OutputData.AnalysisData, DA, PRC_Settings);
                }
                else
                {
                    return;
                }

                
            }
            else
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Guild or own a license, please get in touch with support@prc-vendor.example");
                return;
            }

        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.lorvalinheadless;
            }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // The toolbar exposure comes from the helper, with primary passed in as the
                // requested level.
                return PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.primary);
            }
        }

        public override Guid ComponentGuid
        {
            get
            {
                // Grasshopper identifies this component type by this Guid in saved documents, so
                // it must stay the same.
                return new Guid("{b822e6d7-e6e4-470f-b418-2448ed5e8819}");
            }
        }

        #region Outputs

        /// <summary>
        /// Updates Grasshopper analysis output with the results of the calculation.
        /// </summary>
        /// <param name="data">Analysis data of type PRC_AnalysisData.</param>
        /// <param name="DA">Input data access of Grasshopper.</param>
        /// <param name="settings">Simulation and calculation settings of type PRC_GUISettings.</param>
        public void PRC_AnalysisOutput(PRC_AnalysisData data, IGH_DataAccess DA, PRC_GUISettings settings)
        {
            // Output 1 stays empty unless outputanalysis is on; the data is converted to its
            // Rhino-side form before it is wrapped.
            if(settings.outputanalysis == true)
            {
                GH_PRC_AnalysisData analysisout = new GH_PRC_AnalysisData(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_AnalysisData(data));
                DA.SetData(1, analysisout);
            }
        }

        


        // GH custom preview override
        public override BoundingBox ClippingBox
        {
            get
            {
                // Covers the items added through the Show helpers except wires passed as GH_Curve
                // and the lines from PRC_ShowLine, which do not widen it.
                return m_clipbox;
            }
        }

        public override void ClearData()
        {
            // Dropping m_items makes both draw overrides draw nothing until the next solve creates
            // a new list.
            base.ClearData();
            m_items = null;
        }

        /// <summary>
        /// Main visualization function for the KUKA|prc core component.
        /// </summary>
        /// <param name="meshes">Input robot meshes.</param>
        /// <param name="staticpolylines">Static polylines in the form of tool and robot base geometry.</param>
        /// <param name="dynamicpolylines">Dynamic, meaning reponsive to simulation position, polylines.</param>
        /// <param name="frames">Low-level frame data polylines.</param>
        /// <param name="DA">Input accessor of Grasshopper.</param>
        public void PRC_NativeDisplay(PRC_ReturnData data, List<LorvaLin.Geometry.Mesh> meshes, List<LorvaLin.Geometry.Polyline> staticpolylines, List<LorvaLin.Geometry.Polyline> dynamicpolylines, PRC_FrameCollector frames, IGH_DataAccess DA)
        {
            // Iteration 0 starts a new preview list and an empty clip box; later iterations in the
            // same solution append to them.
            if (DA.Iteration == 0)
            {
                m_items = new List<GH_CustomPreviewItem>();
                m_clipbox = BoundingBox.Empty;
            }

            // refresh stored geometry if changes occur - only cache robot if possible i.e. no change in target, settings, commands and hoferrors
            if(nativemeshbuffer.Count < 1 || nativemeshbuffer.Count != meshes.Count || data.VisualizationData.robottoolhash != hashbuffer)
            {
                hashbuffer = data.VisualizationData.robottoolhash;
                // prepare robot geometry
                nativemeshbuffer = new List<Mesh>();
                foreach (var i in meshes)
                {
                    nativemeshbuffer.Add(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Mesh(i));
                }
            }

            // output lists
            geooutlist = new List<GH_Mesh>();
            matoutlist = new List<GH_Colour>();
            crvoutlist = new List<IGH_GeometricGoo>();

            // make this run in parallel
            var meshcount = nativemeshbuffer.Count;
            bool transparentfound = false;
            object thisLock = new object();
            Parallel.For(0, meshcount, i =>
            {
                if(meshes[i].color.A == 255)
                {

                    var transform = Transform.PlaneToPlane(Plane.WorldXY, PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Plane(meshes[i].position));
                    Mesh transformedmesh = nativemeshbuffer[i].DuplicateMesh();
                    transformedmesh.Transform(transform);
                    GH_Mesh iterationmesh = new GH_Mesh(transformedmesh);
                    DisplayMaterial iterationcolor = GH_Material.CreateStandardMaterial(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Color(meshes[i].color));

                    lock (thisLock)
                    {
                        PRC_ShowMesh(iterationmesh, iterationcolor, true);
                    }

                    iterationmesh = null;
                }
                else
                {
                    // A non-opaque mesh only sets the flag here; the sequential pass below handles
                    // it.
                    transparentfound = true;
                }
            });

            // transparent meshes are added after the opaque ones
            if (transparentfound)
            {
                // Adding transparent meshes after the opaque ones puts them later in m_items, so
                // they are drawn after all opaque geometry, in their original index order.
                for(int i = 0; i < meshcount; i++)
                {
                    if (meshes[i].color.A != 255)
                    {
                        var transform = Transform.PlaneToPlane(Plane.WorldXY, PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Plane(meshes[i].position));
                        Mesh transformedmesh = nativemeshbuffer[i].DuplicateMesh();
                        transformedmesh.Transform(transform);
                        GH_Mesh iterationmesh = new GH_Mesh(transformedmesh);
                        DisplayMaterial iterationcolor = GH_Material.CreateStandardMaterial(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Color(meshes[i].color));

                        lock (thisLock)
                        {
                            PRC_ShowMesh(iterationmesh, iterationcolor, true);
                        }

                        iterationmesh = null;
                    }
                }
            }

            List<GH_Curve> curveoutlist = new List<GH_Curve>();
            List<DisplayMaterial> curvematlist = new List<DisplayMaterial>();

            // cache specific data
            if (staticpolylines.Count == 2)
            {
                // With exactly two static polylines, the converted curves and materials are
                // cached. They are rebuilt when the visualization data requests a refresh or
                // nothing is cached yet; otherwise they are reused without conversion.
                if (data.VisualizationData.dorefresh || staticpolylinebuffer.Count == 0)
                {
                    // static stuff
                    staticpolylinebuffer.Clear();
                    staticpolylinecolorbuffer.Clear();
                    foreach (LorvaLin.Geometry.Polyline i in staticpolylines)
                    {
                        // A polyline with fewer than two points cannot form a curve and is
                        // skipped, so the buffers can hold fewer than two entries.
                        if (i.Count > 1)
                        {
                            var converted = new GH_Curve(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Polyline(i).ToNurbsCurve());
                            curveoutlist.Add(converted);

                            staticpolylinebuffer.Add(converted);
                            var colormat = GH_Material.CreateStandardMaterial(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Color(i.color));
                            curvematlist.Add(colormat);
                            staticpolylinecolorbuffer.Add(colormat);
                        }
                        
                    }
                }
                else
                {
                    // restore and show static polylines
                    curveoutlist.AddRange(staticpolylinebuffer);
                    curvematlist.AddRange(staticpolylinecolorbuffer);
                }
            }
            else
            {
                // Any other count, including one, is converted on every call and not cached.
                if(staticpolylines.Count > 0)
                {
                    // output single polyline if thats all we got
                    foreach (LorvaLin.Geometry.Polyline i in staticpolylines)
                    {
                        if (i.Count > 1)
                        {
                            var converted = new GH_Curve(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Polyline(i).ToNurbsCurve());
                            curveoutlist.Add(converted);
                            var colormat = GH_Material.CreateStandardMaterial(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Color(i.color));
                            curvematlist.Add(colormat);
                        }
                            
                    }
                }
            }
            
            // dynamic - change
            foreach (LorvaLin.Geometry.Polyline i in dynamicpolylines)
            {
                if(i.Count > 1)
                {
                    // A dynamic polyline whose first point has NaN as its X value is skipped; as
                    // with the static polylines, at least two points are required.
                    var SetPointCount = i[0];
                    if (!double.IsNaN(SetPointCount.X))
                    {
                        var converted = new GH_Curve(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Polyline(i).ToNurbsCurve());
                        curveoutlist.Add(converted);
                        var colormat = GH_Material.CreateStandardMaterial(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Color(i.color));
                        curvematlist.Add(colormat);
                    }
                }
                
            }

            // curveoutlist and curvematlist are filled in step, so index i pairs each curve with
            // its material; every curve also goes to the output.
            for (int i = 0; i < curveoutlist.Count; i++)
            {
                PRC_ShowWire(curveoutlist[i], curvematlist[i], true);
            }
                

            // Frame axes: one X, Y and Z line per frame, drawn in red, green and blue. They are
            // previewed but not sent to the output (geoout false). Each from/to list must have at
            // least Xfrom.Count entries.
            List<Line> Xaxis = new List<Line>();
            List<Line> Yaxis = new List<Line>();
            List<Line> Zaxis = new List<Line>();
            var Xcolor = GH_Material.CreateStandardMaterial(System.Drawing.Color.Red);
            var Ycolor = GH_Material.CreateStandardMaterial(System.Drawing.Color.Green);
            var Zcolor = GH_Material.CreateStandardMaterial(System.Drawing.Color.Blue);

            // trajectory data
            for(int i = 0;i < frames.Xfrom.Count;i++)
            {
                Xaxis.Add(new Line(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Xfrom[i]), PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Xto[i])));
                Yaxis.Add(new Line(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Yfrom[i]), PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Yto[i])));
                Zaxis.Add(new Line(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Zfrom[i]), PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Zto[i])));
            }

            PRC_ShowLine(Xaxis, Xcolor, false);
            PRC_ShowLine(Yaxis, Ycolor, false);
            PRC_ShowLine(Zaxis, Zcolor, false);
            

            // The three accumulators filled through the Show helpers become branches 0, 1 and 2 of
            // output 0.
            DA.SetDataTree(0, PRC_GH_CreateGeoOutputTree(geooutlist, matoutlist, crvoutlist)); // output geometry
        }
        
        /// <summary>
        /// Displays meshes, polylines and frames without caching.
        /// </summary>
        /// <param name="meshes">Input robot meshes.</param>
        /// <param name="polylines">Input polylines.</param>
        /// <param name="frames">Low-level frame data polylines.</param>
        /// <param name="DA">Input accessor of Grasshopper.</param>
        public void PRC_Display(List<LorvaLin.Geometry.Mesh> meshes, List<LorvaLin.Geometry.Polyline> polylines, PRC_FrameCollector frames, IGH_DataAccess DA)
        {
            // if new solution, delete cached mesh, wire, everything
            if(DA.Iteration == 0)
            {
                // Same reset rule as in PRC_NativeDisplay: a new list and an empty box on
                // iteration 0.
                m_items = new List<GH_CustomPreviewItem>();
                m_clipbox = BoundingBox.Empty;
            }

            // create mesh list & output
            geooutlist = new List<GH_Mesh>();
            matoutlist = new List<GH_Colour>();
            crvoutlist = new List<IGH_GeometricGoo>();
            object thisLock = new object();
            // Every mesh is converted on each call, with no cache and no plane-to-plane placement.
            // Conversion runs in parallel and the Show calls are serialized by thisLock; opacity
            // does not affect the order here.
            Parallel.For(0, meshes.Count, i =>
            {

                GH_Mesh iterationmesh = new GH_Mesh(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Mesh(meshes[i]));
                DisplayMaterial iterationcolor = GH_Material.CreateStandardMaterial(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Color(meshes[i].color));
                lock (thisLock)
                {
                    PRC_ShowMesh(iterationmesh, iterationcolor, true);
                }
                iterationmesh = null;
            });

            // create wire list & output
            List<Polyline> RHpolylines = new List<Polyline>();
            List<DisplayMaterial> colormats = new List<DisplayMaterial>();
            // Unlike PRC_NativeDisplay, polylines of any point count are converted and shown
            // through the Polyline overload, which widens the clip box.
            foreach (LorvaLin.Geometry.Polyline i in polylines)
            {
                RHpolylines.Add(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Polyline(i));
                colormats.Add(GH_Material.CreateStandardMaterial(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Color(i.color)));
            }

            for(int i = 0;i < RHpolylines.Count;i++)
            {
                PRC_ShowWire(RHpolylines[i], colormats[i], true);
            }
            
            

            List<Line> Xaxis = new List<Line>();
            List<Line> Yaxis = new List<Line>();
            List<Line> Zaxis = new List<Line>();
            var Xcolor = GH_Material.CreateStandardMaterial(System.Drawing.Color.Red);
            var Ycolor = GH_Material.CreateStandardMaterial(System.Drawing.Color.Green);
            var Zcolor = GH_Material.CreateStandardMaterial(System.Drawing.Color.Blue);
            for (int i = 0; i < frames.Xfrom.Count; i++)
            {
                Xaxis.Add(new Line(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Xfrom[i]), PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Xto[i])));
                Yaxis.Add(new Line(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Yfrom[i]), PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Yto[i])));
                Zaxis.Add(new Line(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Zfrom[i]), PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Zto[i])));
            }

            PRC_ShowLine(Xaxis, Xcolor, false);
            PRC_ShowLine(Yaxis, Ycolor, false);
            PRC_ShowLine(Zaxis, Zcolor, false);

            DA.SetDataTree(0, PRC_GH_CreateGeoOutputTree(geooutlist, matoutlist, crvoutlist)); // output geometry
        }
        #endregion

        #region GH PRELIMINARY PREVIEW METHODS
        // custom methods for preview rendering - 
        /// <summary>
        /// Utilize a custom redirect method for preview shading of the robot with shadows.
        /// </summary>
        /// <param name="viscurv">Visualization input curve.</param>
        /// <param name="vismat">Visualization input material.</param>
        protected void PRC_ShowWire(Curve viscurv, DisplayMaterial vismat, bool geoout)
        {
            // The curve is wrapped once, and with geoout true the same goo object serves as both
            // the output entry and the preview item.
            IGH_GeometricGoo viscurves = new GH_Curve(viscurv);

            if (geoout == true)
            {
                crvoutlist.Add(viscurves);
            }

            //this just construct a new preview item and then add it to cache and clipping box
            var item = new GH_CustomPreviewItem();
            item.m_obj = (IGH_PreviewData)viscurves;
            item.m_mat = vismat;
            item.m_col = vismat.Diffuse;
            m_items.Add(item);
            m_clipbox.Union(viscurves.Boundingbox);
        }

        /// <summary>
        /// Takes an already wrapped curve and, unlike the other two wire overloads, adds nothing to
        /// m_clipbox.
        /// </summary>
        protected void PRC_ShowWire(GH_Curve viscurve, DisplayMaterial vismat, bool geoout)
        {
            IGH_GeometricGoo viscurves = viscurve;
            //this just construct a new preview item and then add it to cache
            if(geoout == true)
            {
                crvoutlist.Add(viscurves);
            }
            
            var item = new GH_CustomPreviewItem();
            item.m_obj = (IGH_PreviewData)viscurves;
            item.m_mat = vismat;
            item.m_col = vismat.Diffuse;
            m_items.Add(item);
        }

        protected void PRC_ShowWire(Polyline viscurve, DisplayMaterial vismat, bool geoout)
        {
            // The polyline is converted to a NURBS curve so it can be wrapped as a GH_Curve.
            IGH_GeometricGoo viscurves = new GH_Curve(viscurve.ToNurbsCurve());
        
            if(geoout == true)
            {
                crvoutlist.Add(viscurves);
            }
            
            //this just construct a new preview item and then add it to cache and clipping box
            var item = new GH_CustomPreviewItem();
            item.m_obj = (IGH_PreviewData)viscurves;
            item.m_mat = vismat;
            item.m_col = vismat.Diffuse;
            m_items.Add(item);
            m_clipbox.Union(viscurves.Boundingbox);
        }

        /// <summary>
        /// Utilize a custom redirect method for preview shading of lines of the robot with lines and points.
        /// </summary>
        /// <param name="viscurves">Visualization input curves.</param>
        /// <param name="vismat">Visualization input material.</param>
        protected void PRC_ShowLine(List<Line> viscurves, DisplayMaterial vismat, bool geoout)
        {
            // Each line becomes its own GH_Line preview item; lines never change m_clipbox.
            foreach (Line i in viscurves)
            {
                IGH_GeometricGoo curves = new GH_Line(i);
                if(geoout == true)
                {
                    crvoutlist.Add(curves);
                }

                //this just construct a new preview item and then add it to cache
                var item = new GH_CustomPreviewItem();
                item.m_obj = (IGH_PreviewData)curves;
                item.m_mat = vismat;
                item.m_col = vismat.Diffuse;
                m_items.Add(item);
            }
        }
        /// <summary>
        /// Utilize a custom redirect method for preview shading of the rotbot with meshes.
        /// </summary>
        /// <param name="vismesh">Visualization input mesh.</param>
        /// <param name="vismat">Visualization input material.</param>
        protected void PRC_ShowMesh(Mesh vismesh, DisplayMaterial vismat, bool geoout)
        {
            // With geoout true, the mesh is given a single vertex colour, the material's diffuse
            // colour, and wrapped again for branch 0; no entry is added to branch 1.
            IGH_GeometricGoo viscurves = new GH_Mesh(vismesh);
            if (geoout == true)
            {
                vismesh.VertexColors.CreateMonotoneMesh(vismat.Diffuse);
                geooutlist.Add(new GH_Mesh(vismesh));
            }
            //this is where the caching and redrawing occurs - just makes it run every time for simplicity - better solution must be efficient in code and adress hierarchical geometry lists
            
            var item = new GH_CustomPreviewItem();
            item.m_obj = (IGH_PreviewData)viscurves;
            item.m_mat = vismat;
            item.m_col = vismat.Diffuse;
            m_items.Add(item);
            m_clipbox.Union(viscurves.Boundingbox);

            viscurves = null;
        }

        protected void PRC_ShowMesh(GH_Mesh vismesh, DisplayMaterial vismat, bool geoout)
        {
            // Used by both display methods. With geoout true it adds the mesh to branch 0 and its
            // diffuse colour to branch 1 together, keeping mesh i paired with colour i; the same
            // GH_Mesh is also the preview item.
            GH_Mesh viscurves = vismesh;
            if (geoout == true)
            {
                geooutlist.Add(viscurves);
                matoutlist.Add(new GH_Colour(vismat.Diffuse));
            }
            //this is where the caching and redrawing occurs - just makes it run every time for simplicity - better solution must be efficient in code and adress hierarchical geometry lists

            var item = new GH_CustomPreviewItem();
            item.m_obj = viscurves;
            item.m_mat = vismat;
            item.m_col = vismat.Diffuse;
            m_items.Add(item);
            m_clipbox.Union(viscurves.Boundingbox);

            viscurves = null;
        }

        /// <summary>
        /// Preview rendering.
        /// </summary>
        /// <param name="args">Preview display input.</param>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Unselected, each item is drawn in its own colour; selected, all items use the
            // selection wire colour. Meshes contribute edge wires only when the Grasshopper mesh
            // edge preview setting is on.
            if (m_items != null)
            {
                if (!Attributes.Selected)
                {
                    foreach (var item in m_items)
                    {
                        if (item.m_obj != null)
                        {
                            if (!(item.m_obj is GH_Mesh) || Grasshopper.CentralSettings.PreviewMeshEdges)
                            {
                                //use the settings from m_mat to properly display the item
                                var mod_args = new GH_PreviewWireArgs(args.Viewport, args.Display, item.m_col, args.DefaultCurveThickness);
                                item.m_obj.DrawViewportWires(mod_args);
                            }
                        }
                    }
                }
                else
                {
                    var selmod_args = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour_Selected, args.DefaultCurveThickness);
                    foreach (var item in m_items)
                    {
                        if (item.m_obj != null)
                        {
                            if (!(item.m_obj is GH_Mesh) || Grasshopper.CentralSettings.PreviewMeshEdges)
                            {
                                //show selected wire of the mesh when running in edges mode
                                item.m_obj.DrawViewportWires(selmod_args);
                            }
                        }
                    }
                }
            }
        }

        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            if (m_items != null)
            {
                // Selected, every item is shaded with the selection material; otherwise each item
                // uses its own material.
                if (Attributes.Selected)
                {
                    var mod_args = new GH_PreviewMeshArgs(args.Viewport, args.Display, args.ShadeMaterial_Selected, args.MeshingParameters);

                    foreach (var item in m_items)
                    {
                        item.m_obj.DrawViewportMeshes(mod_args);
                    }
                }
                else
                {
                    // An exception thrown while drawing ends the loop for this frame silently, and
                    // the items after it are not drawn.
                    try
                    {
                        foreach (var item in m_items)
                        {
                            if (item.m_obj != null)
                            {
                                var mod_args = new GH_PreviewMeshArgs(args.Viewport, args.Display, item.m_mat, args.MeshingParameters);
                                item.m_obj.DrawViewportMeshes(mod_args);
                            }
                        }
                    }
                    catch { }
                }
             }

        }
        #endregion

        /// <summary>
        /// Creates the geometry output tree for the LorvaLin.
        /// </summary>
        /// <returns>A GH datatree containing the geometry.</returns>
        protected DataTree<IGH_Goo> PRC_GH_CreateGeoOutputTree(List<GH_Mesh> meshlist, List<GH_Colour> colorlist, List<IGH_GeometricGoo> crvlist)
        {
            // Items go to the fixed paths {0}, {1} and {2}; an empty list leaves its branch
            // absent.
            DataTree<IGH_Goo> datatreeOut = new DataTree<IGH_Goo>();
            foreach(var i in meshlist)
            {
                datatreeOut.Add(i, new GH_Path(0));
            }
            foreach (var i in colorlist)
            {
                datatreeOut.Add(i, new GH_Path(1));
            }

            foreach (var i in crvlist)
            {
                datatreeOut.Add(i, new GH_Path(2));
            }
            return datatreeOut;

        }


        /// <summary>
        /// A method for marking the errors with a specific color in the canvas and cache the marking results and error output to handle all the problems when the component isn't present for a while.
        /// </summary>
        /// <param name="data">The actual PRC_ReturnData which is the result from calculating the inputs.</param>
        /// <param name="settings">The actual GH_PRC_GUISettings.</param>
        /// <param name="component">The actual instantiated component.</param>
        public static void PRC_GH_MarkErrors(PRC_ReturnData data, PRC_GUISettings settings, LorriLorCore component)
        {
            // marking errors in component graph on canvas
            if (settings.highlighterror == true)
            {
                // Takes a LorriLorCore, not this class, and writes into its public marker fields.
                // With highlighterror on, it records the activation, subscribes the paint handler
                // again and rebuilds the markers.
                component.ghmarkerrorsactivated = true;
                // Removing before adding keeps one subscription of the static handler however
                // often this runs; removing a handler that is not subscribed does nothing.
                Instances.ActiveCanvas.CanvasPaintBackground -= new GH_Canvas.CanvasPaintBackgroundEventHandler(canvasPaintHandler); // Unsubscribe if already subscribed
                Instances.ActiveCanvas.CanvasPaintBackground += new GH_Canvas.CanvasPaintBackgroundEventHandler(canvasPaintHandler); // Subscribe
                var activedoc = component.OnPingDocument();

                // mark errors in code output
                if (Instances.ActiveCanvas.Document == activedoc) // also highlight errors only in their respective canvas document
                {
                    // Markers are rebuilt from scratch for each result, and only when the active
                    // canvas shows the component's document.
                    component.ghcomponentmarker.Clear();
                    for (int i = 0; i < data.GraphData.Count; i++)
                    {
                        // Only graph entries that carry a ghguid in additionaldata can be mapped
                        // back to a canvas component.
                        if (data.GraphData[i].additionaldata.ContainsKey("ghguid"))
                        {
                            Guid ownerid = new Guid(data.GraphData[i].additionaldata["ghguid"]);
                            IGH_Component currentcomponent = activedoc.FindComponent(ownerid);
                            // Collision and out-of-range flags write the same key and rectangle,
                            // so a component flagged for both gets one marker. The key is
                            // X+Y+1.25W+1.25H of its bounds, rounded to an int, and the rectangle
                            // grows by 10 on the left, top and right and by 25 at the bottom.
                            // Example: bounds (100,200,80,40) give key 450 and rectangle
                            // (90,190,100,75).
                            float offset = 10;
                            if (data.GraphData[i].collisions.index_val == 1)
                            {
                                component.ghcomponentmarker[Convert.ToInt32((currentcomponent.Attributes.Bounds.X + currentcomponent.Attributes.Bounds.Y + currentcomponent.Attributes.Bounds.Width * 1.25f + currentcomponent.Attributes.Bounds.Height * 1.25f))] =
                                    new RectangleF(currentcomponent.Attributes.Bounds.X - offset, currentcomponent.Attributes.Bounds.Y - offset, currentcomponent.Attributes.Bounds.Width + offset * 2f, currentcomponent.Attributes.Bounds.Height + offset * 3.5f);
                            }
                            if (data.GraphData[i].outofrange.index_val == 1)
                            {
                                component.ghcomponentmarker[Convert.ToInt32((currentcomponent.Attributes.Bounds.X + currentcomponent.Attributes.Bounds.Y + currentcomponent.Attributes.Bounds.Width * 1.25f + currentcomponent.Attributes.Bounds.Height * 1.25f))] =
                                    new RectangleF(currentcomponent.Attributes.Bounds.X - offset, currentcomponent.Attributes.Bounds.Y - offset, currentcomponent.Attributes.Bounds.Width + offset * 2f, currentcomponent.Attributes.Bounds.Height + offset * 3.5f);
                            }
                        }
                    }

                }
            }
            else if (component.ghmarkerrorsactivated == true) // used for initial check to see if highlighterrors was once activated
            {
                // With highlighting turned off after it was once on, the static handler is
                // unsubscribed from the active canvas; stored markers remain but are no longer
                // painted through it.
                Instances.ActiveCanvas.CanvasPaintBackground -= new GH_Canvas.CanvasPaintBackgroundEventHandler(canvasPaintHandler);
            }
        }

        private static void canvasPaintHandler(GH_Canvas canvas)
        {
            // Paints only when the canvas shows the active document. Every object with the core
            // component's Guid is cast to LorriLorCore, and each stored rectangle is filled with a
            // red diagonal hatch on a transparent background.
            if (Instances.ActiveCanvas.Document == canvas.Document)
            {
                var highlightbrush = new HatchBrush(HatchStyle.BackwardDiagonal, System.Drawing.Color.Red, System.Drawing.Color.Transparent);

                if (canvas.Document != null)
                {
                    // calculate highlighter position based on where the KUKAprc component is
                    foreach (var i in canvas.Document.Objects)
                    {
                        var instancecheck = i.ComponentGuid;
                        // Only components with this guid have their markers painted, and each is
                        // cast to LorriLorCore.
                        if (instancecheck.Equals(new Guid("{944339be-e143-491a-acab-b1ad6c53d8d6}")))
                        {
                            var v = (LorriLorCore)i;
                            if (v.ghcomponentmarker.Count > 0)
                            {
                                // ToList copies the concurrent dictionary's values first, so
                                // painting works on a fixed snapshot even if markers change
                                // meanwhile.
                                foreach (RectangleF j in v.ghcomponentmarker.Values.ToList())
                                {
                                    canvas.Graphics.FillRectangle(highlightbrush, Rectangle.Round(j));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
