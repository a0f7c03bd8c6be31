/*
 * Builds PRC_RobotData objects. PRC_CustomRobot either copies a default robot and overrides the
 * parts the caller supplies in full, or builds a robot from the caller's lists alone. Every other
 * method returns a fixed preset in the same sequence: three PRC_AxVals sets for the two limit sets
 * and the axis velocities, a hash drawn from GenerateHash, a mesh list deserialized from the
 * embedded resource that shares the method's suffix, a PRC_RobotGeo, and a PRC_RobotData based at
 * Plane.WorldXY with an empty external-axis list. The two flange-taking presets then put a flange
 * mesh at index 7, move the mesh at index 3 onto an attached external axis and mark the robot as a
 * seven-axis kinematic. The class holds no fields, so the methods can be called in any order and
 * each call builds its result again.
 */
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Static;
using LorvaLin.PRC_Methods;
using System;
using System.Collections.Generic;

namespace JallaRia
{
    /// <summary>
    /// Static factory methods only; nothing is cached, so each call deserializes its mesh resource
    /// again and draws a new hash, and two calls to the same preset never return the same
    /// PRC_RobotData instance.
    /// </summary>
    public class PRC_Robots
    {
        /// <summary>
        /// Has two paths. With a usable defaultrobot it copies that robot and replaces a part only
        /// when the matching list has exactly the expected length (seven meshes, six values
        /// otherwise), so a wrong-sized list keeps the default's value instead of failing. Without
        /// one it builds everything from the lists and needs at least six entries in each of geo,
        /// minax, maxax and vel. On both paths geo, minax, maxax and vel must not be null, because
        /// their Count or indexer is read.
        /// </summary>
        public static PRC_RobotData PRC_CustomRobot(string robname, List<PRC_MeshCollection> mesh, List<double> geo, List<double> minax, List<double> maxax, List<double> vel, Plane robroot = null, PRC_RobotData defaultrobot = null)
        {
            // Assigned only inside the default-robot branch; the fallback path returns its own
            // local and never touches this variable.
            PRC_RobotData robot;
            // A default robot whose robotgeo is null is treated like no default at all, because
            // the overrides below write straight into robot.robotgeo and would fail on a null
            // geometry.
            if (defaultrobot != null && defaultrobot.robotgeo != null)
            {
                // Every later step in this branch edits this copy, reached through robot.robotgeo;
                // the copy constructor decides how much of defaultrobot is shared.
                robot = new PRC_RobotData(defaultrobot);
                // An empty name keeps the default's name. A null name is not equal to "" in C#, so
                // it passes this test and replaces the name with null.
                if (robname != "")
                {
                    robot.robotname = robname;
                }
                // Only a full set of seven mesh collections replaces the default meshes; six or
                // eight leave them as they were. The list is assigned by reference, so the robot
                // holds the caller's list object.
                if (mesh.Count == 7)
                {
                    robot.robotgeo.robomesh = mesh;
                }
                // Exactly six values are required; with five, say, the default lower limits stay
                // in place and no error is raised. The same rule applies to maxax, geo and vel
                // below.
                if (minax.Count == 6)
                {
                    // The caller's minax goes into min_axlimit here, the same slot the fallback
                    // path fills from minax.
                    robot.robotgeo.min_axlimit = new PRC_AxVals(minax[0], minax[1], minax[2], minax[3], minax[4], minax[5]);
                }
                if (maxax.Count == 6)
                {
                    robot.robotgeo.max_axlimit = new PRC_AxVals(maxax[0], maxax[1], maxax[2], maxax[3], maxax[4], maxax[5]);
                }
                // Fixes the meaning of each geo position for the whole class: geo[0] to a01length,
                // geo[1] to a01offset, geo[2] to a02length, geo[3] to a03length, geo[4] to
                // a03offset, geo[5] to a04length. The fallback path and every preset pass their
                // six geometry numbers in this same order.
                if (geo.Count == 6)
                {
                    robot.robotgeo.a01length = geo[0];
                    robot.robotgeo.a01offset = geo[1];
                    robot.robotgeo.a02length = geo[2];
                    robot.robotgeo.a03length = geo[3];
                    robot.robotgeo.a03offset = geo[4];
                    robot.robotgeo.a04length = geo[5];
                }
                // Replaces all six axis velocities together; there is no way to override a single
                // axis through this method.
                if (vel.Count == 6)
                {
                    robot.robotgeo.axvel = new PRC_AxVals(vel[0], vel[1], vel[2], vel[3], vel[4], vel[5]);
                }
                // Draws a new hash that overwrites whatever the copy brought along, so the
                // customized robot never keeps its default's hash. Int16.MaxValue, 32767, is the
                // bound passed to GenerateHash.Next.
                robot.hash = GenerateHash.Next(Int16.MaxValue);
                // A null robroot keeps the base plane that came with the copy; otherwise a new
                // Plane is built from the given plane's origin, X axis and Y axis, so the robot is
                // not left holding the caller's instance.
                if (robroot != null)
                {
                    robot.robroot = new Plane(robroot.Origin, robroot.XAxis, robroot.YAxis);
                }
                return robot;
            }
            // Fallback path. The List indexer throws ArgumentOutOfRangeException when minax,
            // maxax, vel or geo holds fewer than six entries; entries past the sixth are ignored.
            // Here minax feeds the lower-limit set, unlike the presets, where the local names are
            // the other way round.
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(minax[0], minax[1], minax[2], minax[3], minax[4], minax[5]);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(maxax[0], maxax[1], maxax[2], maxax[3], maxax[4], maxax[5]);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(vel[0], vel[1], vel[2], vel[3], vel[4], vel[5]);
            // Same bound as the default branch: a fresh hash drawn with 32767 passed as the limit.
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            // mesh is passed unchecked, so any count reaches PRC_RobotGeo here, although the
            // default branch accepts only seven. Argument order is mesh, six geometry values,
            // lower limits, upper limits, velocities; the presets rely on this order.
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(mesh, geo[0], geo[1], geo[2], geo[3], geo[4], geo[5], tmp_minAx1, tmp_maxAx1, tmp_axVel1);
            // robroot is passed as given, so a null here yields a robot with a null base plane,
            // while the presets always use Plane.WorldXY. The first argument is null, the second
            // is 6 on every path in this class, and the external-axis list starts empty.
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, robname, new List<PRC_ExtAxData>(), robroot, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset; its limit, velocity and geometry numbers are fixed literals in the same layout
        /// all the following six-axis presets use.
        /// </summary>
        public static PRC_RobotData PRC_KR1000()
        {
            // Despite its name, tmp_minAx1 holds the positive bound of each axis and tmp_maxAx1
            // the negative one. The PRC_RobotGeo call swaps them back, so the names are misleading
            // but the result is consistent.
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(150, 17, 145, 350, 118, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-150, -130, -110, -350, -118, -350);
            // Six per-axis velocities in axis order, written straight into the velocity slot of
            // PRC_RobotGeo.
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(58, 50, 50, 60, 60, 72);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            // The empty list made on the line above is replaced here; the meshes that are actually
            // used come from the embedded resource, and later code indexes into that list.
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR1000);
            // tmp_maxAx1 is passed in the slot where PRC_CustomRobot passes its minimum set.
            // Traced for axis 1: lower limit -150, upper 150. For axis 2 the range becomes -130 to
            // 17, which shows the limits need not be symmetric. The geometry numbers 1100, 600,
            // 1400, 1200, 65, 372 follow the geo order of PRC_CustomRobot.
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 1100, 600, 1400, 1200, 65, 372, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            // The base plane is Plane.WorldXY and the external-axis list is empty, as in every
            // six-axis preset below.
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR1000 Titan", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset with symmetric ±185 on axis 1 and an axis 2 range of -120 to 70 once the swapped
        /// limit sets are passed. Its geometry is 700, 750, 1250, 1500, -55, 230. A negative fifth
        /// value, the position that PRC_CustomRobot stores as a03offset, also appears in several
        /// other presets.
        /// </summary>
        public static PRC_RobotData PRC_KR100120P2()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 70, 155, 350, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -120, -110, -350, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(102, 96, 83, 121, 124, 184);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR100120P2);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 700, 750, 1250, 1500, -55, 230, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR100-120P - 2", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset whose geometry 400, 25, 560, 515, 35, 90 differs from PRC_KR610R1100 only in the
        /// last value (90 instead of 80). Its limits (axis 6 at ±355) and velocities (300 to 600)
        /// are its own.
        /// </summary>
        public static PRC_RobotData PRC_KR10R11003()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 45, 158, 200, 120, 355);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -190, -120, -200, -120, -355);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(300, 230, 330, 480, 400, 600);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR10R11003);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 400, 25, 560, 515, 35, 90, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KUKA Agilus ultra KR10 R1100-3", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset sharing its limits and velocities with PRC_KR6R1820 and PRC_KR8R1620. The three
        /// differ only in geometry positions three and four: 610/660 here, 810/860 and 810/660
        /// there. The mesh resource and display name also differ.
        /// </summary>
        public static PRC_RobotData PRC_KR10R1420()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 65, 163, 185, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -185, -137, -185, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(220, 210, 270, 381, 311, 492);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR10R1420);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 450, 150, 610, 660, 20, 80, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Cybertech nano KR10 R1420", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Same limits as PRC_KR10R1420, but the sixth velocity is 472 instead of 492 and the
        /// geometry starts 425, 170 with a last value of 100. PRC_KR6R18402 repeats all of this
        /// except geometry positions three and four (810/860 instead of 610/660).
        /// </summary>
        public static PRC_RobotData PRC_KR10R14402()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 65, 163, 185, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -185, -137, -185, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(220, 210, 270, 381, 311, 472);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR10R14402);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 425, 170, 610, 660, 20, 100, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Cybertech nano KR10 R1440-2", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset whose axis 2 range becomes -140 to -5 after the swap, so both bounds are
        /// negative. Its velocities match PRC_KR120KR210R27002. The geometry 645, 330, 1350, 1420,
        /// 115, 215 differs from that sibling in positions three, four and six.
        /// </summary>
        public static PRC_RobotData PRC_KR120KR150R31002()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, -5, 168, 350, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -140, -120, -350, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(120, 115, 120, 190, 180, 260);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR120KR150R31002);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 645, 330, 1350, 1420, 115, 215, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec-2 KR120-KR150 R3100", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Like PRC_KR120KR150R31002 except that axis 5 is ±123 instead of ±125, and the geometry
        /// is 645, 330, 1150, 1220, 115, 240. PRC_KR180KR240R29002 and PRC_KR210R31002 reuse these
        /// exact limit sets.
        /// </summary>
        public static PRC_RobotData PRC_KR120KR210R27002()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, -5, 168, 350, 123, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -140, -120, -350, -123, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(120, 115, 120, 190, 180, 260);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR120KR210R27002);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 645, 330, 1150, 1220, 115, 240, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec-2 KR120-KR210 R2700", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset with axis 3 ranging from -130 to 150 after the swap, and geometry 500, 250, 770,
        /// 780, -70, 215. Its -70 is the most negative fifth geometry value in the class.
        /// </summary>
        public static PRC_RobotData PRC_KR120R1800()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(180, 45, 150, 350, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-180, -145, -130, -350, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(123, 114, 86, 179, 172, 220);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR120R1800);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 500, 250, 770, 780, -70, 215, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec KR120 R1800 nano", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Shares its limit sets with PRC_KR90KR150R3700K (axis 3 from -120 to 155). Geometry 590,
        /// 750, 1350, 1800, -41, 215 differs from that preset only in the fourth value (1800
        /// against 1600). The velocities differ in the first three axes.
        /// </summary>
        public static PRC_RobotData PRC_KR120R3900K()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 70, 155, 350, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -120, -120, -350, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(105, 101, 107, 292, 258, 284);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR120R3900K);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 590, 750, 1350, 1800, -41, 215, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec KR120 R3900K", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Differs from PRC_KR120R3900K in axis 3's upper limit (168 instead of 155), its
        /// velocities, and geometry 550, 730, 1350, 1820, 115, 215. PRC_KR180R3500K2 shares these
        /// limits and differs in velocity only on axis 4 (190 here, 150 there).
        /// </summary>
        public static PRC_RobotData PRC_KR120R3900K2()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 70, 168, 350, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -120, -120, -350, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(105, 101, 110, 190, 180, 260);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR120R3900K2);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 550, 730, 1350, 1820, 115, 215, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec-2 KR120 R3900K", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset with axis 2 ranging from -130 to 3 and geometry 865, 410, 1000, 1000, 45, 210.
        /// Its velocities are 100 on the first three axes.
        /// </summary>
        public static PRC_RobotData PRC_KR125200()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 3, 148, 350, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -130, -120, -350, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(100, 100, 100, 154, 167, 251);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR125200);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 865, 410, 1000, 1000, 45, 210, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR125/2-200/2", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Shares limits and velocities with PRC_KR22R1610 and PRC_KR816R20102. The geometry
        /// differs only in position three (780 here and in PRC_KR22R1610, 980 in PRC_KR816R20102)
        /// and position four (860 here and in PRC_KR816R20102, 655 in PRC_KR22R1610).
        /// </summary>
        public static PRC_RobotData PRC_KR12KR20R1810()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 65, 175, 350, 130, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -185, -138, -350, -130, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(200, 175, 190, 430, 430, 630);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR12KR20R1810);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 520, 160, 780, 860, 150, 153, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Cybertech KR12-KR20 R1810", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Base of three presets with identical limits and velocities. PRC_KR150240L110180 and
        /// PRC_KR150240L130210 change only the fourth geometry value, from 1100 here to 1500 and
        /// 1300. The mesh resource and display name also differ.
        /// </summary>
        public static PRC_RobotData PRC_KR1502402()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 0, 155, 350, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -146, -119, -350, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(110, 110, 100, 170, 170, 238);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR1502402);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 750, 350, 1250, 1100, -55, 230, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR150-240-2", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Identical to PRC_KR1502402 except for the fourth geometry value (1500), the mesh
        /// resource and the display name.
        /// </summary>
        public static PRC_RobotData PRC_KR150240L110180()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 0, 155, 350, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -146, -119, -350, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(110, 110, 100, 170, 170, 238);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR150240L110180);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 750, 350, 1250, 1500, -55, 230, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR150-240 - 2 L110/180", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Identical to PRC_KR1502402 except for the fourth geometry value (1300), the mesh
        /// resource and the display name.
        /// </summary>
        public static PRC_RobotData PRC_KR150240L130210()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 0, 155, 350, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -146, -119, -350, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(110, 110, 100, 170, 170, 238);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR150240L130210);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 750, 350, 1250, 1300, -55, 230, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR150-240 - 2 L130/210", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Uses the limit sets of PRC_KR120KR210R27002 (axis 5 ±123) with its own velocities 105,
        /// 107, 114, 179, 172, 219. Its geometry 645, 330, 1350, 1220, 115, 240 combines the third
        /// value of the R3100 presets with the fourth value of the R2700 presets.
        /// </summary>
        public static PRC_RobotData PRC_KR180KR240R29002()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, -5, 168, 350, 123, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -140, -120, -350, -123, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(105, 107, 114, 179, 172, 219);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR180KR240R29002);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 645, 330, 1350, 1220, 115, 240, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec-2 KR180-KR240 R2900", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Limits match PRC_KR120R3900K2. Velocity differs only on axis 4 (150). The geometry 550,
        /// 730, 1350, 1420, 115, 215 differs from that preset only in the fourth value.
        /// </summary>
        public static PRC_RobotData PRC_KR180R3500K2()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 70, 168, 350, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -120, -120, -350, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(105, 101, 110, 150, 180, 260);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR180R3500K2);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 550, 730, 1350, 1420, 115, 215, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec-2 KR180 R3500K", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset with axis 2 ranging from -142 to 0 after the swap. The geometry 750, 350, 1050,
        /// 1000, -45, 210 has a negative fifth value.
        /// </summary>
        public static PRC_RobotData PRC_KR200comp()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 0, 148, 350, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -142, -120, -350, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(90, 85, 85, 117, 120, 195);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR200comp);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 750, 350, 1050, 1000, -45, 210, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR200 comp", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset with axis 2 ranging from -175 to 60. Its geometry 575, 175, 1290, 1635, 50, 153
        /// shares the first three values with PRC_KR50R2500 but has a longer fourth value and a
        /// shorter sixth.
        /// </summary>
        public static PRC_RobotData PRC_KR20R3100()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 60, 170, 350, 130, 350);
                PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -175, -120, -350, -130, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(180, 165, 160, 360, 360, 630);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR20R3100);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 575, 175, 1290, 1635, 50, 153, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Iontec KR20 R3100", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset with axis 5 at ±122 and geometry 675, 350, 1150, 1200, -41, 240. The first five
        /// geometry values equal those of PRC_KR90KR270R2700.
        /// </summary>
        public static PRC_RobotData PRC_KR210KR240R2700()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, -5, 155, 350, 122, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -140, -120, -350, -122, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(105, 105, 107, 136, 129, 206);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR210KR240R2700);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 675, 350, 1150, 1200, -41, 240, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec KR210-KR240 R2700 prime", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Same limit sets as PRC_KR120KR210R27002. Velocities are 105, 94, 100, 138, 129, 206 and
        /// the geometry is 645, 330, 1350, 1420, 115, 240.
        /// </summary>
        public static PRC_RobotData PRC_KR210R31002()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, -5, 168, 350, 123, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -140, -120, -350, -123, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(105, 94, 100, 138, 129, 206);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR210R31002);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 645, 330, 1350, 1420, 115, 240, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec-2 KR210 R3100", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset with axis 2 ranging from -120 to 70 and axis 5 at ±123. Geometry 590, 750, 1350,
        /// 1200, -41, 240 shares its first three values with the other presets here that use 590,
        /// 750.
        /// </summary>
        public static PRC_RobotData PRC_KR210R3300K()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 70, 155, 350, 123, 350);
                PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -120, -120, -350, -123, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(105, 101, 107, 136, 129, 206);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR210R3300K);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 590, 750, 1350, 1200, -41, 240, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec KR210 R3300K ultra", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Same limits and velocities as PRC_KR12KR20R1810. Only the fourth geometry value differs
        /// (655 instead of 860), besides the mesh resource and display name.
        /// </summary>
        public static PRC_RobotData PRC_KR22R1610()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 65, 175, 350, 130, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -185, -138, -350, -130, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(200, 175, 190, 430, 430, 630);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR22R1610);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 520, 160, 780, 655, 150, 153, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Cybertech KR22 R1610", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Limits as in PRC_KR120KR150R31002 (axis 5 ±125). Velocities are 105, 101, 107, 140, 113,
        /// 180 and the geometry is 645, 330, 1150, 1220, 115, 240.
        /// </summary>
        public static PRC_RobotData PRC_KR250KR300R27002()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, -5, 168, 350, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -140, -120, -350, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(105, 101, 107, 140, 113, 180);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR250KR300R27002);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 645, 330, 1150, 1220, 115, 240, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec-2 KR250-KR300 R2700", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Shares limits and velocities with PRC_KR60L30. The geometry differs only in the fourth
        /// value: 820 here, 1220 there.
        /// </summary>
        public static PRC_RobotData PRC_KR3060()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 35, 158, 350, 119, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -135, -120, -350, -119, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(128, 102, 128, 260, 245, 322);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR3060);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 815, 350, 850, 820, 145, 170, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR30/60/HA", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Axis 4 is limited to ±180 instead of the ±350 most large presets use. Geometry 575, 175,
        /// 890, 1035, 50, 185 differs from PRC_KR50R2500 only in the third value (890 against
        /// 1290).
        /// </summary>
        public static PRC_RobotData PRC_KR3070R2100()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 60, 165, 180, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -175, -120, -180, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(180, 165, 180, 250, 250, 360);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR3070R2100);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 575, 175, 890, 1035, 50, 185, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Iontec KR30-70 R2100", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset with axis 5 at ±130 and geometry 815, 350, 1200, 1545, 145, 158. The first two
        /// geometry values equal those of PRC_KR3060 and PRC_KR60L30.
        /// </summary>
        public static PRC_RobotData PRC_KR30L16()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 35, 158, 350, 130, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -135, -120, -350, -130, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(100, 80, 80, 230, 165, 249);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR30L16);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 815, 350, 1200, 1545, 145, 158, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR30L16", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset whose axis 3 ranges from -94 to 150 after the swap. Geometry 1045, 500, 1300,
        /// 1025, 55, 290 equals PRC_KR600R2830's except for the sign of the fifth value (55 here,
        /// -55 there).
        /// </summary>
        public static PRC_RobotData PRC_KR3605002()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 20, 150, 350, 118, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -130, -94, -350, -118, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(69, 69, 69, 77, 76, 120);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR3605002);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 1045, 500, 1300, 1025, 55, 290, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR360-500-2", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Small preset with geometry 345, 20, 260, 260, 20, 75. Its velocities are identical to
        /// PRC_KR610R1100's, but axes 1 and 4 are limited to ±170 and ±175.
        /// </summary>
        public static PRC_RobotData PRC_KR3R540()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 50, 155, 175, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -170, -110, -175, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(360, 300, 360, 381, 388, 615);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR3R540);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 345, 20, 260, 260, 20, 75, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Agilus KR3 R540", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Shares both limit sets with PRC_KR600R2830. The geometry differs only in the fourth
        /// value (1525 against 1025). The velocities are its own, with 45 on each of the first
        /// three axes.
        /// </summary>
        public static PRC_RobotData PRC_KR480R3330()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 20, 144, 350, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -130, -100, -350, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(45, 45, 45, 90, 83, 130);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR480R3330);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 1045, 500, 1300, 1525, -55, 290, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Fortec KR480 R3330 MT", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset with a second geometry value of 0 (geometry 330, 0, 290, 310, 20, 75) and an axis
        /// 2 range of -195 to 40. PRC_LBR3R760 reuses its velocity set exactly.
        /// </summary>
        public static PRC_RobotData PRC_KR4R600()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 40, 150, 185, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -195, -115, -185, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(360, 360, 488, 600, 529, 800);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR4R600);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 330, 0, 290, 310, 20, 75, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Agilus KR4 R600", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Identical in limits, velocities and geometry to PRC_KR50R2500CRW; only the mesh resource
        /// and display name tell the two apart.
        /// </summary>
        public static PRC_RobotData PRC_KR50R2500()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 60, 170, 180, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -175, -120, -180, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(175, 158, 175, 250, 250, 360);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR50R2500);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 575, 175, 1290, 1035, 50, 185, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Iontec KR50 R2500", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Shares both limit sets with PRC_KR70R21002 (axis 3 from -110 to 165). Geometry 561, 190,
        /// 1090, 1211, 150, 184.9 is one of only two sets in this class with a fractional value,
        /// the other being PRC_KR70R21002's.
        /// </summary>
        public static PRC_RobotData PRC_KR50R25002()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 60, 165, 180, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -175, -110, -180, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(180, 150, 180, 245, 265, 355);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR50R25002);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 561, 190, 1090, 1211, 150, 184.9, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Iontec KR50 R2500-2", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Same numbers as PRC_KR50R2500 throughout; it differs only in its mesh resource and
        /// display name.
        /// </summary>
        public static PRC_RobotData PRC_KR50R2500CRW()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 60, 170, 180, 125, 350);
                PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -175, -120, -180, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(175, 158, 175, 250, 250, 360);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR50R2500CRW);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 575, 175, 1290, 1035, 50, 185, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Iontec KR50 R2500 CRW", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset with axis 5 at ±140 and geometry 400, 180, 600, 620, 170, 200. Only
        /// PRC_KR8R14402ArcHW shares the ±140 axis 5 limit.
        /// </summary>
        public static PRC_RobotData PRC_KR5arcHW()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(155, 65, 170, 165, 140, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-155, -180, -110, -165, -140, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(154, 154, 228, 343, 384, 721);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR5arcHW);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 400, 180, 600, 620, 170, 200, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR5 arc HW", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Same limits as PRC_KR480R3330, with its own velocities 80, 75, 70, 70, 70, 110. Its
        /// geometry, including the -55 fifth value, matches PRC_KR480R3330 except for the fourth
        /// value (1025).
        /// </summary>
        public static PRC_RobotData PRC_KR600R2830()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 20, 144, 350, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -130, -100, -350, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(80, 75, 70, 70, 70, 110);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR600R2830);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 1045, 500, 1300, 1025, -55, 290, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Fortec KR600 R2830", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Shares limits and velocities with PRC_KR3060, with a fourth geometry value of 1220
        /// instead of 820.
        /// </summary>
        public static PRC_RobotData PRC_KR60L30()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 35, 158, 350, 119, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -135, -120, -350, -119, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(128, 102, 128, 260, 245, 322);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR60L30);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 815, 350, 850, 1220, 145, 170, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR60L30/HA", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Uses the PRC_KR3060 velocities. Axis 1 is narrowed to ±150 and axis 2 ranges from -105
        /// to 75. The geometry 250, 550, 850, 1020, 145, 170 has a first value well below
        /// PRC_KR3060's 815.
        /// </summary>
        public static PRC_RobotData PRC_KR60L45KS()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(150, 75, 158, 350, 119, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-150, -105, -120, -350, -119, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(128, 102, 128, 260, 245, 322);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR60L45KS);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 250, 550, 850, 1020, 145, 170, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR60L45-3 KS", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Base of an family with limits ±170 on axis 1 and -190 to 45 on axis 2. PRC_KR610R900 and
        /// PRC_KR6R700 keep everything except geometry positions three and four (455/420 and
        /// 315/365 instead of 560/515).
        /// </summary>
        public static PRC_RobotData PRC_KR610R1100()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 45, 156, 185, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -190, -120, -185, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(360, 300, 360, 381, 388, 615);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR610R1100);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 400, 25, 560, 515, 35, 80, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Agilus KR6-10 R1100", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Same limits and first two geometry values as PRC_KR610R1100. The fifth and sixth
        /// geometry values become 25 and 90, and the velocities are 300, 225, 330, 360, 360, 433.
        /// </summary>
        public static PRC_RobotData PRC_KR610R11002()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 45, 156, 185, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -190, -120, -185, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(300, 225, 330, 360, 360, 433);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR610R11002);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 400, 25, 560, 515, 25, 90, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Agilus KR6-10 R1100-2", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Same geometry and velocities as PRC_KR610R11002 but with narrower limits. Axis 5 is
        /// asymmetric after the swap, running from -101 to 99.
        /// </summary>
        public static PRC_RobotData PRC_KR610R11002AS()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 25, 136, 185, 99, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -165, -97, -185, -101, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(300, 225, 330, 360, 360, 433);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR610R11002AS);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 400, 25, 560, 515, 25, 90, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Agilus KR6-10 R1100-2 w/ AirSkin", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Same as PRC_KR610R1100 except for geometry positions three and four (455 and 420), the
        /// mesh resource and the display name.
        /// </summary>
        public static PRC_RobotData PRC_KR610R900()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 45, 156, 185, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -190, -120, -185, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(360, 300, 360, 381, 388, 615);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR610R900);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 400, 25, 455, 420, 35, 80, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Agilus KR6-10 R900", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Geometry matches PRC_KR610R900 except for the fifth and sixth values (25 and 90).
        /// Velocities differ on axes 4 to 6 (450, 450, 540).
        /// </summary>
        public static PRC_RobotData PRC_KR610R9002()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 45, 156, 185, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -190, -120, -185, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(360, 300, 360, 450, 450, 540);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR610R9002);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 400, 25, 455, 420, 25, 90, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Agilus KR6-10 R900-2", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset with geometry 675, 260, 680, 670, -35, 158 and velocities 156 on the first three
        /// axes. PRC_KR616Arc shares the velocities and changes axis 1 and two geometry values.
        /// </summary>
        public static PRC_RobotData PRC_KR61620()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 35, 154, 350, 130, 350);
                PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -155, -130, -350, -130, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(156, 156, 156, 343, 362, 659);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR61620);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 675, 260, 680, 670, -35, 158, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR6/16/20-3", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Like PRC_KR61620 but with axis 1 limited to ±114, and with the first and last geometry
        /// values set to 435 and 115.
        /// </summary>
        public static PRC_RobotData PRC_KR616Arc()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(114, 35, 154, 350, 130, 350);
                PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-114, -155, -130, -350, -130, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(156, 156, 156, 343, 362, 659);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR616Arc);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 435, 260, 680, 670, -35, 115, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "KR6/16 Arc", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Member of the PRC_KR10R1420 family with geometry positions three and four at 810 and
        /// 860.
        /// </summary>
        public static PRC_RobotData PRC_KR6R1820()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 65, 163, 185, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -185, -137, -185, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(220, 210, 270, 381, 311, 492);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR6R1820);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 450, 150, 810, 860, 20, 80, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Cybertech nano KR6 R1820", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Same as PRC_KR10R14402 except for geometry positions three and four (810 and 860), the
        /// mesh resource and the display name.
        /// </summary>
        public static PRC_RobotData PRC_KR6R18402()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 65, 163, 185, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -185, -137, -185, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(220, 210, 270, 381, 311, 472);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR6R18402);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 425, 170, 810, 860, 20, 100, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Cybertech nano KR6 R1840-2", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Same as PRC_KR610R1100 except for geometry positions three and four (315 and 365), the
        /// mesh resource and the display name.
        /// </summary>
        public static PRC_RobotData PRC_KR6R700()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 45, 156, 185, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -190, -120, -185, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(360, 300, 360, 381, 388, 615);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR6R700);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 400, 25, 315, 365, 35, 80, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Agilus KR6 R700", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Shares limits and the 184.9 last geometry value with PRC_KR50R25002. The geometry's
        /// third and fourth values are 890 and 1010, and the velocities are 180, 150, 180, 240,
        /// 240, 320.
        /// </summary>
        public static PRC_RobotData PRC_KR70R21002()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 60, 165, 180, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -175, -110, -180, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(180, 150, 180, 240, 240, 320);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR70R21002);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 561, 190, 890, 1010, 150, 184.9, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Iontec KR70 R2100-2", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Member of the PRC_KR12KR20R1810 family with a third geometry value of 980 instead of
        /// 780.
        /// </summary>
        public static PRC_RobotData PRC_KR816R20102()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 65, 175, 350, 130, 350);
                PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -185, -138, -350, -130, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(200, 175, 190, 430, 430, 630);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR816R20102);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 520, 160, 980, 860, 150, 153, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Cybertech KR8-16 R2010-2", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Preset with axis 3 ranging from -122 to 178. Its geometry 453, 180, 600, 630, 202, 100
        /// has a fifth value of 202, the largest fifth value in the class.
        /// </summary>
        public static PRC_RobotData PRC_KR8R14402ArcHW()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 65, 178, 165, 140, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -185, -122, -165, -140, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(230, 230, 230, 430, 430, 630);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR8R14402ArcHW);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 453, 180, 600, 630, 202, 100, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Cybertech KR8 R1440-2 Arc HW", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Member of the PRC_KR10R1420 family with geometry positions three and four at 810 and
        /// 660.
        /// </summary>
        public static PRC_RobotData PRC_KR8R1620()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, 65, 163, 185, 120, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -185, -137, -185, -120, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(220, 210, 270, 381, 311, 492);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR8R1620);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 450, 150, 810, 660, 20, 80, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Cybertech nano KR8 R1620", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Limits as in PRC_KR90KR270R2500. Velocities 123, 115, 120, 292, 258, 284, and geometry
        /// 675, 350, 1350, 1200, -41, 215.
        /// </summary>
        public static PRC_RobotData PRC_KR90KR120R2900()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, -5, 155, 350, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -140, -120, -350, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(123, 115, 120, 292, 258, 284);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR90KR120R2900);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 675, 350, 1350, 1200, -41, 215, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec KR90-KR120 R2900", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Same limit sets as PRC_KR120R3900K. The geometry differs from that preset only in the
        /// fourth value (1600). Velocities are 105, 107, 114, 292, 258, 284.
        /// </summary>
        public static PRC_RobotData PRC_KR90KR150R3700K()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 70, 155, 350, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -120, -120, -350, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(105, 107, 114, 292, 258, 284);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR90KR150R3700K);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 590, 750, 1350, 1600, -41, 215, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec KR90-KR150 R3700K", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Shares limits and velocities with PRC_KR90KR270R2700; only the fourth geometry value
        /// differs (1000 against 1200).
        /// </summary>
        public static PRC_RobotData PRC_KR90KR270R2500()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, -5, 155, 350, 125, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -140, -120, -350, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(123, 115, 120, 179, 172, 219);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR90KR270R2500);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 675, 350, 1150, 1000, -41, 215, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec KR90-KR270 R2500", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Identical to PRC_KR90KR270R2500 except for the fourth geometry value (1200), the mesh
        /// resource and the display name.
        /// </summary>
        public static PRC_RobotData PRC_KR90KR270R2700()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, -5, 155, 350, 125, 350);
                PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -140, -120, -350, -125, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(123, 115, 120, 179, 172, 219);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR90KR270R2700);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 675, 350, 1150, 1200, -41, 215, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec KR90-KR270 R2700", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Axis 2 ranges from -140 to -19 and axis 5 is ±122. Geometry 675, 350, 1350, 1400, -41,
        /// 240 and velocities 123, 115, 120, 292, 258, 284 set it apart from the other two
        /// KR90-KR270 presets.
        /// </summary>
        public static PRC_RobotData PRC_KR90KR270R3100()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, -19, 155, 350, 122, 350);
                PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -140, -120, -350, -122, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(123, 115, 120, 292, 258, 284);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KR90KR270R3100);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 675, 350, 1350, 1400, -41, 240, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Quantec KR90-KR270 R3100", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }
        /// <summary>
        /// Seven-axis preset. It builds a six-axis robot first, then turns one mesh into an
        /// attached external axis. flangetype both extends the last geometry value and chooses the
        /// flange mesh placed at index 7. The deserialized resource must therefore hold at least
        /// eight collections, or the index 7 assignment throws.
        /// </summary>
        public static PRC_RobotData PRC_LBR14R820(string flangetype)
        {
            // Unlike the KR presets, the names match the values here: tmp_minAx1 holds the
            // negative bounds and is passed first.
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(-170, -120, -120, -170, -120, -175);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(170, 120, 120, 170, 120, 175);
            // Uses the eleven-value PRC_AxVals constructor. Seven entries are set and the last
            // four are zero. The seventh (75) is repeated below as the speed-like argument given
            // to PRC_ExtAxData.
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(57, 57, 75, 144, 135, 135, 75, 0, 0, 0, 0);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.LBR14R820);
            // The sixth geometry value is 81 plus the distance PRC_iiwa_FlangeDist returns for
            // flangetype, so the same robot gets a different last value per flange. The limit sets
            // go in min-then-max order here, with no swap.
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 360, 0, 420, 400, 0, 81 + LorvaLin.PRC_Methods.iiwaSunriseMethods.PRC_iiwa_FlangeDist(flangetype), tmp_minAx1, tmp_maxAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "iiwa LBR14 R820", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            PRC_MeshCollection tmp_flange = new PRC_MeshCollection();
            // Exact, case-sensitive string matches. A flangetype that matches none of the nine
            // options leaves the empty PRC_MeshCollection created above, which is still
            // translated, baked and stored at index 7. Each branch takes only the first collection
            // of its resource.
            if (flangetype == "iiwa_mfelinside")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFInsideelektrisch)[0];
            else if (flangetype == "iiwa_mfpneuinside")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFInsidepneumatisch)[0];
            else if (flangetype == "iiwa_baseflange")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFBasisflansch)[0];
            else if (flangetype == "iiwa_mfioel")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFIOelektrisch)[0];
            else if (flangetype == "iiwa_mfiopneu")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFpneumatischIO)[0];
            else if (flangetype == "iiwa_mftouchel")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFIOTouchelektrisch)[0];
            else if (flangetype == "iiwa_mfel")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFelektrisch)[0];
            else if (flangetype == "iiwa_mfpneu")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFpneumatisch)[0];
            else if (flangetype == "iiwa_mftouchpneu")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFTouchpneumatisch)[0];
            // Lifts the flange mesh 1261 units along world Z. The flange is built in its own
            // resource and must be moved into place before it joins the robot's meshes.
            Transform tmp_flangeTrans = Transform.Translation(new Vector3d(0, 0, 1261));
            tmp_flange.Transform((LorvaLin.PRC_MathSharpDX.Matrix)tmp_flangeTrans);
            // Bake runs after Transform, so the translation is applied before the mesh collection
            // is finalized; reversing the two calls would leave the translation out of the baked
            // result.
            tmp_flange.Bake();
            // Must happen before the RemoveAt(3) below. That removal shifts every later entry down
            // one place, so index 7 would then name a different slot. With eight collections, the
            // flange ends up at index 6 of seven, the same count PRC_CustomRobot accepts.
            tmp_meshcollection[7] = tmp_flange;

            // The external axis gets its own two-entry mesh list: the collection taken from index
            // 3, then an empty collection.
            List<PRC_MeshCollection> tmp_meshCol2 = new List<PRC_MeshCollection>();
            tmp_meshCol2.Add(tmp_meshcollection[3]);
            // Removing the entry from the robot's own list keeps its mesh on the external axis
            // alone. Without this, the same geometry would appear twice.
            tmp_meshcollection.RemoveAt(3);
            tmp_meshCol2.Add(new PRC_MeshCollection());

            // Built from the world origin and the unit X vector and passed to PRC_ExtAxData
            // together with Plane.WorldXY.
            Plane tmp_plane1 = new Plane(Point3d.Origin, new Vector3d(1, 0, 0));

            // The axis is limited to -170 to 170, matching the ±170 range of axes 1 and 4 above,
            // and gets the same 75 as the seventh velocity entry. The other arguments are passed
            // as the literals 2, null and 1.
            PRC_ExtAxData tmp_extaxdata = new PRC_ExtAxData(2, tmp_meshCol2, Plane.WorldXY, -170, 170, tmp_plane1, null, 75, 1);

            // Attaching the axis must come after tmp_robotData exists. Setting robtype to
            // robot7dof marks the six-axis data plus this axis as one seven-axis kinematic.
            tmp_robotData.AttachExternalAxis(tmp_extaxdata);
            tmp_robotData.robtype = PRC_KinematicType.robot7dof;

            return tmp_robotData;
        }

        /// <summary>
        /// Six-axis preset that takes no flange argument. Its velocities equal PRC_KR4R600's. The
        /// limits are ±185 on axis 1 and -230 to 50 on axis 2 after the usual swap, and the
        /// geometry is 215, 0, 300, 300, 0, 160.5.
        /// </summary>
        public static PRC_RobotData PRC_LBR3R760()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(185, 50, 150, 175, 110, 220);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-185, -230, -150, -175, -110, -220);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(360, 360, 488, 600, 529, 800);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.LBR3R760);
            // As in the KR presets, tmp_maxAx1 (the negative set) is passed first, unlike the two
            // flange presets.
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 215, 0, 300, 300, 0, 160.5, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "LBR iisy 3 R760", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Follows the same steps as PRC_LBR14R820 with different numbers. Geometry starts 340,
        /// 400, 400, the seventh velocity and external-axis argument is 90, and the flange is
        /// lifted 1220 units. The limit sets are unchanged at ±170, ±120, ±120, ±170, ±120, ±175.
        /// </summary>
        public static PRC_RobotData PRC_LBR7R800(string flangetype)
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(-170, -120, -120, -170, -120, -175);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(170, 120, 120, 170, 120, 175);
            // Eleven-value velocity set. The seventh entry, 90, is passed again to PRC_ExtAxData
            // below, so the two must be changed together.
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(75, 75, 90, 144, 135, 135, 90, 0, 0, 0, 0);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.LBR7R800);
            // The sixth geometry value depends on flangetype through PRC_iiwa_FlangeDist, exactly
            // as in PRC_LBR14R820; the limit sets are passed without a swap.
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 340, 0, 400, 400, 0, 81 + LorvaLin.PRC_Methods.iiwaSunriseMethods.PRC_iiwa_FlangeDist(flangetype), tmp_minAx1, tmp_maxAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "iiwa LBR7 R800", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            PRC_MeshCollection tmp_flange = new PRC_MeshCollection();
            // Same nine exact-match flange names as PRC_LBR14R820. An unmatched name leaves an
            // empty flange collection at index 7 instead of raising an error.
            if (flangetype == "iiwa_mfelinside")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFInsideelektrisch)[0];
            else if (flangetype == "iiwa_mfpneuinside")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFInsidepneumatisch)[0];
            else if (flangetype == "iiwa_baseflange")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFBasisflansch)[0];
            else if (flangetype == "iiwa_mfioel")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFIOelektrisch)[0];
            else if (flangetype == "iiwa_mfiopneu")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFpneumatischIO)[0];
            else if (flangetype == "iiwa_mftouchel")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFIOTouchelektrisch)[0];
            else if (flangetype == "iiwa_mfel")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFelektrisch)[0];
            else if (flangetype == "iiwa_mfpneu")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFpneumatisch)[0];
            else if (flangetype == "iiwa_mftouchpneu")
                tmp_flange = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.MFTouchpneumatisch)[0];
            // A 1220-unit lift along world Z, where PRC_LBR14R820 uses 1261. The flange mesh has
            // to sit at this robot's own height before it is baked.
            Transform tmp_flangeTrans = Transform.Translation(new Vector3d(0, 0, 1220));
            tmp_flange.Transform((LorvaLin.PRC_MathSharpDX.Matrix)tmp_flangeTrans);
            tmp_flange.Bake();
            // As in PRC_LBR14R820, this assignment must come before RemoveAt(3), because the
            // removal shifts the flange from index 7 to index 6.
            tmp_meshcollection[7] = tmp_flange;

            // Two-entry mesh list for the external axis, holding the removed index 3 collection
            // followed by an empty one.
            List<PRC_MeshCollection> tmp_meshCol2 = new List<PRC_MeshCollection>();
            tmp_meshCol2.Add(tmp_meshcollection[3]);
            tmp_meshcollection.RemoveAt(3);
            tmp_meshCol2.Add(new PRC_MeshCollection());

            Plane tmp_plane1 = new Plane(Point3d.Origin, new Vector3d(1, 0, 0));

            // Axis range -170 to 170 and the same 90 as the seventh velocity entry. The remaining
            // literals match PRC_LBR14R820's call.
            PRC_ExtAxData tmp_extaxdata = new PRC_ExtAxData(2, tmp_meshCol2, Plane.WorldXY, -170, 170, tmp_plane1, null, 90, 1);

            // Attaches the axis and sets robot7dof after construction, in the same order as
            // PRC_LBR14R820.
            tmp_robotData.AttachExternalAxis(tmp_extaxdata);
            tmp_robotData.robtype = PRC_KinematicType.robot7dof;

            return tmp_robotData;
        }

        /// <summary>
        /// Small preset whose swapped limits give axis 2 a range of -150 to -10 and axis 3 a range
        /// of 10 to 155, so neither range includes zero. The geometry is 132, 16, 112, 160, 40, 44.
        /// </summary>
        public static PRC_RobotData PRC_OALego()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(170, -10, 155, 350, 115, 350);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-170, -150, 10, -350, -115, -350);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(56, 31, 40, 100, 93, 175);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.OALego);
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 132, 16, 112, 160, 40, 44, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "OrangeApps Lego Education", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            return tmp_robotData;
        }

        /// <summary>
        /// Six-axis data with swapped limit sets as in the KR presets. Axis 3 ranges from -700 to
        /// 1350 after the swap, and every velocity is 45. The kinematic type is then set to
        /// robot7dof while no external axis is attached, so the external-axis list stays empty.
        /// </summary>
        public static PRC_RobotData PRC_ReBel()
        {
            PRC_AxVals tmp_minAx1 = new PRC_AxVals(120, 120, 1350, 160, 95, 179);
            PRC_AxVals tmp_maxAx1 = new PRC_AxVals(-120, -80, -700, -160, -95, -179);
            PRC_AxVals tmp_axVel1 = new PRC_AxVals(45, 45, 45, 45, 45, 45);
            int tmp_hash1 = GenerateHash.Next(Int16.MaxValue);
            List<PRC_MeshCollection> tmp_meshcollection = new List<PRC_MeshCollection>();
            tmp_meshcollection = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.ReBel);
            // The second and fifth geometry values are 0, in the PRC_CustomRobot positions for
            // a01offset and a03offset.
            PRC_RobotGeo tmp_robotgeo = new PRC_RobotGeo(tmp_meshcollection, 149, 0, 238, 289, 0, 122, tmp_maxAx1, tmp_minAx1, tmp_axVel1);
            PRC_RobotData tmp_robotData = new PRC_RobotData(null, 6, tmp_robotgeo, "Igus ReBel", new List<PRC_ExtAxData>(), Plane.WorldXY, tmp_hash1);
            // Set after construction, replacing whatever type the PRC_RobotData constructor
            // assigned.
            tmp_robotData.robtype = PRC_KinematicType.robot7dof;
            return tmp_robotData;
        }
    }
}
