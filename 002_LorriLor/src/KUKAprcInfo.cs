/*
 * Supplies Grasshopper with descriptive metadata for this plugin assembly by overriding
 * GH_AssemblyInfo: a display name, icon, description, fixed identifier, author details and
 * version. Version forwards to AssemblyVersion, which reads the version number stamped on the
 * running assembly.
 */
using Grasshopper.Kernel;
using System.Reflection;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorriLor
{
    public class KUKAprcInfo : GH_AssemblyInfo
    {
        public override string Name
        {
            get
            {
                return "KUKA|prc - parametric robot control";
            }
        }
        public override Bitmap Icon
        {
            get
            {
                //Return a 24x24 pixel bitmap to represent this GHA library.
                return Properties.Resources.lorvalin;
            }
        }
        public override string Description
        {
            get
            {
                //Return a short string describing the purpose of this GHA library.
                return "KUKA|prc (parametric robot control) is a powerful library for simulating and controlling KUKA industrial robots, provided by the Sample Design Collective (www.design-collective.example).";
            }
        }

        public override Guid Id
        {
            get
            {
                // Returns a constant Guid literal rather than a freshly generated one, so every
                // call reports the same identifier.
                return new Guid("713fc0cc-8d34-4024-96f8-1a1edc8e378a");
            }
        }

        public override string AuthorName
        {
            get
            {
                return "Jane Doe | Sample Design Collective";
            }
        }
        public override string AuthorContact
        {
            get
            {
                return "eMail to contact@design-collective.example";
            }
        }
        public override string Version
        {
            get
            {
                // Delegates to AssemblyVersion so the two version properties always report the
                // same value.
                return this.AssemblyVersion;
            }
        }

        public override string AssemblyVersion
        {
            get
            {
                var name = new AssemblyName(Assembly.GetExecutingAssembly().FullName);
                return name.Version.ToString();
            }
        }
    }
}
