using System;
using System.Collections.Generic;
using System.IO;

namespace LorvaLin.PRC_Classes
{
    /// <summary>
    /// The settings of a run: start and base position, speeds and approximation, code output
    /// (KRL, CAMROB, CNC, Java), external axis strategies, team mode and display options.
    /// The defaults work: KRL output into the temp folder (written only when dosave is set), start
    /// speeds, templates with all placeholders. PRC_GUISettings(true) also sets the hash.
    /// </summary>
    public class PRC_GUISettings
    {
        public string projectname = "program";
        public string savedir = Path.GetTempPath();
        public string initialstatus = "010";
        public PRC_CartesianVals base_cart = new PRC_CartesianVals(0, 0, 0, 0, 0, 0, 0);
        public PRC_AxVals robot_startax = new PRC_AxVals(0, -90, 90, 0, 0, 0, 0, 0, 0, 0, 0);
        public PRC_AxVals robot_endax = new PRC_AxVals(0, -90, 90, 0, 0, 0, 0, 0, 0, 0, 0);

        // speeds, acceleration and approximation; NaN or -1 leaves the controller's own value
        public double LINstartspeed = 0.2;
        public double PTPstartspeed = 100;
        public double acc_cp = double.NaN;
        public int acc_ptp = -1;
        public double int_cdis = double.NaN;
        public double int_cori = double.NaN;
        public int int_advance = -1;
        public int int_cptp = -1;
        public int int_cvel = -1;

        // output
        public bool dosave;
        public bool krlon = true;
        public bool camrobon;
        public bool cncon;
        public bool sunriseon;
        public bool streamkrl;
        public bool krlcompat;
        public bool krc5dash2compat;
        public bool krlresetio;
        public bool krlsavespace;
        public bool krlusespl = true;
        public bool hardcode;
        public bool haltatend;
        public bool splitfile;
        public int splitlines = 5000;
        public bool writefold = true;
        public bool writetag;
        public bool workbenchframes;
        public bool masscustom;
        public bool overridecustompattern;
        public bool usetimeblocks;
        public string krlformatting = string.Join(Environment.NewLine, new[] { "[PROJECTNAME]", "[SPLITDEFS]", "[SETPARAMETERS]", "[STARTAXPOS]", "[COMMANDS]", "END" });
        public string camrobformatting = string.Join(Environment.NewLine, new[] { "[PROJECTNAME]", "[SETPARAMETERS]", "[STARTAXPOS]", "[COMMANDS]", "END" });
        public string cncformatting = string.Join(Environment.NewLine, new[] { "[PROJECTNAME]", "[HEADER]", "[COMMANDS]", "[FOOTER]" });
        public string cncexternalaxes = "";

        // simulation and display
        public bool outputanalysis = true;
        public bool showallpos;
        public bool showendefficon = true;
        public bool showtoolpath = true;
        public bool statictoolpath;
        public bool smoothsim;
        public bool uselowresrobot;
        public bool useZtoolaxis;
        public bool lininterpolation;
        public double lininterpolationres = 10;
        public bool highlighterror = true;
        public bool checkallcolls;
        public double speedslider = 1;
        public bool relativegraph;
        public double singularityCheckFactor = 1;
        /// <summary>The controller's $config.dat text that tool and base values were loaded from.</summary>
        public string configdat = "";

        // linear axis strategy
        public bool linax_dynamic;
        public bool linax_fixed;
        public bool linax_asprev = true;
        public double linax_fixed_val;
        public double linvalmin = 500;
        public double linvalmax = 1500;
        public double linvalideal = 1000;

        // rotary axis strategy
        public bool rotax_dynamic;
        public bool rotax_fixed;
        public bool rotax_asprev = true;
        public double rotax_fixed_val;
        public double rotax_dynamic_x;
        public double rotax_dynamic_y;
        public double rotax_dynamic_z = 1;

        // team mode
        public bool rt_active;
        public int rt_thisrob = 1;
        public int rt_otherrob = 2;
        public string rt_fakeinvar = "$IN[1]";
        public string rt_fakeoutvar = "$OUT[1]";

        public long hash;
        public long extrahash;

        /// <summary>The defaults above with hash 0, which KUKAprc reads as "not set yet".</summary>
        public PRC_GUISettings() { }

        /// <summary>The defaults above, with their hash when hashed is true.</summary>
        public PRC_GUISettings(bool hashed)
        {
            if (hashed) hash = GetSettingsHash();
        }

        public PRC_GUISettings(PRC_GUISettings ToClone) { CopyFrom(ToClone); }

        void CopyFrom(PRC_GUISettings s)
        {
            foreach (var f in typeof(PRC_GUISettings).GetFields())
                f.SetValue(this, f.GetValue(s));
            base_cart = s.base_cart == null ? null : new PRC_CartesianVals(s.base_cart);
            robot_startax = s.robot_startax == null ? null : new PRC_AxVals(s.robot_startax);
            robot_endax = s.robot_endax == null ? null : new PRC_AxVals(s.robot_endax);
        }

        /// <summary>A hash over every setting except the hashes themselves.</summary>
        public long GetSettingsHash()
        {
            long h = 17;
            foreach (var f in typeof(PRC_GUISettings).GetFields())
            {
                if (f.Name == nameof(hash) || f.Name == nameof(extrahash)) continue;
                object v = f.GetValue(this);
                h = h * 31 + (v == null ? 0 : v.ToString().GetHashCode());
            }
            return h;
        }
    }
}
