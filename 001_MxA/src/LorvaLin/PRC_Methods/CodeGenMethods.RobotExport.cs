/*
 * Builds C# source code as strings for robot definitions. One method produces a Grasshopper
 * component class, one a Dynamo node model with an empty view customization, and one the Dynamo
 * logic method that the node calls. A last helper joins a folder, a file name and an extension
 * with the separator of the current operating system. The Grasshopper code and the Dynamo logic
 * code both call JallaRia.PRC_Robots.PRC_<filename>() to get the robot. So filename must be a
 * valid identifier that names that factory method and a Resources entry <filename>_24px. The
 * Dynamo node compiles only next to logic code generated for the same filename.
 */
using System;
using System.Collections.Generic;
using LorvaLin.PRC_Classes;

namespace LorvaLin.PRC_Methods
{
    public partial class CodeGenMethods
    {
        /// <summary>
        /// Only robot.robotname is read from robot. It is inserted into string literals without
        /// escaping, as are shortname and description, so none of them may contain a double quote
        /// or a backslash sequence that would break the generated source.
        /// </summary>
        public static String PRC_RobotToGHCode(PRC_RobotData robot, String shortname, String filename, String guid, String description)
        {
            string q = "";
            String code;

            // An empty guid is replaced by a random one, so two calls with "" give components with
            // different ComponentGuid values. Pass a fixed guid to keep the same component
            // identity when the code is generated again.
            if (guid == "")
            {
                guid = Guid.NewGuid().ToString();
            }

            // q is the double-quote character that opens and closes every string literal in the
            // generated code.
            q = "\"";

            // In the generated component, the menu item flips infiniterot and expires the
            // solution. SolveInstance then widens the A06 limits to -3200000..3200000 on the fresh
            // robot from the factory. Write stores the flag under the key "infiniterot", and Read
            // falls back to false when reading it throws. The guid is wrapped in braces, so
            // "1a2b…" becomes new Guid("{1a2b…}"), and it should therefore be passed without
            // braces. Lines end in \r\n.
            code = "using Grasshopper.Kernel;\r\n" +
                "using LorvaLin.PRC_Classes;\r\n" +
                "using LorriLor.PRC_IOClasses;\r\n" +
                "using LorriLor.Properties;\r\n" +
                "using System;\r\n" +
                "using System.Windows.Forms;\r\n" +
                "\r\n" +
                "namespace LorriLor.PRC_Components.PRC_Robots\r\n" +
                "{\r\n" +
                "    public class PRC_" + filename + " : GH_Component\r\n" +
                "    {\r\n" +
                "\r\n" +
                "        public PRC_" + filename + "()\r\n" +
                "            : base(" + q + robot.robotname + " Robot" + q + ", " + q + shortname + q + ", " + q + description + q + ", " + q + "KUKA|prc" + q + ", " + q + "02 | Virtual Robot" + q + ")\r\n" +
                "        {\r\n" +
                "            }\r\n" +
                "\r\n" +
                "        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)\r\n" +
                "        {\r\n" +
                "\r\n" +
                "            ToolStripMenuItem mnuType = GH_DocumentObject.Menu_AppendItem(menu, " + q + "Toggle Infinite A06 Axis Range" + q + ", new System.EventHandler(this.Menu_InfiniteAxClicked), Resources.infiniterot, true, infiniterot);\r\n" +
                "            GH_DocumentObject.Menu_AppendSeparator(menu);\r\n" +
                "        }\r\n" +
                "\r\n" +
                "        bool infiniterot = false;\r\n" +
                "\r\n" +
                "        private void Menu_InfiniteAxClicked(object sender, EventArgs e)\r\n" +
                "        {\r\n" +
                "            infiniterot = !infiniterot;\r\n" +
                "            this.ExpireSolution(true);\r\n" +
                "        }\r\n" +
                "\r\n" +
                "        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)\r\n" +
                "        {\r\n" +
                "        }\r\n" +
                "\r\n" +
                "        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)\r\n" +
                "        {\r\n" +
                "            pManager.AddParameter(new GH_PRC_RobotData_param(), " + q + "KUKA " + robot.robotname + " Robot" + q + ", " + q + shortname + q + ", " + q + "KUKA|prc Robot" + q + ", GH_ParamAccess.item);\r\n" +
                "        }\r\n" +
                "\r\n" +
                "\r\n" +
                "        protected override void SolveInstance(IGH_DataAccess DA)\r\n" +
                "        {\r\n" +
                "            PRC_RobotData robot = JallaRia.PRC_Robots." + "PRC_" + filename + "();\r\n" +
                "\r\n" +
                "            if (infiniterot)\r\n" +
                "            {\r\n" +
                "                robot.robotgeo.min_axlimit.a06_val = -3200000;\r\n" +
                "                robot.robotgeo.max_axlimit.a06_val = 3200000;\r\n" +
                "            }\r\n" +
                "\r\n" +
                "            DA.SetData(0, new GH_PRC_RobotData(robot));\r\n" +
                "\r\n" +
                "        }\r\n" +
                "\r\n" +
                "        public override GH_Exposure Exposure\r\n" +
                "        {\r\n" +
                "            get\r\n" +
                "            {\r\n" +
                "                return GH_Exposure.primary;\r\n" +
                "            }\r\n" +
                "        }\r\n" +
                "\r\n" +
                "        protected override System.Drawing.Bitmap Icon\r\n" +
                "        {\r\n" +
                "            get\r\n" +
                "            {\r\n" +
                "                return Resources." + filename + "_24px;\r\n" +
                "            }\r\n" +
                "        }\r\n" +
                "\r\n" +
                "        public override Guid ComponentGuid\r\n" +
                "        {\r\n" +
                "            get { return new Guid(" + q + "{" + guid + "}" + q + "); }\r\n" +
                "        }\r\n" +
                "\r\n" +
                "        public override bool Write(GH_IO.Serialization.GH_IWriter writer)\r\n" +
                "        {\r\n" +
                "            writer.SetBoolean(" + q + "infiniterot" + q + ", infiniterot);\r\n" +
                "            return base.Write(writer);\r\n" +
                "        }\r\n" +
                "\r\n" +
                "        public override bool Read(GH_IO.Serialization.GH_IReader reader)\r\n" +
                "        {\r\n" +
                "            try\r\n" +
                "            {\r\n" +
                "                infiniterot = reader.GetBoolean(" + q + "infiniterot" + q + ");\r\n" +
                "            }\r\n" +
                "            catch\r\n" +
                "            {\r\n" +
                "                infiniterot = false;\r\n" +
                "            }\r\n" +
                "            return base.Read(reader);\r\n" +
                "        }\r\n" +
                "    }\r\n" +
                "}\r\n";

            return code;
        }

