/*
 * Builds PRC_ExtAxData records for external axes: linear tracks, turntables, mobile platforms and
 * one placeholder axis. Most methods load their geometry from an embedded resource with
 * AuxMethods.PRC_DeserializeMeshCollectionList, pick collections by fixed index, and pair them
 * with planes made from the caller's inputs. The turntable builders share one placement pattern: a
 * plane at the root point is turned by a, b, then c degrees about its own current Z, Y and X axes.
 * The paired turntables return the steering axis first and the rotating axis second, and use a
 * switch to decide which of the two gets the lower trailing number. The mobile-platform builders
 * change and return the robot they are given instead of building a new one.
 */
using LorvaLin;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Static;
using LorvaLin.PRC_MathSharpDX;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JallaRia
{
    /// <summary>
    /// The class has no fields and only static methods, so calls affect each other only through the
    /// objects passed into them.
    /// </summary>
    public class PRC_ExternalAxes
    {
        /// <summary>
        /// Method to add a dummy external axis
        /// </summary>
        /// <returns>Dummy axis data without meshes.</returns>
        public static PRC_ExtAxData PRC_DummyAxis()
        {
            // Builds an axis with an empty mesh list, world XY as its base, and an alignment plane
            // made from the origin and the +Z vector.
            List<LorvaLin.Geometry.PRC_MeshCollection> ext_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            LorvaLin.Geometry.Plane base_plane = LorvaLin.Geometry.Plane.WorldXY;
            int random_ser = LorvaLin.PRC_Static.GenerateHash.Next(32767);
            LorvaLin.Geometry.Plane ext_axis_alignment = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, 0.0), new LorvaLin.Geometry.Vector3d(0.0f, 0.0f, 1.0f));
            // The first argument is 2, where the linear and mobile axes use 0 or 1 and the
            // turntables use 1. The ±3200000 pair matches the one the turntables use for unlimited
            // rotation, and the trailing -1 matches the other standalone builders.
            PRC_ExtAxData ext_axis = new PRC_ExtAxData(2, ext_mesh, base_plane, -3200000.0, 3200000.0, ext_axis_alignment, (LorvaLin.Geometry.Mesh)null, 9999.0, -1);
            return ext_axis;
        }

        /// <summary>
        /// Attach the data needed for the KMP200 mobile robot to be used with axes group 2 of the iiwa.
        /// </summary>
        /// <param name="iiwa">iiwa robot to which to attach axes</param>
        /// <returns>iiwa robot with external axes data attached.</returns>
        public static PRC_RobotData PRC_KMP200(PRC_RobotData iiwa)
        {
            // Only the first deserialized collection is used below, so the resource must yield at
            // least one entry or the indexer throws.
            List<LorvaLin.Geometry.PRC_MeshCollection> ext_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            ext_mesh = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KMP200);

            LorvaLin.Geometry.Plane ext1_axis_alignment = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, 0.0), new LorvaLin.Geometry.Vector3d(1.0f, 0.0f, 0.0f));
            // This mount plane sits at (-184, -363, 0) with world X and Y as its axes, and all
            // three axes below reuse this one plane.
            LorvaLin.Geometry.Plane base_mount_alignment = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(-184.0, -363.0, 0.0), new LorvaLin.Geometry.Vector3d(1.0f, 0.0f, 0.0f), new LorvaLin.Geometry.Vector3d(0.0f, 1.0f, 0.0f));

            // Merges the platform geometry into the robot's first mesh, changing the passed robot
            // in place. Calling this method twice on one robot appends the geometry again.
            iiwa.robotgeo.robomesh[0].Append(ext_mesh[0]);

            // The axes carry two empty mesh collections, because the visible platform geometry was
            // merged into the robot mesh above. The same list object is handed to all three axes.
            List<LorvaLin.Geometry.PRC_MeshCollection> efu_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            efu_mesh.Add(new LorvaLin.Geometry.PRC_MeshCollection(new LorvaLin.Geometry.Mesh()));
            efu_mesh.Add(new LorvaLin.Geometry.PRC_MeshCollection(new LorvaLin.Geometry.Mesh()));
            // The three axes differ only in a few arguments. Two have first argument 0 and ninth
            // argument 1000, one has first argument 1 and ninth argument 68, and the trailing
            // numbers are 2, 3 and 4 in order.
            PRC_ExtAxData ext_axis1 = new PRC_ExtAxData(0, efu_mesh, LorvaLin.Geometry.Plane.WorldXY, -320000.0, 320000.0, base_mount_alignment, (LorvaLin.Geometry.Mesh)null, 1000.0, 2);
            PRC_ExtAxData ext_axis2 = new PRC_ExtAxData(0, efu_mesh, LorvaLin.Geometry.Plane.WorldXY, -320000.0, 320000.0, base_mount_alignment, (LorvaLin.Geometry.Mesh)null, 1000.0, 3);
            PRC_ExtAxData ext_axis3 = new PRC_ExtAxData(1, efu_mesh, LorvaLin.Geometry.Plane.WorldXY, -320000.0, 320000.0, base_mount_alignment, (LorvaLin.Geometry.Mesh)null, 68.0, 4);

            //Append to iiwa robot
            iiwa.AttachExternalAxis(ext_axis1);
            // The axes are attached in the order of their trailing numbers 2, 3 and 4.
            iiwa.AttachExternalAxis(ext_axis2);
            iiwa.AttachExternalAxis(ext_axis3);
            // The suffix is added on every call, so running this twice on one robot leaves the
            // name ending in " on KMP 200 on KMP 200". The returned object is the same one the
            // caller passed in.
            iiwa.robotname += " on KMP 200";
            return iiwa;
        }


        /// <summary>
        /// Attach the data needed for the "KUKA.MobileRobot iiwa 4" mobile robot to be used with axes group 2 of the iiwa.
        /// </summary>
        /// <param name="iiwa">iiwa robot to which to attach axes</param>
        /// <returns>iiwa robot with external axes data attached.</returns>
        public static PRC_RobotData PRC_KMRiiwa(PRC_RobotData iiwa)
        {
            // Follows the KMP200 builder step for step, with the KMR resource and a mount plane at
            // (-160, -370, 0). The three axes get the same arguments as there.
            List<LorvaLin.Geometry.PRC_MeshCollection> ext_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            ext_mesh = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.KMRiiwa);

            LorvaLin.Geometry.Plane ext1_axis_alignment = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, 0.0), new LorvaLin.Geometry.Vector3d(1.0f, 0.0f, 0.0f));
            LorvaLin.Geometry.Plane base_mount_alignment = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(-160.0, -370.0, 0.0), new LorvaLin.Geometry.Vector3d(1.0f, 0.0f, 0.0f), new LorvaLin.Geometry.Vector3d(0.0f, 1.0f, 0.0f));

            // Mutates the given robot's first mesh, and needs ext_mesh to hold at least one
            // collection.
            iiwa.robotgeo.robomesh[0].Append(ext_mesh[0]);

            List<LorvaLin.Geometry.PRC_MeshCollection> efu_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            efu_mesh.Add(new LorvaLin.Geometry.PRC_MeshCollection(new LorvaLin.Geometry.Mesh()));
            efu_mesh.Add(new LorvaLin.Geometry.PRC_MeshCollection(new LorvaLin.Geometry.Mesh()));
            PRC_ExtAxData ext_axis1 = new PRC_ExtAxData(0, efu_mesh, LorvaLin.Geometry.Plane.WorldXY, -320000.0, 320000.0, base_mount_alignment, (LorvaLin.Geometry.Mesh)null, 1000.0, 2);
            PRC_ExtAxData ext_axis2 = new PRC_ExtAxData(0, efu_mesh, LorvaLin.Geometry.Plane.WorldXY, -320000.0, 320000.0, base_mount_alignment, (LorvaLin.Geometry.Mesh)null, 1000.0, 3);
            PRC_ExtAxData ext_axis3 = new PRC_ExtAxData(1, efu_mesh, LorvaLin.Geometry.Plane.WorldXY, -320000.0, 320000.0, base_mount_alignment, (LorvaLin.Geometry.Mesh)null, 68.0, 4);

            //Append axes to iiwa robot
            iiwa.AttachExternalAxis(ext_axis1);
            iiwa.AttachExternalAxis(ext_axis2);
            iiwa.AttachExternalAxis(ext_axis3);
            // " on KMR" is appended each time this runs, and the same robot instance is returned.
            iiwa.robotname += " on KMR";
            return iiwa;
        }

        /// <summary>
        /// Legacy method to generate a LIN axis out of a custom track, platform and mount sizes.
        /// </summary>
        /// <param name="track">Mesh collection of the track</param>
        /// <param name="platform">Mesh collection of the platform</param>
        /// <param name="poslength">Max positive displacement in mm</param>
        /// <param name="neglength">Max negative displacement in mm</param>
        /// <param name="posdir">Vector of increasing positive direction</param>
        /// <param name="robbase">Base transform plane of the robot</param>
        public static PRC_ExtAxData PRC_LINCustom(LorvaLin.Geometry.PRC_MeshCollection track, LorvaLin.Geometry.PRC_MeshCollection platform, double poslength, double neglength, LorvaLin.Geometry.Vector3d posdir, LorvaLin.Geometry.Plane robbase)
        {
            // Builds a plane from posdir and the world Z vector. It then rebuilds the plane with
            // the same origin and X axis, using the negated Z axis as the second direction.
            LorvaLin.Geometry.Plane localpln = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, 0.0), posdir, LorvaLin.Geometry.Vector3d.ZAxis);
            localpln = new LorvaLin.Geometry.Plane(localpln.Origin, localpln.XAxis ,localpln.ZAxis * -1);
            // The transform maps world XY onto that plane, so geometry modelled along world X is
            // laid along the plane's X axis, which comes from posdir.
            LorvaLin.Geometry.Transform invxform = LorvaLin.Geometry.Transform.PlaneToPlane(LorvaLin.Geometry.Plane.WorldXY, localpln);
            // The caller's track and platform collections are transformed and baked in place, so
            // the objects passed in are changed too. Bake follows Transform here, the same order
            // used throughout the class.
            track.Transform(invxform);
            platform.Transform(invxform);
            track.Bake();
            platform.Bake();
            // The list holds the platform first and the track second.
            List<LorvaLin.Geometry.PRC_MeshCollection> ext_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            ext_mesh.Add(platform);
            ext_mesh.Add(track);
            // The axis direction plane is made from posdir at the origin. It is separate from the
            // plane used to turn the meshes.
            LorvaLin.Geometry.Plane alignmentplane = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, 0.0), posdir);
            // neglength is passed in the fourth position and poslength in the fifth, followed by
            // the fixed 1450.0 and the trailing -1 that the KL1500 builder also uses.
            return new PRC_ExtAxData(0, ext_mesh, robbase, neglength, poslength, alignmentplane,(LorvaLin.Geometry.Mesh)null, 1450.0, -1);
        }

        /// <summary>
        /// Attach the data needed for the "KUKA.LinearUnit KL1500 4m" to be used with axes group 2 of the iiwa.
        /// </summary>
        /// <param name="poslength">Length of the positive side of the track</param>
        /// <param name="neglength">Length of the negative side of the track</param>
        /// <param name="posdir">Direction of the positive side of the track in XYZ</param>
        /// <param name="robbase">Base plane of the robot on top of the track platform</param>
        /// <returns>Axis data with attached meshed, kinematics and velocities.</returns>
        public static PRC_ExtAxData PRC_LINKL1500Param(double poslength, double neglength, LorvaLin.Geometry.Vector3d posdir, LorvaLin.Geometry.Plane robbase)
        {
            List<LorvaLin.Geometry.PRC_MeshCollection> ext_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            // The resource must deserialize to at least seven collections. They are read by fixed
            // index into base_mesh, hp1, hp2, ends_neg, ends_pos, ext_neg and ext_pos, and fewer
            // entries make an indexer throw.
            List<LorvaLin.Geometry.PRC_MeshCollection> list = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.LINKL1500Param);
            LorvaLin.Geometry.PRC_MeshCollection base_mesh = list[0];
            LorvaLin.Geometry.PRC_MeshCollection hp1 = list[1];
            LorvaLin.Geometry.PRC_MeshCollection hp2 = list[2];
            LorvaLin.Geometry.PRC_MeshCollection ends_neg = list[3];
            LorvaLin.Geometry.PRC_MeshCollection ends_pos = list[4];
            LorvaLin.Geometry.PRC_MeshCollection ext_neg = list[5];
            LorvaLin.Geometry.PRC_MeshCollection ext_pos = list[6];

            LorvaLin.Geometry.PRC_MeshCollection track;

            // The extension pieces are shifted along X by the signed lengths, so a negative
            // neglength moves ext_neg toward -X. For example, neglength -2000 and poslength 2000
            // move the two pieces to X -2000 and X +2000.
            LorvaLin.Geometry.Transform trans_neg = LorvaLin.Geometry.Transform.Translation(neglength, 0.0f, 0.0f);
            LorvaLin.Geometry.Transform trans_pos = LorvaLin.Geometry.Transform.Translation(poslength, 0.0f, 0.0f);
            ext_neg.Transform(trans_neg);
            ext_pos.Transform(trans_pos);
            ext_neg.Bake();
            ext_pos.Bake();

            // The end-piece scale ignores sign: one unit per 100 of length, plus one. For
            // neglength -2000 this gives 20 + 1 = 21 along X for ends_neg, while Y and Z are left
            // at 1.
            double scalepernegstep = Math.Abs(neglength / 100.0f) + 1.0f;
            ends_neg.Scale(new LorvaLin.Geometry.Vector3d(Math.Abs(scalepernegstep), 1.0f, 1.0f));

            double scaleperposstep = Math.Abs(poslength / 100.0f) + 1.0f;
            ends_pos.Scale(new LorvaLin.Geometry.Vector3d(Math.Abs(scaleperposstep), 1.0f, 1.0f));

            // The track halves grow more slowly, one unit per 500 of length plus one. neglength
            // -2000 gives 4 + 1 = 5 for hp1, and poslength 2000 gives 5 for hp2. A length of 0
            // leaves every factor at 1.
            double scalepernegstep_track = Math.Abs(neglength / 500.0f) + 1.0f;
            hp1.Scale(new LorvaLin.Geometry.Vector3d(Math.Abs(scalepernegstep_track), 1.0f, 1.0f));

            double scaleperposstep_track = Math.Abs(poslength / 500.0f) + 1.0f;
            hp2.Scale(new LorvaLin.Geometry.Vector3d(Math.Abs(scaleperposstep_track), 1.0f, 1.0f));

            // Merges the first high-resolution mesh of each of the six stretched or shifted pieces
            // into one mesh. base_mesh is left out and stays its own collection.
            LorvaLin.Geometry.Mesh ccenter = new LorvaLin.Geometry.Mesh();
            ccenter.Append(ends_neg.GetHighResMesh()[0]);
            ccenter.Append(ends_pos.GetHighResMesh()[0]);
            ccenter.Append(hp1.GetHighResMesh()[0]);
            ccenter.Append(hp2.GetHighResMesh()[0]);
            ccenter.Append(ext_neg.GetHighResMesh()[0]);
            ccenter.Append(ext_pos.GetHighResMesh()[0]);

            // The low-resolution mesh is built the same way, from the first low-resolution mesh of
            // the same six pieces in the same order.
            LorvaLin.Geometry.Mesh draft = new LorvaLin.Geometry.Mesh();
            draft.Append(ends_neg.GetLowResMesh()[0]);
            draft.Append(ends_pos.GetLowResMesh()[0]);
            draft.Append(hp1.GetLowResMesh()[0]);
            draft.Append(hp2.GetLowResMesh()[0]);
            draft.Append(ext_neg.GetLowResMesh()[0]);
            draft.Append(ext_pos.GetLowResMesh()[0]);

            List<LorvaLin.Geometry.Mesh> cc_mesh = new List<LorvaLin.Geometry.Mesh>();
            cc_mesh.Add(ccenter);
            List<LorvaLin.Geometry.Mesh> dft_mesh = new List<LorvaLin.Geometry.Mesh>();
            dft_mesh.Add(draft);

            // The combined track pairs the single high-resolution mesh with the single
            // low-resolution mesh under the name KL1500Track.
            track = new LorvaLin.Geometry.PRC_MeshCollection(cc_mesh, dft_mesh, "KL1500Track");

            // Uses the same plane construction as PRC_LINCustom to lay the track and base along
            // posdir. The stretching and shifting along X above must come first, because after
            // this rotation the pieces no longer lie along X unless posdir is +X.
            LorvaLin.Geometry.Plane localpln = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, 0.0), posdir, LorvaLin.Geometry.Vector3d.ZAxis);
            localpln = new LorvaLin.Geometry.Plane(localpln.Origin, localpln.XAxis, localpln.ZAxis * -1);
            LorvaLin.Geometry.Transform invxform = LorvaLin.Geometry.Transform.PlaneToPlane(LorvaLin.Geometry.Plane.WorldXY, localpln);
            track.Transform(invxform);
            base_mesh.Transform(invxform);
            track.Bake();
            base_mesh.Bake();
            // The list holds the track first and the base second, the reverse of the
            // platform-then-track order in PRC_LINCustom.
            List<LorvaLin.Geometry.PRC_MeshCollection> ext_mesh_comp = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            ext_mesh_comp.Add(track);
            ext_mesh_comp.Add(base_mesh);
            LorvaLin.Geometry.Plane alignmentplane = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, 0.0), posdir);
            // The range, alignment and trailing arguments follow the same layout as PRC_LINCustom.
            return new PRC_ExtAxData(0, ext_mesh_comp, robbase, neglength, poslength, alignmentplane, (LorvaLin.Geometry.Mesh)null, 1450.0, -1);
        }

        /// <summary>
        /// Legacy method to generate a Turn Table axis out of a custom track, platform and mount sizes.
        /// </summary>
        public static PRC_ExtAxData PRC_TTCustom(PRC_CartesianVals rotary_root, LorvaLin.Geometry.Vector3d rotary_axis, LorvaLin.Geometry.PRC_MeshCollection ttbase, LorvaLin.Geometry.PRC_MeshCollection ttrot, LorvaLin.Geometry.Mesh previewmesh)
        {
            // The caller's collections are used directly, base first and rotating part second,
            // with no transform applied to them.
            List<LorvaLin.Geometry.PRC_MeshCollection> ext_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            ext_mesh.Add(ttbase);
            ext_mesh.Add(ttrot);

            // Places the mount plane at the root point with world X and Y axes. It is then turned
            // by a, b and c degrees about its own Z, then Y, then X axis. Each step reads its axis
            // from the plane already turned by the previous step, so reordering the steps changes
            // the result. With a, b and c all 0 the plane keeps world orientation at the root
            // point.
            LorvaLin.Geometry.Plane base_mount_alignment = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(rotary_root.x_val, rotary_root.y_val, rotary_root.z_val), new LorvaLin.Geometry.Vector3d(1.0f, 0.0f, 0.0f), new LorvaLin.Geometry.Vector3d(0.0f, 1.0f, 0.0f));
            // Degrees are converted to radians by multiplying by π/180, so an a_val of 180 becomes
            // π.
            LorvaLin.Geometry.Transform rot1 = LorvaLin.Geometry.Transform.Rotation(rotary_root.a_val * Math.PI / 180.0f, base_mount_alignment.ZAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot1);
            LorvaLin.Geometry.Transform rot2 = LorvaLin.Geometry.Transform.Rotation(rotary_root.b_val * Math.PI / 180.0f, base_mount_alignment.YAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot2);
            LorvaLin.Geometry.Transform rot3 = LorvaLin.Geometry.Transform.Rotation(rotary_root.c_val * Math.PI / 180.0f, base_mount_alignment.XAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot3);

            int random_ser = LorvaLin.PRC_Static.GenerateHash.Next(32767);
            // The rotation axis plane sits at the origin and is built from the caller's
            // rotary_axis.
            LorvaLin.Geometry.Plane ext_axis_alignment = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, 0.0), rotary_axis);
            // This builder always uses the ±3200000 pair and offers no bounded option; the
            // trailing argument is -1.
            PRC_ExtAxData ext_axis = new PRC_ExtAxData(1, ext_mesh, base_mount_alignment, -3200000.0, 3200000.0, ext_axis_alignment, previewmesh, 126.0, -1);
            return ext_axis;
        }

        /// <summary>
        /// Method assigning mesh and kinematic data to DeltaKinematics "Rhino DKP400 Turn Table Actuator" rotary axes.
        /// Mapping of the axes happens inversely based on the boolean switch.
        /// Infinite rotation of the rotating axis can be selected with a boolean.
        /// Returns a list containing the steering and the rotating axis of the TT.
        /// </summary>
        public static List<PRC_ExtAxData> PRC_TTDKP400(PRC_CartesianVals rotary_root, bool switche, bool infiniterot, LorvaLin.Geometry.Mesh previewmesh, int numexistingexternaxes = 0)
        {
            List<LorvaLin.Geometry.PRC_MeshCollection> ext_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            // Collections are read by index 0 to 3, so the resource must hold at least four.
            ext_mesh = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.TTDKP400);

            // Uses the same a, b, c mount rotation as PRC_TTCustom, and both returned axes share
            // this plane.
            LorvaLin.Geometry.Plane base_mount_alignment = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(rotary_root.x_val, rotary_root.y_val, rotary_root.z_val), new LorvaLin.Geometry.Vector3d(1.0f, 0.0f, 0.0f), new LorvaLin.Geometry.Vector3d(0.0f, 1.0f, 0.0f));
            LorvaLin.Geometry.Transform rot1 = LorvaLin.Geometry.Transform.Rotation(rotary_root.a_val * Math.PI / 180.0f, base_mount_alignment.ZAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot1);
            LorvaLin.Geometry.Transform rot2 = LorvaLin.Geometry.Transform.Rotation(rotary_root.b_val * Math.PI / 180.0f, base_mount_alignment.YAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot2);
            LorvaLin.Geometry.Transform rot3 = LorvaLin.Geometry.Transform.Rotation(rotary_root.c_val * Math.PI / 180.0f, base_mount_alignment.XAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot3);

            List<LorvaLin.Geometry.PRC_MeshCollection> rot_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            // The rotating axis takes collections 2 then 1, and its axis plane is made from the
            // origin and +Z.
            rot_mesh.Add(ext_mesh[2]);
            rot_mesh.Add(ext_mesh[1]);
            LorvaLin.Geometry.Plane ext_axis_alignment_rot = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, 0.0), new LorvaLin.Geometry.Vector3d(0.0f, 0.0f, 1.0f));

            List<LorvaLin.Geometry.PRC_MeshCollection> steer_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            // The steering axis takes collections 0 then 3. Its axis plane sits 347 below the
            // origin along Z and is built from -Y.
            steer_mesh.Add(ext_mesh[0]);
            steer_mesh.Add(ext_mesh[3]);
            LorvaLin.Geometry.Plane ext_axis_alignment_steer = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, -347.0), new LorvaLin.Geometry.Vector3d(0.0f, -1.0f, 0.0f));


            PRC_ExtAxData ext_axis_rot = new PRC_ExtAxData();
            PRC_ExtAxData ext_axis_steer = new PRC_ExtAxData();

            // switche decides which axis gets the lower trailing number. With
            // numexistingexternaxes 0, true gives steering 1 and rotating 2, while false gives
            // rotating 1 and steering 2. Limits, meshes and the ninth argument are the same in
            // both branches.
            if (switche)
            {
                // Only the rotating axis carries previewmesh; the steering axis gets null.
                ext_axis_rot = new PRC_ExtAxData(1, rot_mesh, base_mount_alignment, -185.0, 185.0, ext_axis_alignment_rot, previewmesh, 94.5, numexistingexternaxes + 2);
                ext_axis_steer = new PRC_ExtAxData(1, steer_mesh, base_mount_alignment, -90.0, 90.0, ext_axis_alignment_steer, (LorvaLin.Geometry.Mesh)null, 126.0, numexistingexternaxes + 1);
            }
            else
            {
                ext_axis_rot = new PRC_ExtAxData(1, rot_mesh, base_mount_alignment, -185.0, 185.0, ext_axis_alignment_rot, previewmesh, 94.5, numexistingexternaxes + 1);
                ext_axis_steer = new PRC_ExtAxData(1, steer_mesh, base_mount_alignment, -90.0, 90.0, ext_axis_alignment_steer, (LorvaLin.Geometry.Mesh)null, 126.0, numexistingexternaxes + 2);
            }

            // Replaces the rotating axis's ±185 limits with ±3200000. The steering axis keeps ±90
            // either way.
            if (infiniterot)
            {
                ext_axis_rot.rangemin = -3200000.0;
                ext_axis_rot.rangemax = 3200000.0;
            }

            // The list is always steering first and rotating second, whatever switche is, so list
            // position does not tell a caller which trailing number an axis has.
            return new List<PRC_ExtAxData> { ext_axis_steer, ext_axis_rot };
        }


        /// <summary>
        /// Method assigning mesh and kinematic data to DeltaKinematics "Rhino DKP500 Turn Table Actuator" rotary axes.
        /// Mapping of the axes happens inversely based on the boolean switch.
        /// Infinite rotation of the rotating axis can be selected with a boolean.
        /// Returns a list containing the steering and the rotating axis of the TT.
        /// </summary>
        public static List<PRC_ExtAxData> PRC_TTDKP500(PRC_CartesianVals rotary_root, bool switche, bool infiniterot, LorvaLin.Geometry.Mesh previewmesh, int numexistingexternaxes = 0)
        {
            List<LorvaLin.Geometry.PRC_MeshCollection> ext_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            // Follows PRC_TTDKP400 step for step with the DKP500 resource; only the numbers
            // differ.
            ext_mesh = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.TT_DKP500);

            LorvaLin.Geometry.Plane base_mount_alignment = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(rotary_root.x_val, rotary_root.y_val, rotary_root.z_val), new LorvaLin.Geometry.Vector3d(1.0f, 0.0f, 0.0f), new LorvaLin.Geometry.Vector3d(0.0f, 1.0f, 0.0f));
            LorvaLin.Geometry.Transform rot1 = LorvaLin.Geometry.Transform.Rotation(rotary_root.a_val * Math.PI / 180.0f, base_mount_alignment.ZAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot1);
            LorvaLin.Geometry.Transform rot2 = LorvaLin.Geometry.Transform.Rotation(rotary_root.b_val * Math.PI / 180.0f, base_mount_alignment.YAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot2);
            LorvaLin.Geometry.Transform rot3 = LorvaLin.Geometry.Transform.Rotation(rotary_root.c_val * Math.PI / 180.0f, base_mount_alignment.XAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot3);

            List<LorvaLin.Geometry.PRC_MeshCollection> rot_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            rot_mesh.Add(ext_mesh[2]);
            rot_mesh.Add(ext_mesh[1]);
            LorvaLin.Geometry.Plane ext_axis_alignment_rot = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, 0.0), new LorvaLin.Geometry.Vector3d(0.0f, 0.0f, 1.0f));

            List<LorvaLin.Geometry.PRC_MeshCollection> steer_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            steer_mesh.Add(ext_mesh[0]);
            steer_mesh.Add(ext_mesh[3]);
            // This steering axis plane sits 258 below the origin and is built from +X, not the
            // DKP400's -Y.
            LorvaLin.Geometry.Plane ext_axis_alignment_steer = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, -258.0), new LorvaLin.Geometry.Vector3d(1.0f, 0.0f, 0.0f));


            PRC_ExtAxData ext_axis_rot = new PRC_ExtAxData();
            PRC_ExtAxData ext_axis_steer = new PRC_ExtAxData();

            // The numbering rule is the same as in PRC_TTDKP400. For example, with
            // numexistingexternaxes 3, true gives steering 4 and rotating 5, and false gives
            // rotating 4 and steering 5. Here the rotating axis has ±210 with 72, and the steering
            // axis has ±90 with 109.
            if (switche)
            {
                ext_axis_rot = new PRC_ExtAxData(1, rot_mesh, base_mount_alignment, -210.0, 210.0, ext_axis_alignment_rot, previewmesh, 72.0, numexistingexternaxes + 2);
                ext_axis_steer = new PRC_ExtAxData(1, steer_mesh, base_mount_alignment, -90.0, 90.0, ext_axis_alignment_steer, (LorvaLin.Geometry.Mesh)null, 109.0, numexistingexternaxes + 1);
            }
            else
            {
                ext_axis_rot = new PRC_ExtAxData(1, rot_mesh, base_mount_alignment, -210.0, 210.0, ext_axis_alignment_rot, previewmesh, 72.0, numexistingexternaxes + 1);
                ext_axis_steer = new PRC_ExtAxData(1, steer_mesh, base_mount_alignment, -90.0, 90.0, ext_axis_alignment_steer, (LorvaLin.Geometry.Mesh)null, 109.0, numexistingexternaxes + 2);
            }

            // Only the rotating axis's ±210 limits are overridden.
            if(infiniterot)
            {
                ext_axis_rot.rangemin = -3200000.0;
                ext_axis_rot.rangemax = 3200000.0;
            }

            // Steering comes first and rotating second, as in the DKP400 builder.
            return new List<PRC_ExtAxData> { ext_axis_steer, ext_axis_rot };
        }

        /// <summary>
        /// Method giving simplified kinematics to the Global Robots Turn Table.
        /// Position to world defined with input parameters.
        /// Infinite rotation is always assumed.
        /// </summary>
        public static PRC_ExtAxData PRC_TTGlobalRobots(PRC_CartesianVals rotary_root, LorvaLin.Geometry.Mesh previewmesh)
        {
            List<LorvaLin.Geometry.PRC_MeshCollection> ext_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            // Every deserialized collection goes to a single axis; none are picked out by index.
            ext_mesh = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.TTGlobalRobots);

            // Uses the same a, b, c mount rotation about the plane's own Z, Y and X axes as the
            // other turntables.
            LorvaLin.Geometry.Plane base_mount_alignment = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(rotary_root.x_val, rotary_root.y_val, rotary_root.z_val), new LorvaLin.Geometry.Vector3d(1.0f, 0.0f, 0.0f), new LorvaLin.Geometry.Vector3d(0.0f, 1.0f, 0.0f));
            LorvaLin.Geometry.Transform rot1 = LorvaLin.Geometry.Transform.Rotation(rotary_root.a_val * Math.PI / 180.0f, base_mount_alignment.ZAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot1);
            LorvaLin.Geometry.Transform rot2 = LorvaLin.Geometry.Transform.Rotation(rotary_root.b_val * Math.PI / 180.0f, base_mount_alignment.YAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot2);
            LorvaLin.Geometry.Transform rot3 = LorvaLin.Geometry.Transform.Rotation(rotary_root.c_val * Math.PI / 180.0f, base_mount_alignment.XAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot3);

            int random_ser = LorvaLin.PRC_Static.GenerateHash.Next(32767);
            LorvaLin.Geometry.Plane ext_axis_alignment = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, 0.0), new LorvaLin.Geometry.Vector3d(0.0f, 0.0f, 1.0f));
            // This builder always uses the ±3200000 pair, so there is no bounded-rotation option.
            // The first argument is 1, as for every turntable here, and the trailing argument is
            // -1.
            PRC_ExtAxData ext_axis = new PRC_ExtAxData(1, ext_mesh, base_mount_alignment, -3200000.0, 3200000.0, ext_axis_alignment, previewmesh, 126.0, -1);
            return ext_axis;
        }

        /// <summary>
        /// Method giving simplified kinematics to the "KUKA.Positioner Turn Table KP1 V500 G1000".
        /// Position to world defined with input parameters.
        /// Infinite rotation is always assumed.
        /// </summary>
        public static PRC_ExtAxData PRC_TTKP1V5001000(PRC_CartesianVals rotary_root, LorvaLin.Geometry.Mesh previewmesh)
        {
            List<LorvaLin.Geometry.PRC_MeshCollection> ext_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            // Built the same way as PRC_TTGlobalRobots with the KP1 resource. The only other
            // argument that differs is 85.0 in place of 126.0.
            ext_mesh = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.TTKP1V5001000);

            LorvaLin.Geometry.Plane base_mount_alignment = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(rotary_root.x_val, rotary_root.y_val, rotary_root.z_val), new LorvaLin.Geometry.Vector3d(1.0f, 0.0f, 0.0f), new LorvaLin.Geometry.Vector3d(0.0f, 1.0f, 0.0f));
            LorvaLin.Geometry.Transform rot1 = LorvaLin.Geometry.Transform.Rotation(rotary_root.a_val * Math.PI / 180.0f, base_mount_alignment.ZAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot1);
            LorvaLin.Geometry.Transform rot2 = LorvaLin.Geometry.Transform.Rotation(rotary_root.b_val * Math.PI / 180.0f, base_mount_alignment.YAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot2);
            LorvaLin.Geometry.Transform rot3 = LorvaLin.Geometry.Transform.Rotation(rotary_root.c_val * Math.PI / 180.0f, base_mount_alignment.XAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot3);

            int random_ser = LorvaLin.PRC_Static.GenerateHash.Next(32767);
            LorvaLin.Geometry.Plane ext_axis_alignment = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, 0.0), new LorvaLin.Geometry.Vector3d(0.0f, 0.0f, 1.0f));
            PRC_ExtAxData ext_axis = new PRC_ExtAxData(1, ext_mesh, base_mount_alignment, -3200000.0, 3200000.0, ext_axis_alignment, previewmesh, 85.0, -1);
            return ext_axis;
        }

        /// <summary>
        /// Method assigning mesh and kinematic data to "KUKA.ElbowTurnTable KP2 HV500" rotary axes.
        /// Mapping of the axes happens inversely based on the boolean switch.
        /// Infinite rotation of the rotating axis can be selected with a boolean.
        /// Returns a list containing the steering and the rotating axis of the TT.
        /// </summary>
        public static List<PRC_ExtAxData> PRC_TTKP2HV500(PRC_CartesianVals rotary_root, bool switche, bool infiniterot, LorvaLin.Geometry.Mesh previewmesh, int numexistingexternaxes = 0)
        {
            List<LorvaLin.Geometry.PRC_MeshCollection> ext_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            // Follows the same two-axis pattern as PRC_TTDKP400, so collections 0 to 3 must exist.
            ext_mesh = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(JallaRia.Properties.Resources.TTKP2HV500);

            LorvaLin.Geometry.Plane base_mount_alignment = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(rotary_root.x_val, rotary_root.y_val, rotary_root.z_val), new LorvaLin.Geometry.Vector3d(1.0f, 0.0f, 0.0f), new LorvaLin.Geometry.Vector3d(0.0f, 1.0f, 0.0f));
            LorvaLin.Geometry.Transform rot1 = LorvaLin.Geometry.Transform.Rotation(rotary_root.a_val * Math.PI / 180.0f, base_mount_alignment.ZAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot1);
            LorvaLin.Geometry.Transform rot2 = LorvaLin.Geometry.Transform.Rotation(rotary_root.b_val * Math.PI / 180.0f, base_mount_alignment.YAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot2);
            LorvaLin.Geometry.Transform rot3 = LorvaLin.Geometry.Transform.Rotation(rotary_root.c_val * Math.PI / 180.0f, base_mount_alignment.XAxis, base_mount_alignment.Origin);
            base_mount_alignment.Transform(rot3);

            List<LorvaLin.Geometry.PRC_MeshCollection> rot_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            rot_mesh.Add(ext_mesh[2]);
            rot_mesh.Add(ext_mesh[1]);
            LorvaLin.Geometry.Plane ext_axis_alignment_rot = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, 0.0), new LorvaLin.Geometry.Vector3d(0.0f, 0.0f, 1.0f));

            List<LorvaLin.Geometry.PRC_MeshCollection> steer_mesh = new List<LorvaLin.Geometry.PRC_MeshCollection>();
            steer_mesh.Add(ext_mesh[0]);
            steer_mesh.Add(ext_mesh[3]);
            // This steering axis plane sits 150 below the origin and is built from -X.
            LorvaLin.Geometry.Plane ext_axis_alignment_steer = new LorvaLin.Geometry.Plane(new LorvaLin.Geometry.Point3d(0.0, 0.0, -150.0), new LorvaLin.Geometry.Vector3d(-1.0f, 0.0f, 0.0f));


            PRC_ExtAxData ext_axis_rot = new PRC_ExtAxData();
            PRC_ExtAxData ext_axis_steer = new PRC_ExtAxData();

            // Numbering follows switche as in the other paired turntables. Here steering is
            // limited to ±135 with 94.7, and rotating to ±185 with 100.
            if (switche)
            {
                ext_axis_rot = new PRC_ExtAxData(1, rot_mesh, base_mount_alignment, -185.0, 185.0, ext_axis_alignment_rot, previewmesh, 100.0, numexistingexternaxes + 2);
                ext_axis_steer = new PRC_ExtAxData(1, steer_mesh, base_mount_alignment, -135.0, 135.0, ext_axis_alignment_steer, (LorvaLin.Geometry.Mesh)null, 94.7, numexistingexternaxes + 1);
            }
            else
            {
                ext_axis_rot = new PRC_ExtAxData(1, rot_mesh, base_mount_alignment, -185.0, 185.0, ext_axis_alignment_rot, previewmesh, 100.0, numexistingexternaxes + 1);
                ext_axis_steer = new PRC_ExtAxData(1, steer_mesh, base_mount_alignment, -135.0, 135.0, ext_axis_alignment_steer, (LorvaLin.Geometry.Mesh)null, 94.7, numexistingexternaxes + 2);
            }

            // Only the rotating axis gets the ±3200000 pair; steering keeps ±135.
            if (infiniterot)
            {
                ext_axis_rot.rangemin = -3200000.0;
                ext_axis_rot.rangemax = 3200000.0;
            }

            // The order stays steering first, rotating second.
            return new List<PRC_ExtAxData> { ext_axis_steer, ext_axis_rot };
        }

    }


}
