/*
 * Wraps a PRC_CommandData as Grasshopper goo and stores it in saved definitions. Write serialises
 * the command into a one-element list, which is saved as a string under the key "cmd". Read
 * reverses this and keeps element 0. Both then call the base method. ToString builds a label from
 * the command payload and an optional tag.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using LorvaLin.ExtensionMethods;
using LorvaLin.PRC_Classes;
using JallaRia.PRC_Extensions;
using System.Collections.Generic;
using System;

namespace LorriLor.PRC_IOClasses
{
    public class GH_PRC_CommandData : GH_Goo<PRC_CommandData>
    {
        public GH_PRC_CommandData()
        {
            this.Value = new PRC_CommandData();
        }
        public GH_PRC_CommandData(PRC_CommandData KUKAprcCommand_obj) : base(KUKAprcCommand_obj)
        {
            var tmp = this.Value;
        }

        public GH_PRC_CommandData(GH_PRC_CommandData other)
        {
            this.Value = other.Value;
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_PRC_CommandData(this.Value);
        }
        /// <summary>
        /// Unlike Duplicate, which passes the wrapped instance itself, this builds a new
        /// PRC_CommandData from it.
        /// </summary>
        public PRC_CommandData getKUKAprcCommand()
        {
            return new PRC_CommandData(this.Value);
        }

        public override string TypeDescription
        {
            get { return ("Command for KUKA|prc"); }
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            PRC_CommandData InternalList = new PRC_CommandData();
            try
            {
                // Any exception from reading or deserialising is rethrown, and Value is only
                // replaced after this succeeds.
                InternalList = reader.GetString("cmd").Deserialize()[0];
            }
            catch (Exception)
            {
                throw;
            }
            Value = InternalList;
            return base.Read(reader);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The key "cmd" and the one-element list shape must match what Read expects.
            writer.SetString("cmd", new List<PRC_CommandData>() {Value}.Serialize());
            return base.Write(writer);
        }

        public override string TypeName
        {
            get
            {
                return "KUKA|prc Command";
            }
        }

        public override string ToString()
        {
            // There are three cases: with a tag, the result is payload text + " | " + tag; without
            // a tag but with a payload, it is the payload text alone; otherwise it is an empty
            // string.
            if(this.Value.additionaldata != null && this.Value.additionaldata.GetTag() != null)
            {
                return (this.Value.cmdpayload.AsString + " | " + this.Value.additionaldata.GetTag());
            }
            else if (this.Value.cmdpayload != null)
            {
                return (this.Value.cmdpayload.AsString);
            }
            return "";
        }

        public override bool IsValid
        {
            get { return Value != null; }
        }
    }
}
