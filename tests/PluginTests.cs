using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using LorriLor;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Creates every public, concrete Grasshopper object in the plugin assembly that has a
    /// parameterless constructor, and checks its name, category, icon and guid.
    /// </summary>
    public class PluginLoadTests
    {
        // Mono cannot load a class with a field whose type is a WPF window.
        static readonly string[] wpfHolders = { "LorriLorCore", "PRC_mxASetup", "PRC_CustomTool" };

        [Fact]
        public void EveryComponentAndParameterLoadsWithItsIcon()
        {
            var info = new KUKAprcInfo();
            Assert.NotNull(info.Icon);
            Assert.False(string.IsNullOrEmpty(info.Version));
            // Grasshopper keeps loading the assembly only when PriorityLoad returns Proceed.
            Assert.Equal(GH_LoadingInstruction.Proceed, new SmallIcon().PriorityLoad());
            Assert.NotEmpty(Instances.ComponentServer.Icons);

            // Activator.CreateInstance below needs a parameterless constructor, so types without
            // one are filtered out here rather than counted as failures.
            var types = typeof(KUKAprcInfo).Assembly.GetTypes()
                .Where(t => t.IsPublic && !t.IsAbstract && !wpfHolders.Contains(t.Name)
                            && typeof(GH_DocumentObject).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                .ToList();
            var guids = new HashSet<Guid>();
            var failed = new List<string>();
            foreach (var t in types)
            {
                try
                {
                    // Failures are collected instead of thrown so that one run lists every broken
                    // type. Activator wraps constructor exceptions, so the inner message is the
                    // useful one.
                    var o = (GH_DocumentObject)Activator.CreateInstance(t);
                    Assert.False(string.IsNullOrEmpty(o.Name));
                    Assert.False(string.IsNullOrEmpty(o.Category));
                    // HashSet.Add returns false on a repeat, so two types with the same
                    // ComponentGuid fail here.
                    Assert.True(guids.Add(o.ComponentGuid), t.Name + " shares its guid");
                    Assert.NotNull(o.Icon_24x24);
                }
                catch (Exception e) { failed.Add(t.Name + ": " + (e.InnerException ?? e).Message); }
            }
            Assert.True(failed.Count == 0, string.Join("\n", failed));
            // A lower bound on the count, so the test cannot pass with nothing to check if the
            // filter above stops matching.
            Assert.True(types.Count > 130, types.Count.ToString());
        }
    }
}

namespace Tests
{
    using System.Linq;
    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Types;
    using Xunit;

    public class HostDocumentTests
    {
        /// <summary>
        /// A minimal component with a fixed guid that outputs twice its single number input.
        /// </summary>
        class Doubler : GH_Component
        {
            public Doubler() : base("Doubler", "D", "", "Test", "Test") { }
            public override System.Guid ComponentGuid => new System.Guid("0b7c1f1e-3e51-4c59-9d58-5f3b2a1c0001");
            protected override void RegisterInputParams(GH_InputParamManager p) { p.AddNumberParameter("X", "X", "", GH_ParamAccess.item); }
            protected override void RegisterOutputParams(GH_OutputParamManager p) { p.AddNumberParameter("Y", "Y", "", GH_ParamAccess.item); }
            protected override void SolveInstance(IGH_DataAccess DA) { double x = 0; DA.GetData(0, ref x); DA.SetData(0, 2 * x); }
        }

        [Fact]
        public void WiredComponentsSolveInOrderAndPassData()
        {
            var doc = new GH_Document();
            var second = new Doubler();
            var first = new Doubler();
            ((GH_PersistentParam<GH_Number>)first.Params.Input[0]).SetPersistentData(1.5, 4.0);
            // second is added before first, so the right result depends on the wire setting the
            // solve order, not on the order the objects were added.
            doc.AddObject(second, false);
            doc.AddObject(first, false);
            second.Params.Input[0].AddSource(first.Params.Output[0]);
            doc.NewSolution(false);
            Assert.Equal(new[] { 6.0, 16.0 }, second.Params.Output[0].VolatileData.AllItems().Select(i => ((GH_Number)i.item).Value));
            var lonely = new Doubler();
            // Passing true solves the new object on adding. Its input has no source and no
            // persistent data, so it ends with a warning.
            doc.AddObject(lonely, true);
            Assert.NotEmpty(lonely.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
        }
    }
}
