/*
 * Wraps a PRC_RobotData as Grasshopper goo. Its display text includes the robot name, and it is
 * valid whenever robot data is present.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using LorvaLin.ExtensionMethods;
using LorvaLin.PRC_Classes;
using JallaRia.PRC_Extensions;
using System;

namespace LorriLor.PRC_IOClasses
{
    public class GH_PRC_RobotData : GH_Goo<PRC_RobotData>
    {
        public GH_PRC_RobotData()
        {
            this.Value = new PRC_RobotData();
        }
        public GH_PRC_RobotData(PRC_RobotData KUKAprcRobot_obj) : base(KUKAprcRobot_obj)
        {
            var tmp = this.Value;
        }

        public GH_PRC_RobotData(GH_PRC_RobotData other)
        {
            this.Value = other.Value;
        }
        /// <summary>
        /// The robot data instance is handed on as is; no copy is made here.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new GH_PRC_RobotData(this.Value);
        }
        public PRC_RobotData getKUKAprcRobot()
        {
            return this.Value;
        }

        public override string TypeDescription
        {
            get { return ("KUKA|prc Robot Data"); }
        }
        public override string TypeName
        {
            get { return "KUKA|prc Robot Data"; }
        }
        public override string ToString()
        {
            // The robot name is appended directly, so a null name gives just the prefix text.
            return "KUKA|prc Robot Type " + Value.robotname;
        }
        public override bool IsValid
        {
            get { return Value != null; }
        }
    }
}
