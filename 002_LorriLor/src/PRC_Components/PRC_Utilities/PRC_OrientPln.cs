using System;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

using LorriLor.Properties;
using LorriLor.PRC_IOClasses;
using LorriLor.PRC_GH_Methods;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    /// <summary>
    /// The PRC_OrientPln Class inherits from the GH_Component Class.
    /// This is the class creating the orientpln component including all inputs & outputs.
    /// </summary>
    public class PRC_OrientPln : GH_Component
    {
        /// <summary>
        /// The class constructor, defining the most important aspects of the component.
        /// </summary>
        public PRC_OrientPln()
          : base("Orient Plane - KUKA|prc", "ORIENT PLN",
              "Orients the -X axis of a plane to a given point.",
              "KUKA|prc", "04 | Toolpath Utilities")
        { }

        /// <summary>
        /// This is the region of the component in which all inputs are defined.
        /// The ZERO index input has to be a Rhino.Geometry.Plane, the ONE index input a Rhino.Geometry.Point3d.
        /// </summary>
        /// <param name="pManager">Required; no changes necessary on a component extension.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input order is the contract with SolveInstance, which reads the plane at index 0 and
            // the point at index 1, so reordering these breaks the lookups there.
            pManager.AddPlaneParameter("Plane", "PLN", "Plane to orient towards point", GH_ParamAccess.item);
            pManager.AddPointParameter("Orient Point", "OPOINT", "Point to orient to.", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the region of the component in which all outputs are defined.
        /// The ZERO index output has to be a Rhino.Geometry.Plane
        /// </summary>
        /// <param name="pManager">Required; no changes necessary on a component extension.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Oriented Plane", "PLN", "Oriented Plane", GH_ParamAccess.item);
        }

        /// <summary>
        /// This class is called when a new instance of the component has to be calculated.
        /// 
        /// </summary>
        /// <param name="DA">Required; no changes necessary of component extension.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // create temp variables
            Point3d oPoint = new Point3d();
            // Placeholder only; GetData overwrites it when input is present.
            Plane pln = new Plane();

            // check if data is inserted correctly, if not return empty error text and return the function immediately. Otherwise write value into temp variable.
            if (!DA.GetData(0, ref pln)) { return; }
            // Returning early when either input is missing leaves the output empty for this solve,
            // so no plane is passed downstream.
            if (!DA.GetData(1, ref oPoint)) { return; }

            // The library works on its own plane and point types, so both inputs are converted
            // before the call and the result is converted back.
            var p = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(pln);
            var o = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Point(oPoint);
            // The library call builds the oriented plane; its result replaces the converted input
            // so only one intermediate plane is kept.
            p = JallaRia.PRC_Utilities.PRC_OrientPlane(p, o);
            Plane pOriented = PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Plane(p);
            // Output index 0 must match the single plane output registered in
            // RegisterOutputParams.
            DA.SetData(0, pOriented);
        }

        /// <summary>
        /// The Exposure property controls where in the panel a component icon
        /// will appear. There are seven possible locations (primary to septenary),
        /// each of which can be combined with the GH_Exposure.obscure flag, which
        /// ensures the component will only be visible on panel dropdowns.
        /// </summary>
        public override GH_Exposure Exposure
        {
            // Changing the exposure only moves the icon within the panel; existing definitions are
            // unaffected.
            get { return GH_Exposure.secondary; }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.orienttopt; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it.
        /// It is vital this Guid doesn't change otherwise old ghx files
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved definitions reference the component by this Guid, so it must stay fixed across
            // builds.
            get { return new Guid("{e64cd877-a3e5-46f3-9056-3cfc57d13340}"); }
        }
    }
}