        /// <summary>
        /// The robot parameter is not used. The generated Logic method takes a double only because
        /// the Dynamo node passes one argument; it returns a new robot from the same factory used
        /// by the Grasshopper code. The text ends after the closing brace, with no trailing
        /// newline.
        /// </summary>
        public static String PRC_RobotToDYNLogicCode(PRC_RobotData robot, String filename)
        {
            String code;

            code = "using LorvaLin.PRC_Classes;\r\n" +
                "namespace KUKAprcDynamoLogic\r\n" +
                "{\r\n" +
                "    public partial class Logic\r\n" +
                "    {\r\n" +
                "        public static PRC_RobotData PRC_" + filename + "(double placeholder)\r\n" +
                "        {\r\n" +
                "            return JallaRia.PRC_Robots." + "PRC_" + filename + "();\r\n" +
                "        }\r\n" +
                "    }\r\n" +
                "}";

            return code;
        }

        /// <summary>
        /// Produces a NodeModel named PRC_&lt;filename&gt; with no input ports and one output port,
        /// ROBOT, plus PRC_&lt;filename&gt;NodeView, whose CustomizeView and Dispose do nothing.
        /// Only robot.robotname is read from robot, and it goes into the attribute strings
        /// unescaped, as does description.
        /// </summary>
        public static String PRC_RobotToDYNCode(PRC_RobotData robot, String shortname, String filename, String description)
        {
            string q = "";
            String code;
            q = "\"";

                 // BuildOutputAst passes a constant 1.0 to Logic.PRC_<filename> and assigns the
                 // result to output index 0. The Func<double, PRC_RobotData> here must match the
                 // signature that PRC_RobotToDYNLogicCode writes, or the generated project will
                 // not compile.
                 code = "using System;\r\n" +
                "using System.Collections.Generic;\r\n" +
                "using Dynamo.Graph.Nodes;\r\n" +
                "using ProtoCore.AST.AssociativeAST;\r\n" +
                "using KUKAprcDynamoLogic;\r\n" +
                "using Dynamo.Wpf;\r\n" +
                "using Dynamo.Controls;\r\n" +
                "using LorvaLin.PRC_Classes;\r\n" +
                "\r\n" +
                 "namespace KUKAprcDynamo.Nodes\r\n" +
"{\r\n" +
"[NodeName(" + q + robot.robotname + " - KUKA | prc" + q + ")]\r\n" +
"    [NodeDescription(" + q + description + q + ")]\r\n" +
"    [NodeCategory(" + q + "KUKA|prc - Parametric Robot Control.Robot Library" + q + ")]\r\n" +
"    [InPortNames()]\r\n" +
"    [InPortTypes()]\r\n" +
"    [InPortDescriptions()]\r\n" +
"    [OutPortNames(" + q + "ROBOT" + q + ")]\r\n" +
"    [OutPortTypes(" + q + "robot" + q + ")]\r\n" +
"    [OutPortDescriptions(" + q + "KUKA " + robot.robotname + q + ")]\r\n" +
"    [IsDesignScriptCompatible]\r\n" +
"public class PRC_" + filename + " : NodeModel\r\n" +
"    {\r\n" +
"\r\n" +
"        public PRC_" + filename + "()\r\n" +
"        {\r\n" +
"            RegisterAllPorts();\r\n" +
"        }\r\n" +
"\r\n" +
"        public override IEnumerable<AssociativeNode> BuildOutputAst(List<AssociativeNode> inputAstNodes)\r\n" +
"        {\r\n" +
"            var placeholder = AstFactory.BuildDoubleNode(1.0);\r\n" +
"\r\n" +
"            var functionCall =\r\n" +
"                AstFactory.BuildFunctionCall(\r\n" +
"                new Func<double, PRC_RobotData>(Logic.PRC_" + filename + "),\r\n" +
"                new List<AssociativeNode> { placeholder });\r\n" +
"            return new[] { AstFactory.BuildAssignment(GetAstIdentifierForOutputIndex(0), functionCall) };\r\n" +
"        }\r\n" +
"    }\r\n" +
"\r\n" +
"    public class PRC_" + filename + "NodeView : INodeViewCustomization<PRC_" + filename + ">\r\n" +
"    {\r\n" +
"        public void CustomizeView(PRC_" + filename + " model, NodeView nodeView)\r\n" +
"        {\r\n" +
"        }\r\n" +
"\r\n" +
"        public void Dispose()\r\n" +
"        {\r\n" +
"        }\r\n" +
"    }\r\n" +
             "}";

            return code;
        }

        /// <summary>
        /// Concatenates folder, separator, filename and extension. For example, folder "out",
        /// filename "KR6" and extension ".cs" give "out\KR6.cs" on Windows and "out/KR6.cs"
        /// elsewhere. The extension must carry its own dot. A trailing separator on folder is not
        /// trimmed, so "out/" gives "out//KR6.cs" on non-Windows systems.
        /// </summary>
        public static String PRC_ConstructPathXPlattform(String folder, String filename, String extension)
        {
            String path = "";
            String output;


            // RuntimeInformation.IsOSPlatform checks the platform at run time, so the separator
            // follows the machine running the code, not the one that built it.
            if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
            {
                path = folder + "\\" + filename + extension;
            }
            else
            {
                path = folder + "/" + filename + extension;
            }


            // The result is the plain concatenation; nothing checks whether the path or folder
            // exists.
            output = path;

            return output;
        }
    }
}
