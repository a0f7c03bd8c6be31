// The host's part, played in a console: it loads the plug-in's real components into the stand-in
// document (stubs/Grasshopper), sets their inputs as persistent data, wires outputs to inputs,
// solves, and prints each component's outputs and runtime messages.
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using LorriLor;
using LorriLor.PRC_Components.PRC_Commands;
using LorriLor.PRC_Components.PRC_Robots;
using LorriLor.PRC_Components.PRC_Tools;
using LorriLor.PRC_Components.PRC_Utilities;
using Rhino.Geometry;

namespace GrasshopperHost
{
    public static class Host
    {
        /// <summary>Adds a component to the document with the given inputs as persistent data (null leaves an input as it is).</summary>
        public static T Add<T>(GH_Document doc, T component, params object[] inputs) where T : GH_Component
        {
            for (int i = 0; i < inputs.Length; i++)
                if (inputs[i] != null) Set(component.Params.Input[i], inputs[i]);
            doc.AddObject(component, false);
            return component;
        }

        /// <summary>Sets the persistent data of an input: one value, or each item of a list.</summary>
        public static void Set(IGH_Param input, object value) =>
            input.GetType().GetMethod("SetPersistentData").Invoke(input, new object[] { new[] { value } });

        /// <summary>Wires an output to an input, as a user draws a wire.</summary>
        public static void Wire(IGH_Param output, IGH_Param input) => input.AddSource(output);

        /// <summary>The items an output holds after the solution.</summary>
        public static List<object> Output(GH_Component component, int index) =>
            component.Params.Output[index].VolatileData.AllItems().Select(i => i.item).ToList();

        public static void Print(GH_Component component)
        {
            Console.WriteLine(component.Name);
            foreach (var output in component.Params.Output)
                Console.WriteLine("  " + output.NickName + ": " + string.Join("; ", output.VolatileData.AllItems().Select(i => i.item?.ToString())));
            foreach (GH_RuntimeMessageLevel level in Enum.GetValues(typeof(GH_RuntimeMessageLevel)))
                foreach (var message in component.RuntimeMessages(level))
                    Console.WriteLine("  " + level + ": " + message);
        }
    }

    public static class Program
    {
        public static void Main()
        {
            new SmallIcon().PriorityLoad();
            var doc = new GH_Document();
            var target = new Plane(new Point3d(500, 0, 600), new Vector3d(0, 1, 0), new Vector3d(1, 0, 0));

            var robot = Host.Add(doc, new PRC_KR6R700());
            var tool = Host.Add(doc, new PRC_Tool_ElteSpindle(), 150.0, 20.0, 1);
            var axis = Host.Add(doc, new PRC_AXISMove(), 0.0, -90.0, 90.0, 0.0, 45.0, 0.0, 20);
            var ptp = Host.Add(doc, new PRC_PTPMove(), target, "010", 30);
            var offset = Host.Add(doc, new PRC_OffsetCartesian(), null, 0.0, 0.0, 100.0, true, true);
            Host.Wire(ptp.Params.Output[0], offset.Params.Input[0]);
            var settings = Host.Add(doc, new LorriLorCoreHeadlessSettings());
            var core = Host.Add(doc, new LorriLorCoreHeadless(), 0.5);
            Host.Wire(axis.Params.Output[0], core.Params.Input[1]);
            Host.Wire(offset.Params.Output[0], core.Params.Input[1]);
            Host.Wire(tool.Params.Output[0], core.Params.Input[2]);
            Host.Wire(robot.Params.Output[0], core.Params.Input[3]);
            Host.Wire(settings.Params.Output[0], core.Params.Input[5]);

            doc.NewSolution(false);
            foreach (var component in doc.Objects.OfType<GH_Component>()) Host.Print(component);
        }
    }
}
