/*
 * Grasshopper component that converts between command objects and text in both directions.
 * SolveInstance unwraps the incoming command list. A non-empty text input replaces that list with
 * the commands deserialized from the text. Whichever list remains is serialized and also returned
 * as commands. With text given, the text decides both outputs; with only commands given, the
 * output commands are the inputs and the text is their serialization.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using LorvaLin.PRC_Classes;
using LorriLor.PRC_IOClasses;
using LorriLor.Properties;
using JallaRia;
using JallaRia.PRC_Extensions;

namespace LorriLor
{
    public class PRC_Serializer : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the PRC_Serializer class.
        /// </summary>
        public PRC_Serializer()
          : base("Serializer", "SERIALIZER", "Turns KUKA|prc commands into text / deserializes it from text.", "KUKA|prc", "07 | Internal")
        { }

        /// <summary>
        /// Both inputs are optional, so either direction works while the other input stays empty.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(),     "CMDs to serialize",          "SERIALIZE", "Commands to serialize. Does not support all commands types."  , GH_ParamAccess.list);
            pManager.AddTextParameter("Text to deserialize", "DESERIALIZE", "Serialized commands. Does not support all commands types.", GH_ParamAccess.item); 

            pManager[0].Optional = true; 
            pManager[1].Optional = true; 
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Commands", "CMDS", "Deserialized commands.", GH_ParamAccess.list);
            pManager.AddTextParameter("Serialized Commands", "TXT", "Serialized Commands", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_PRC_CommandData> gH_PRC_CommandData_s = new List<GH_PRC_CommandData>();
            List<GH_PRC_CommandData> GH_outputCommands    = new List<GH_PRC_CommandData>();
            List<PRC_CommandData> PRC_outputCommands      = new List<PRC_CommandData>();

            string input_string    = "";
            string serialized_text = "";

            DA.GetDataList<GH_PRC_CommandData>(0, gH_PRC_CommandData_s);
            // With no text connected, input_string keeps its empty default, which skips
            // deserialization.
            DA.GetData(1, ref input_string);

            for (int i = 0; i < gH_PRC_CommandData_s.Count; i++)
            {
                // A single null item ends the solve before any output is set.
                if (gH_PRC_CommandData_s[i] == null) 
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid input found, make sure there are no Null items, e.g. via Clean Tree.");
                    return;
                }

                PRC_outputCommands.Add(gH_PRC_CommandData_s[i].getKUKAprcCommand());
            }

            // Text takes precedence: any commands gathered from the first input are discarded when
            // text is present.
            if (input_string.Length        > 0) PRC_outputCommands   = PRC_ExternalCommand.Deserialize(input_string);
            // An empty list keeps the loop below and both outputs valid when Deserialize gives
            // null.
            if (PRC_outputCommands        == null) PRC_outputCommands = new List<PRC_CommandData>();
            // Only non-empty lists are serialized, so no commands yields an empty string.
            if (PRC_outputCommands.Count   > 0) serialized_text      = PRC_ExternalCommand.Serialize(PRC_outputCommands);

            for (int i = 0; i < PRC_outputCommands.Count; i++)
            {
                GH_outputCommands.Add(new GH_PRC_CommandData(PRC_outputCommands[i]));
            }

            DA.SetDataList(0, GH_outputCommands);
            DA.SetData(1,     serialized_text);
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetInternalComponentExposure(GH_Exposure.secondary);
            }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Resources.prctag;
            }
        }

        /// <summary>
        /// Grasshopper identifies saved instances of this component by this GUID, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{65d9acd4-6995-4f23-a633-c3557c471417}"); }
        }
    }
}
