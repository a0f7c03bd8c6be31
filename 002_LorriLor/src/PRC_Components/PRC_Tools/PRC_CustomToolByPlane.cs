/*
 * Builds one LANDALIA|prc tool output from one or more tool meshes plus a tool definition. The
 * definition comes either from a tool number and a Rhino plane, or from a single frame input. The
 * private frameinput flag decides which input layout is registered and which branch SolveInstance
 * takes. The context-menu toggle swaps the inputs by unregistering them by data type and
 * registering the stored parameter instances again. The flag is saved with the document, and Read
 * rebuilds the frame layout before the base class reads the parameters back.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorriLor.PRC_GH_Methods;
using LorriLor.PRC_IOClasses;
using JallaRia;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LorriLor.PRC_Components.PRC_Tools
{
    /// <summary>
    /// Implements the variable-parameter interface, but the Can and Destroy methods all return
    /// false. So users cannot add or remove inputs, and the layout changes only through the menu
    /// toggle and Read.
    /// </summary>
    public class PRC_CustomToolByPlane : GH_Component, IGH_VariableParameterComponent
    {
        /// <summary>
        /// True when the single Tool Frame input replaces the Tool Number and Tool Plane inputs. It
        /// is false by default, which matches the layout built in RegisterInputParams.
        /// </summary>
        private bool frameinput;
        /// <summary>
        /// The parameter objects are kept as fields so the toggle can register the same configured
        /// instances again after unregistering them. SetupParams gives them their names, nicknames
        /// and access.
        /// </summary>
        private GH_PRC_FrameData_param frameparam = new GH_PRC_FrameData_param();
        Param_Mesh meshparam = new Param_Mesh();
        Param_Integer toolidparam = new Param_Integer();
        Param_Plane plnparam = new Param_Plane();

        public PRC_CustomToolByPlane() 
            : base("Custom Tool: Plane - LANDALIA|prc", "CUSTOM TOOL: PLN", "Custom tool defined by a mesh and the tool frame. Either set the tool number and plane (with the plane's Z-vector defining the tool axis) or right-click and switch to direct frame input.", "LANDALIA|prc", "03 | Virtual Tool") { }
        public bool CanInsertParameter(GH_ParameterSide side, int index) { return false; }
        public bool CanRemoveParameter(GH_ParameterSide side, int index) { return false; }
        public bool DestroyParameter(GH_ParameterSide side, int index) { return false; }
        public IGH_Param CreateParameter(GH_ParameterSide side, int index) { return new Param_GenericObject(); }
        public void VariableParameterMaintenance() { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // Adds the toggle entry to the right-click menu. A click calls Menu_TogglePlnClicked
            // with real event args, which selects the branch that flips the layout.
            GH_DocumentObject.Menu_AppendItem(menu, "Toggle GH-Plane / LANDALIA|prc Frame Input", Menu_TogglePlnClicked, (Image)Properties.Resources.pln, true, false);
        }

        /// <summary>
        /// A menu click passes non-empty event args and flips frameinput. Read passes
        /// EventArgs.Empty, which only reapplies the frame layout when the restored flag is true
        /// and otherwise leaves the default inputs in place.
        /// </summary>
        public void Menu_TogglePlnClicked(object sender, EventArgs e)
        {
            if (e != EventArgs.Empty)
            {
                // Frame mode to plane mode: removes every input carrying frame data, then appends
                // tool number and plane after the mesh input.
                if (frameinput)
                {
                    //convert all orientation frame to plane
                    List<IGH_Param> insideparams = new List<IGH_Param>();
                    for (int i = 0; i < Params.Input.Count; i++)
                    {
                        // Inputs are matched by the full name of their data type. The mesh input
                        // carries mesh data, so no branch of the toggle ever removes it.
                        if (Params.Input[i].Type.FullName == "LorriLor.PRC_IOClasses.GH_PRC_FrameData")
                        {
                            insideparams.Add(Params.Input[i]);
                        }
                    }

                    foreach (IGH_Param param in insideparams)
                    {
                        Params.UnregisterInputParameter(param);
                    }

                    // SolveInstance finds these inputs through PRC_GH_GetInputParam by nickname
                    // and name rather than by a fixed index.
                    Params.RegisterInputParam(toolidparam);
                    Params.RegisterInputParam(plnparam);
                    frameinput = false;
                }
                else
                {
                    //convert all plane param to orientation frame param
                    List<IGH_Param> insideparams = new List<IGH_Param>();
                    for (int i = 0; i < Params.Input.Count; i++)
                    {
                        // Plane mode to frame mode: integer inputs and plane inputs are removed in
                        // two passes. Each pass collects its matches first, so the input list is
                        // not modified while it is being indexed.
                        if (Params.Input[i].Type.FullName == "Grasshopper.Kernel.Types.GH_Integer")
                        {
                            insideparams.Add(Params.Input[i]);
                        }
                    }

                    foreach (IGH_Param param in insideparams)
                    {
                        Params.UnregisterInputParameter(param);
                    }

                    List<IGH_Param> insideparams3 = new List<IGH_Param>();
                    for (int i = 0; i < Params.Input.Count; i++)
                    {
                        if (Params.Input[i].Type.FullName == "Grasshopper.Kernel.Types.GH_Plane")
                        {
                            insideparams3.Add(Params.Input[i]);
                        }
                    }

                    foreach (IGH_Param param3 in insideparams3)
                    {
                        Params.UnregisterInputParameter(param3);
                    }

                    Params.RegisterInputParam(frameparam);
                    frameinput = true;
                }

                // Tells the canvas the inputs changed and expires the solution, so the component
                // recomputes with the new layout.
                Params.OnParametersChanged();
                ExpireSolution(true);
            }
            else
            {
                // Load path: frameinput already holds the saved value, so nothing is flipped. When
                // the flag is false, the default mesh, tool number and plane inputs from
                // RegisterInputParams are already correct.
                if (frameinput)
                {
                    List<IGH_Param> insideparams = new List<IGH_Param>();
                    for (int i = 0; i < Params.Input.Count; i++)
                    {
                        if (Params.Input[i].Type.FullName == "Grasshopper.Kernel.Types.GH_Integer")
                        {
                            insideparams.Add(Params.Input[i]);
                        }
                    }

                    foreach (IGH_Param param in insideparams)
                    {
                        Params.UnregisterInputParameter(param);
                    }

                    List<IGH_Param> insideparams3 = new List<IGH_Param>();
                    for (int i = 0; i < Params.Input.Count; i++)
                    {
                        if (Params.Input[i].Type.FullName == "Grasshopper.Kernel.Types.GH_Plane")
                        {
                            insideparams3.Add(Params.Input[i]);
                        }
                    }

                    foreach (IGH_Param param3 in insideparams3)
                    {
                        Params.UnregisterInputParameter(param3);
                    }

                    Params.RegisterInputParam(frameparam);

                    // Only reached on the load path when the layout was actually changed to frame
                    // input.
                    Params.OnParametersChanged();
                    ExpireSolution(true);
                }
            }
        }

        /// <summary>
        /// Registers the inputs on Params directly rather than through pManager, so the stored
        /// field instances are the ones used. The mesh input is always registered first, which
        /// SolveInstance relies on.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            SetupParams();
            // Clearing first means the default layout holds only the three inputs registered
            // below.
            Params.Clear();
            Params.RegisterInputParam(meshparam);
            Params.RegisterInputParam(toolidparam);
            Params.RegisterInputParam(plnparam);
        }

        /// <summary>
        /// The nicknames FRAME, TOOL ID and PLN and the matching names set here must stay in step
        /// with the lookups in SolveInstance. If they drift apart, a lookup returns -1 and that
        /// input is ignored.
        /// </summary>
        private void SetupParams()
        {
            frameparam.Name = string.Format("Tool Frame");
            frameparam.NickName = string.Format("FRAME");
            frameparam.Description = string.Format("Defines the current toolframe of the robot.");
            frameparam.Optional = false;
            frameparam.MutableNickName = false;
            frameparam.Access = GH_ParamAccess.item;

            toolidparam.Name = string.Format("Tool Number");
            toolidparam.NickName = string.Format("TOOL ID");
            toolidparam.Description = string.Format("Use the same tool number as the tool is saved as at the robot.");
            toolidparam.Optional = false;
            toolidparam.MutableNickName = false;
            toolidparam.Access = GH_ParamAccess.item;

            meshparam.Name = string.Format("Tool Geometry");
            meshparam.NickName = string.Format("GEO");
            meshparam.Description = string.Format("The geometry of the tool as a mesh. Place it as it would be placed on the flange coordinate system, i.e. with +X facing 'forward' and +Z 'downward.");
            // Geometry is optional, so a tool can be built with no mesh and an empty mesh
            // collection.
            meshparam.Optional = true;
            meshparam.MutableNickName = false;
            // List access lets several meshes feed one tool. This is the case SolveInstance checks
            // for on the first parameter.
            meshparam.Access = GH_ParamAccess.list;

            plnparam.Name = string.Format("Tool Plane");
            plnparam.NickName = string.Format("PLN");
            plnparam.Description = string.Format("Tool plane relating to the LANDALIA|prc plane system. The position of the frame defines how the tool would be positioned in relation to a World-XY component.");
            plnparam.Optional = false;
            plnparam.MutableNickName = false;
            plnparam.Access = GH_ParamAccess.item;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The single output carries the tool built by either branch of SolveInstance.
            pManager.AddParameter(new GH_PRC_ToolData_param(), "LANDALIA|prc Tool", "TOOL", "LANDALIA|prc Tool", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int toolid = 0;
            LorvaLin.Geometry.Plane prcpln = new LorvaLin.Geometry.Plane();
            List<Rhino.Geometry.Mesh> mymeshes = new List<Rhino.Geometry.Mesh>();
            PRC_CartesianVals exc = new PRC_CartesianVals();

            // Params.First() is the mesh input, whose access SetupParams sets to list, so the list
            // path is the one normally taken. The item path wraps a single mesh in the same list.
            if (Params.First().Access == GH_ParamAccess.list)
            {
                DA.GetDataList(0, mymeshes);
            }
            else
            {
                var mesh = new Rhino.Geometry.Mesh();
                DA.GetData(0, ref mesh);
                mymeshes.Add(mesh);
            }

            PRC_MeshCollection allmeshes = new PRC_MeshCollection();
            int vertexcount = 0;
            // Null entries are skipped, and every other mesh is converted and added to the
            // high-resolution list of one shared collection. That collection is then handed to the
            // tool inside a one-item list.
            foreach (Rhino.Geometry.Mesh mymesh in mymeshes)
            {
                if (mymesh != null)
                {
                    vertexcount += mymesh.Vertices.Count;
                    allmeshes.highresmesh.Add(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(mymesh, null));
                }
            }
            // The threshold applies to the total across all meshes. For example, two meshes of
            // 2500 vertices each give 5000 and raise the remark, even though neither alone would.
            if (vertexcount > 4000)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Your toolmesh has got " + vertexcount.ToString() + " vertices, consider reducing the amount (ReduceMesh in Rhino) to improve performance");
            }

            List<PRC_MeshCollection> meshcoll = new List<PRC_MeshCollection>();
            meshcoll.Add(allmeshes);

            if (frameinput)
            {
                // A result of -1 means no Tool Frame input was found. In that case exc keeps its
                // default-constructed values and the tool is still built and output.
                int frameindex = PRC_GH_Methods.PRC_GH_Methods.PRC_GH_GetInputParam(Params, "FRAME", "Tool Frame");
                if (frameindex != -1)
                {
                    GH_PRC_FrameData frame = new GH_PRC_FrameData();
                    DA.GetData(frameindex, ref frame);
                    if (frame != null)
                    {
                        // Only the frame's cartesian values reach the tool, which is built from
                        // them and the mesh collection.
                        exc = frame.Value.cartval;
                        LorvaLin.Geometry.Plane pln = frame.Value.pln;
                        pln = new LorvaLin.Geometry.Plane(pln.Origin, pln.ZAxis, pln.YAxis);
                    }
                }

                GH_PRC_ToolData tool = new GH_PRC_ToolData(JallaRia.PRC_Tools.PRC_CustomTool(meshcoll, exc, false));

                DA.SetData(0, tool);
            }
            else
            {
                int plnindex = PRC_GH_Methods.PRC_GH_Methods.PRC_GH_GetInputParam(Params, "PLN", "Tool Plane");
                if (plnindex != -1)
                {
                    Rhino.Geometry.Plane pln = default(Rhino.Geometry.Plane);
                    // With no plane data the method returns without setting the output, so no tool
                    // is produced. A missing tool number below is handled the same way.
                    if (!DA.GetData(plnindex, ref pln))
                    {
                        return;
                    }
                    prcpln = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(pln);
                }

                int toolidindex = PRC_GH_Methods.PRC_GH_Methods.PRC_GH_GetInputParam(Params, "TOOL ID", "Tool Number");
                if (toolidindex != -1)
                {
                    if (!DA.GetData(toolidindex, ref toolid))
                    {
                        return;
                    }
                }

                // Converts the plane to X, Y, Z, A, B, C values only to report them in the remark
                // below. The tool itself is built from the plane and the tool number.
                PRC_CartesianVals cartesian = CodeGenMethods.PRC_PLNtoXYZABC(prcpln, true);
                GH_PRC_ToolData tool = new GH_PRC_ToolData(JallaRia.PRC_Tools.PRC_CustomTool(meshcoll, prcpln, toolid, false));
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "X " + cartesian.x_val.ToString() + ", Y " + cartesian.y_val.ToString() + ", Z " + cartesian.z_val.ToString() + ", A " + cartesian.a_val.ToString() + ", B " + cartesian.b_val.ToString() + ", C " + cartesian.c_val.ToString());
                DA.SetData(0, tool);
            }
        }

        /// <summary>
        /// Places the component in the primary section of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.toolbyplane;
            }
        }

        /// <summary>
        /// Identifies this component type in saved documents. Changing it stops existing files from
        /// finding the component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{6a291b3f-3543-42dd-a1f5-abf9cc9684f3}"); }
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Saves the layout flag so Read can rebuild the matching inputs.
            writer.SetBoolean("frameinput", this.frameinput);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            try
            {
                this.frameinput = reader.GetBoolean("frameinput");
                // Rebuilds the frame layout before base.Read restores the parameters, so the saved
                // inputs find matching parameters. Any exception here is swallowed, leaving the
                // current layout in place.
                Menu_TogglePlnClicked(this, EventArgs.Empty);
            }
            catch { }
            return base.Read(reader);
        }
    }
}
