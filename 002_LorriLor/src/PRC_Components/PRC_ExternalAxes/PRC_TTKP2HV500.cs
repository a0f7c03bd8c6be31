/*
 * Grasshopper component that attaches a two-axis positioner to an incoming robot. Its root frame
 * and two switches are set through the context menu rather than through inputs. The six root
 * values are kept as strings, edited in menu text boxes and parsed only in SolveInstance. The two
 * booleans are flipped by menu items, and both toggles and text entries confirmed with Enter
 * expire the solution so it reruns. SolveInstance merges the optional preview meshes into one
 * mesh, passes them with the root frame, the flags and the robot's current external-axis count to
 * JallaRia.PRC_ExternalAxes.PRC_TTKP2HV500, and attaches the first two returned axes in list
 * order. Read and Write store the same eight values under matching keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.Kernel.Types;
using LorriLor.PRC_IOClasses;
using LorriLor.Properties;
using LorriLor.PRC_GH_Methods;
using LorvaLin.PRC_Classes;
using LorvaLin;
using JallaRia;
using LorvaLin.Geometry;
using Rhino.Geometry;
using Mesh = Rhino.Geometry.Mesh;

namespace LorriLor.PRC_Components.PRC_ExternalAxes
{
  public class PRC_TTKP2HV500 : GH_Component
  {
    //global variables
    bool switchedes = true;
    /// <summary>
    /// Both flags start as true, appear as the check state of their menu items, and are passed
    /// unchanged to the library on each solve.
    /// </summary>
    bool infiniterot = true;

    /// <summary>
    /// The root frame values stay as text between solves and become numbers only through
    /// PRC_ParseRootValue in SolveInstance; the defaults put the root at 1500, 0, 830 with zero
    /// rotations.
    /// </summary>
    string root_xval = "1500.0";
    string root_yval = "0.0";
    string root_zval = "830.0";

    string root_aval = "0.0";
    string root_bval = "0.0";
    string root_cval = "0.0";


    //constructor
    public PRC_TTKP2HV500()
      : base("KP2-HV500 - KUKA|prc", "KP2HV500", "Geometric and kinematic definition of the KUKA KP2-HV500 two-axis positioner", "KUKA|prc", "02 | Virtual Robot")
    {
    }
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA|prc Robot Input", "ROBOT", "Robot that is to be connected with the rotary axis.", GH_ParamAccess.item);
      pManager.AddMeshParameter("Turntable Preview Geometry", "GEO", "Optional. A mesh that represents the current geometry of the output. Used only for a better visualization of the turntable movement.", GH_ParamAccess.list);
      // Because GEO is optional, the component still solves with no preview meshes connected; the
      // list then stays empty and an empty combined mesh is passed on.
      pManager[1].Optional = true; 
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA|prc Robot with TT", "ROBOT", "Combined geometric and kinematic definition of robot and rotary axis.", GH_ParamAccess.item);
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      GH_DocumentObject.Menu_AppendItem(menu, "Positioner Root Frame");
      // Each text box has two handlers: the lambda stores the text on every edit, and
      // root_x_changed stores it and reruns the solution only on Enter, so typing alone does not
      // recompute.
      GH_DocumentObject.Menu_AppendTextItem(GH_DocumentObject.Menu_AppendItem(menu, "X Value").DropDown, root_xval, new GH_MenuTextBox.KeyDownEventHandler(root_x_changed), (s, t) => root_xval = t, true).ToolTipText = "X-Value of the Root Frame";
      GH_DocumentObject.Menu_AppendTextItem(GH_DocumentObject.Menu_AppendItem(menu, "Y Value").DropDown, root_yval, new GH_MenuTextBox.KeyDownEventHandler(root_y_changed), (s, t) => root_yval = t, true).ToolTipText = "Y-Value of the Root Frame";
      GH_DocumentObject.Menu_AppendTextItem(GH_DocumentObject.Menu_AppendItem(menu, "Z Value").DropDown, root_zval, new GH_MenuTextBox.KeyDownEventHandler(root_z_changed), (s, t) => root_zval = t, true).ToolTipText = "Z-Value of the Root Frame";
      GH_DocumentObject.Menu_AppendTextItem(GH_DocumentObject.Menu_AppendItem(menu, "A Value").DropDown, root_aval, new GH_MenuTextBox.KeyDownEventHandler(root_a_changed), (s, t) => root_aval = t, true).ToolTipText = "A-Value of the Root Frame";
      GH_DocumentObject.Menu_AppendTextItem(GH_DocumentObject.Menu_AppendItem(menu, "B Value").DropDown, root_bval, new GH_MenuTextBox.KeyDownEventHandler(root_b_changed), (s, t) => root_bval = t, true).ToolTipText = "B-Value of the Root Frame";
      GH_DocumentObject.Menu_AppendTextItem(GH_DocumentObject.Menu_AppendItem(menu, "C Value").DropDown, root_cval, new GH_MenuTextBox.KeyDownEventHandler(root_c_changed), (s, t) => root_cval = t, true).ToolTipText = "C-Value of the Root Frame";
      GH_DocumentObject.Menu_AppendSeparator(menu);
      GH_DocumentObject.Menu_AppendItem(menu, "Toggle Infinite Axis Rotation", new EventHandler(Menu_InfiniteAxClicked), Resources.infiniterot, true, infiniterot);
      GH_DocumentObject.Menu_AppendSeparator(menu);
      GH_DocumentObject.Menu_AppendItem(menu, "Switch E1/E2", new EventHandler(Menu_SwitchEClicked), Resources.dkp400_24px, true, switchedes);
    }

    /// <summary>
    /// Flipping the flag alone would not update the output; ExpireSolution(true) schedules a new
    /// solve that reads the new value.
    /// </summary>
    private void Menu_SwitchEClicked(object sender, System.EventArgs e)
    {
      switchedes = !switchedes;
      ExpireSolution(true);
    }

    private void Menu_InfiniteAxClicked(object sender, System.EventArgs e)
    {
      infiniterot = !infiniterot;
      ExpireSolution(true);
    }

    private void root_x_changed(GH_MenuTextBox sender, System.Windows.Forms.KeyEventArgs e)
    {
        // Any key other than Enter returns early, so the text is not parsed in the middle of
        // typing; the same pattern repeats for the other five values.
        if (e.KeyCode != Keys.Enter) return;
      root_xval = sender.Text;
      ExpireSolution(true);
    }

    private void root_y_changed(GH_MenuTextBox sender, System.Windows.Forms.KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Enter) return;
      root_yval = sender.Text;
      ExpireSolution(true);
    }

    private void root_z_changed(GH_MenuTextBox sender, System.Windows.Forms.KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Enter) return;
      root_zval = sender.Text;
      ExpireSolution(true);
    }

    private void root_a_changed(GH_MenuTextBox sender, System.Windows.Forms.KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Enter) return;
      root_aval = sender.Text;
      ExpireSolution(true);
    }

    private void root_b_changed(GH_MenuTextBox sender, System.Windows.Forms.KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Enter) return;
      root_bval = sender.Text;
      ExpireSolution(true);
    }

    private void root_c_changed(GH_MenuTextBox sender, System.Windows.Forms.KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Enter) return;
      root_cval = sender.Text;
      ExpireSolution(true);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // This check runs first; when it fails the component reports an error and produces no
      // output.
      var bin = PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck();
      if (!bin)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with support@vendor.example");
        return;
      }

      GH_PRC_RobotData bc_PRC_RobotData = new GH_PRC_RobotData();
      List<Mesh> pris = new List<Mesh>();
      Mesh geo_comb = new Mesh();

      if (!DA.GetData<GH_PRC_RobotData>(0, ref bc_PRC_RobotData)) { return; }
      // The return value is ignored because GEO is optional, so pris simply stays empty when
      // nothing is connected.
      DA.GetDataList<Mesh>(1, pris);

      PRC_RobotData prc_RoboticArm = new PRC_RobotData(bc_PRC_RobotData.getKUKAprcRobot());

      // Appending folds all preview meshes into geo_comb, so the library receives one mesh however
      // many are connected.
      foreach (Mesh oo in pris)
      {
        geo_comb.Append(oo);
      }

      // The arguments in order are the root frame from the six parsed strings (x, y, z, a, b, c
      // plus a trailing 0), the E1/E2 switch, the infinite rotation flag, the merged mesh
      // converted without a colour, and the number of external axes the robot holds before this
      // component adds two.
      List<PRC_ExtAxData> output = JallaRia.PRC_ExternalAxes.PRC_TTKP2HV500(new PRC_CartesianVals(PRC_GH_Methods.PRC_GH_Methods.PRC_ParseRootValue(root_xval), PRC_GH_Methods.PRC_GH_Methods.PRC_ParseRootValue(root_yval), PRC_GH_Methods.PRC_GH_Methods.PRC_ParseRootValue(root_zval), PRC_GH_Methods.PRC_GH_Methods.PRC_ParseRootValue(root_aval), PRC_GH_Methods.PRC_GH_Methods.PRC_ParseRootValue(root_bval), PRC_GH_Methods.PRC_GH_Methods.PRC_ParseRootValue(root_cval), 0), switchedes, infiniterot, PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(geo_comb), prc_RoboticArm.externalaxes.Count);

      // The result is indexed directly, so it must hold at least two entries, and they are
      // attached in list order.
      prc_RoboticArm.AttachExternalAxis(output[0]);
      prc_RoboticArm.AttachExternalAxis(output[1]);

      DA.SetData(0, new GH_PRC_RobotData(prc_RoboticArm));


    }


    public override GH_Exposure Exposure
    {
      get
      {
        return PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.tertiary);
      }
    }

    //icon
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.KP2HV500_24px;
      }
    }

    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{50574560-a03c-46b4-8a6b-0dc020dfc7c4}");
      }
    }

    /// <summary>
    /// All reads share one try, so an exception stops the remaining reads: fields read before it
    /// keep their new values, later fields keep their current values, and base.Read still runs.
    /// </summary>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      try
      {
        root_xval = reader.GetString("root_xval");
        root_yval = reader.GetString("root_yval");
        root_zval = reader.GetString("root_zval");

        root_aval = reader.GetString("root_aval");
        root_bval = reader.GetString("root_bval");
        root_cval = reader.GetString("root_cval");

        infiniterot = reader.GetBoolean("infiniterot");
        switchedes = reader.GetBoolean("switchedes");
      }
      catch { }
      return base.Read(reader);
    }

    /// <summary>
    /// These keys must match the names Read looks up; base.Write is called last so the component's
    /// standard data is saved as well.
    /// </summary>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetString("root_xval", root_xval);
      writer.SetString("root_yval", root_yval);
      writer.SetString("root_zval", root_zval);

      writer.SetString("root_aval", root_aval);
      writer.SetString("root_bval", root_bval);
      writer.SetString("root_cval", root_cval);

      writer.SetBoolean("infiniterot", infiniterot);
      writer.SetBoolean("switchedes", switchedes);

      return base.Write(writer);
    }

  }
}
