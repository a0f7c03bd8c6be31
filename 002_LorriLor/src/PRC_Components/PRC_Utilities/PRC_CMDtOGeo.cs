/*
 * Unpacks KUKA|prc command objects into tool planes, axis values and speeds for display or further
 * geometry work. After a membership check, SolveInstance reads the command list and unwraps a
 * tool-update command that carries a spline. It then sorts each command by type into three data
 * trees whose branches share one path per input command. Linear and point-to-point moves give one
 * plane, one axis-value set and one speed; axis moves give axis values and a speed but no plane.
 * Spline and circular moves give every stored plane and axis-value set but a single speed, and
 * commands of any other type add nothing.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using LorvaLin.PRC_Classes;
using JallaRia;
using LorriLor.PRC_GH_Methods;
using LorvaLin.PRC_Methods;
using LorvaLin.Geometry;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_CMDtOGeo : GH_Component
    {
        public PRC_CMDtOGeo() : base
            (
              "Extract Command - KUKA|prc "
            , "EXTRACT CMD"
            , "Extracts planes and axis values from KUKA|prc command components."
            , "KUKA|prc"
            , "05 | Utilities"
            )
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new LorriLor.PRC_IOClasses.GH_PRC_CommandData_param(), "KUKA|prc Command", "CMDS", "KUKA|prc command input to extract axis information and plane geometry.", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane Output", "PLN", "Planes taken from LINear, PTP, or CIRcular and SPLine movements.", GH_ParamAccess.tree);
            pManager.AddNumberParameter("Axis Values", "AXIS", "Axis values, first six items in list: A1-A6, last four items: E1-E4 (also from Cartesian movements).", GH_ParamAccess.tree);
            pManager.AddNumberParameter("Speed Values", "VEL", "Programmed speed. Defaults to -1 if not set.", GH_ParamAccess.tree);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Without a positive check the component reports an error and leaves all three outputs
            // unset.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck()) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with support@vendor.example"); return; }
            List<LorriLor.PRC_IOClasses.GH_PRC_CommandData> inCommands = new List<LorriLor.PRC_IOClasses.GH_PRC_CommandData>();
            GH_Structure<GH_Number> axisvals = new GH_Structure<GH_Number>();
            GH_Structure<GH_Plane> plns = new GH_Structure<GH_Plane>();
            GH_Structure<GH_Number> vels = new GH_Structure<GH_Number>();
            if (!DA.GetDataList(0, inCommands)) { return; }
            // Branches are rooted at the path and index the solver is currently processing for
            // input 0, so each solution writes under its own root, and command i lands in branch
            // {root;index;i}.
            Grasshopper.Kernel.Data.GH_Path myPath = new Grasshopper.Kernel.Data.GH_Path(DA.ParameterTargetPath(0));
            myPath = myPath.AppendElement(DA.ParameterTargetIndex(0));
            for (int i = 0; i <= inCommands.Count - 1; i++)
            {
                LorvaLin.PRC_Classes.PRC_CommandData inCMD = inCommands[i].getKUKAprcCommand();
                // A tool update holding exactly two collected commands whose second is a spline is
                // replaced by that spline so its geometry can be read; any other tool update
                // matches none of the branches below and adds nothing.
                if (inCMD.cmdtype == LorvaLin.PRC_Classes.PRC_CommandType.UPDTOOL)
                {
                    if (inCMD.CMDCollector.cmds.Count == 2)
                    {
                        if (inCMD.CMDCollector.cmds[1].cmdtype == LorvaLin.PRC_Classes.PRC_CommandType.SPL)
                        {
                            inCMD = inCMD.CMDCollector.cmds[1];
                        }
                    }
                }
                // The single | evaluates both comparisons; for these bool operands the result is
                // the same as with ||.
                if (inCMD.cmdtype == LorvaLin.PRC_Classes.PRC_CommandType.LIN | inCMD.cmdtype == LorvaLin.PRC_Classes.PRC_CommandType.PTP)
                {
                    plns.Append(new GH_Plane(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Plane(inCMD.LINPTPMove.pln_tool)), myPath.AppendElement(i));
                    axisvals.AppendRange(PRC_GH_Methods.PRC_GH_Methods.PRC_GH_DbltoGHNumber
                        (AuxMethods.PRC_AxValstoList(inCMD.LINPTPMove.axisvals)), myPath.AppendElement(i));
                    vels.Append(new GH_Number(inCMD.LINPTPMove.speed), myPath.AppendElement(i));
                }
                else
                // ptp axis values
                if (inCMD.cmdtype == LorvaLin.PRC_Classes.PRC_CommandType.AXIS)
                {
                    // No plane is appended here, so the plane tree has no branch for this index
                    // while the axis and speed trees do; branch indices, not item positions, link
                    // outputs back to the input commands.
                    axisvals.AppendRange(PRC_GH_Methods.PRC_GH_Methods.PRC_GH_DbltoGHNumber
                        (AuxMethods.PRC_AxValstoList(inCMD.PTPAxisMove.axisvals)), myPath.AppendElement(i));
                    vels.Append(new GH_Number(inCMD.PTPAxisMove.speed), myPath.AppendElement(i));
                }
                else
                // spline and circ axis values
                if (inCMD.cmdtype == LorvaLin.PRC_Classes.PRC_CommandType.SPL | inCMD.cmdtype == LorvaLin.PRC_Classes.PRC_CommandType.CIR)
                {
                    // All planes and all axis-value sets of the move go into the same branch in
                    // stored order, so the numbers of successive axis-value sets follow each other
                    // in one flat list.
                    foreach (LorvaLin.Geometry.Plane myPln in inCMD.SPLCIRmove.pln_tool)
                    {
                        plns.Append(new GH_Plane(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Plane(myPln)), myPath.AppendElement(i));
                    }
                    foreach (LorvaLin.PRC_Classes.PRC_AxVals axVal in inCMD.SPLCIRmove.axisvals)
                    {
                        axisvals.AppendRange(PRC_GH_Methods.PRC_GH_Methods.PRC_GH_DbltoGHNumber
                            (AuxMethods.PRC_AxValstoList(axVal)), myPath.AppendElement(i));
                    }
                    // Only the first speed entry is reported, however many the move stores.
                    vels.Append(new GH_Number(inCMD.SPLCIRmove.speed[0]), myPath.AppendElement(i));
                }
            }
            DA.SetDataTree(0, plns);
            DA.SetDataTree(1, axisvals);
            DA.SetDataTree(2, vels);
        }
        protected override System.Drawing.Bitmap Icon { get { return LorriLor.Properties.Resources.extractgeo; } }
        public override Guid ComponentGuid { get { return new Guid("{2d82c43a-32d2-4846-9b23-34db85853ea5}"); } }
        public override GH_Exposure Exposure { get { return PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.secondary); } }
    }
}
