/*
 * Wraps the mxAutomation base class in a command-queue API for a KUKA robot. The update event
 * handler mxARTData caches the latest controller snapshot in fields: axes, Cartesian pose, I/O,
 * buffer count, state and display-mesh planes. The getters and the polling wait methods read those
 * fields. StartmxA must run first: it stores a copy of the settings with QUEUE mode forced, starts
 * the base control loop and waits for IsRunning, then calls ResetmxA. After that,
 * AddCommand/AddCommands pass commands to PRC_ControlmxA with the stored override and only succeed
 * while IsRunning is true. StopmxA clears IsRunning and awaits the base class task.
 */
using LorvaLin.Geometry;
using LorvaLin.mxA.mxA_Classes;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_MathSharpDX;
using LorvaLin.PRC_Methods;
using LorvaLin.PRC_Static;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace LorvaLin.mxA
{
    public class KUKAprc_mxA_API : KUKAprc_mxA
    {

        /// <summary>
        /// Settings copy made by SetSettings with mode forced to QUEUE; every PRC_ControlmxA call,
        /// CheckToolpath and GetDigitalIn read it, so SetSettings or StartmxA must run before them.
        /// </summary>
        PRC_mxA_Settings currentsettings;

        /// <summary>
        /// Latest snapshot delivered by the update event; stays null until the first update that
        /// carries return data.
        /// </summary>
        PRC_mxA_ReturnData returndata;

        /// <summary>
        /// Filled from each non-null update in mxARTData, as are the Cartesian, I/O,
        /// controller-state and buffer fields below.
        /// </summary>
        PRC_AxVals axispos;

        /// <summary>
        /// Planes of the display meshes from the latest update that had meshes; null until then.
        /// </summary>
        List<Plane> xforms;

        PRC_CartesianVals cartvals;

        /// <summary>
        /// Digital input values keyed by input number, read by GetDigitalIn.
        /// </summary>
        PRC_IOData InputData;

        /// <summary>
        /// Output values keyed by output number, read by GetDigitalOut.
        /// </summary>
        PRC_IOData OutputBuffer;

        /// <summary>
        /// Compared against ACTIVE by IsBusy and WhileBusy.
        /// </summary>
        PRC_mxA_ControllerState controllerstate;

        /// <summary>
        /// Value of ProcessData.GetBuffer() from the latest update; 0 before any update arrives.
        /// </summary>
        int buffer;

        /// <summary>
        /// True whenever the latest controller state is anything but OFFLINE; StopmxA also sets it
        /// to false. AddCommand, AddCommands and SetOV refuse to act while it is false.
        /// </summary>
        public bool IsRunning = false;

        /// <summary>
        /// Override percentage passed with every queued command; starts at 15 and is changed only
        /// by SetOV.
        /// </summary>
        Int16 ov = 15;

        readonly object myLocker = new object();

        /// <summary>
        /// Subscribes the update handler, then throws unless the license check reports member
        /// status, so no instance exists without a passing check.
        /// </summary>
        public KUKAprc_mxA_API(string license)
        {
            mxA_Updated += mxARTData;

            PRC_LicenseCheck.licensedatapath = "{\"name\":\"Example Licensee\",\"date\":\"23.01.2026\",\"serial\":\"<LICENSE_SERIAL>\"}";

            if (PRC_LicenseCheck.CheckLicense != PRC_LicenseStatus.member)
            {
                throw new Exception("License not found. " + PRC_LicenseCheck.username);
            }
        }


        #region MainMethods

        /// <summary>
        /// Event handler that refreshes all cached state; the return data and the display meshes
        /// are handled independently, so either may be absent in a given update.
        /// </summary>
        void mxARTData(object sender, PRC_mxA_UpdatedEventArgs e)
        {
            returndata = e.returndata;

            if (returndata != null) 
            {
                buffer = returndata.ProcessData.GetBuffer();
                axispos = returndata.AxisPosition;
                cartvals = returndata.CartesianPosition;
                InputData = returndata.InputState;
                OutputBuffer = returndata.OutputBuffer;
                controllerstate = returndata.ControllerState;

                if (returndata.ControllerState == PRC_mxA_ControllerState.OFFLINE)
                    IsRunning = false;
                else
                    IsRunning = true;
            }


            // A new list replaces xforms instead of being cleared, so a list read earlier is not
            // changed under a reader.
            if (e.displaymeshes != null) 
            {
                xforms = new List<Plane>();
                for (int i = 0; i < e.displaymeshes.Count; i++)
                {
                    xforms.Add(e.displaymeshes[i].position);
                }
            }
        }

        /// <summary>
        /// Add a command to the queue
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public PRC_mxAResult AddCommand(PRC_CommandData cmd, string tag = "")
        {
            PRC_mxAResult res;
            if (IsRunning)
            {
                // Wraps the single command in a collector carrying the tag, so the tag can later
                // be passed to WaitForCommandStart/End.
                PRC_CommandData combinedcmd = new PRC_CommandData(new PRC_CMDCollector(new List<PRC_CommandData> { cmd }, tag));
                PRC_ControlmxA(true, false, currentsettings, new List<PRC_CommandData> { combinedcmd }, ov);
                res = PRC_mxAResult.Success;
            }
            else
            {
                // Nothing is sent while not running; the caller only gets Error.
                res = PRC_mxAResult.Error;
            }
            return res;
        }

        /// <summary>
        /// Add a list of commands to the queue
        /// </summary>
        /// <param name="cmds"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public PRC_mxAResult AddCommands(List<PRC_CommandData> cmds, string tag)
        {
            PRC_mxAResult res;
            if(IsRunning)
            {
                PRC_CommandData combinedcmd = new PRC_CommandData(new PRC_CMDCollector(cmds, tag));
                PRC_ControlmxA(true, false, currentsettings, new List<PRC_CommandData> { combinedcmd }, ov);
                res = PRC_mxAResult.Success;
            }
            else
            {
                res = PRC_mxAResult.Error;
            }
            return res;
        }

        /// <summary>
        /// Add a list of commands to the queue
        /// </summary>
        /// <param name="cmds"></param>
        /// <returns></returns>
        public PRC_mxAResult AddCommands(List<PRC_CommandData> cmds)
        {
            PRC_mxAResult res;
            if(IsRunning)
            {
                PRC_ControlmxA(true, false, currentsettings, cmds, ov);
                res = PRC_mxAResult.Success;
            }
            else
            {
                res = PRC_mxAResult.Error;
            }
            return res;
        }

        /// <summary>
        /// Check toolpath
        /// </summary>
        /// <param name="cmds"></param>
        /// <returns></returns>
        public PRC_mxAResult CheckToolpath(List<PRC_CommandData> cmds, out PRC_ReturnData data)
        {
            PRC_mxAResult res;

            KUKAprc prc = new KUKAprc();
            PRC_GUISettings prcset;

            prc.InputTool = currentsettings.tool;
            prc.InputCollision = new List<Geometry.Mesh>();
            prc.InputHostCustomization = new PRC_HostCustomizationMethods();
            prc.InputPRCCommandData = cmds;
            prcset = new PRC_GUISettings(true);
            prcset.dosave = false;
            prcset.showendefficon = false;
            prcset.robot_startax = currentsettings.robot_startax;
            prcset.robot_endax = currentsettings.robot_endax;
            prcset.base_cart = currentsettings.base_cart;
            prc.InputRobot = currentsettings.robot;
            prc.InputPRCSettings = prcset;

            data = prc.RunPRC();

            // Only the first GraphData entry is checked; an empty list throws here.
            if (data.GraphData[0].goodpath)
                res = PRC_mxAResult.Success;
            else
                res = PRC_mxAResult.Error;

            return res;
        }

        /// <summary>
        /// Get axis position
        /// </summary>
        /// <returns></returns>
        public PRC_AxVals GetAxisPosition()
        {

            return new PRC_AxVals(axispos);
        }

        /// <summary>
        /// Get buffer size of the mxAutomation
        /// </summary>
        /// <returns></returns>
        public int GetBuffer()
        {
            return buffer;
        }

        /// <summary>
        /// Get cartesian position
        /// </summary>
        /// <returns></returns>
        public PRC_CartesianVals GetCartesianPosition()
        {
            return new PRC_CartesianVals(cartvals);
        }

        /// <summary>
        /// Gets the robot transformations
        /// </summary>
        /// <returns></returns>
        public List<Plane> GetRobotTransformations()
        {
            List<Plane> planes = new List<Plane>();

            if (xforms != null) 
            { 
                for (int i = 0; i < xforms.Count; i++)
                {
                    planes.Add(new Plane((Matrix)xforms[i]));
                }
            }

            return planes;
        }

        /// <summary>
        /// Get current command tag
        /// </summary>
        /// <returns></returns>
        public string GetCurrentCommandTag()
        {
            string tag;

            var data = GetReturnData();

            if(data != null)
                tag = data.ProcessData.GetProgramName();
            else
                tag = null;

            return tag;
        }

        /// <summary>
        /// Get the value of a digital input - If Digital inputs not read in settings, exception is thrown
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public bool? GetDigitalIn(int num)
        {
            bool? value;

            if (!currentsettings.readdigital)
                throw new Exception("Reading digital inputs is not enabled in the settings.");
            if (num == 0 || num > 8)
                throw new Exception("Only digital inputs 1-8 are read.");

            if (!InputData.ContainsKey(num))
            {
                value = null;
            }
            else
            {
                // Convert.ToBoolean turns any nonzero value into true.
                value = Convert.ToBoolean(InputData[num]);
            }
            return value;
        }

        /// <summary>
        /// Get the value of a digital output - If digital output not exist - returns null
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public bool? GetDigitalOut(int num)
        {
            bool? value;

            if (OutputBuffer != null && OutputBuffer.ContainsKey(num))
            {
                value = Convert.ToBoolean(OutputBuffer[num]);
            }
            else
            {
                value = null;
            }
            return value;
        }

        /// <summary>
        /// Get the version of the mxAutomation
        /// </summary>
        /// <returns></returns>
        public string GetmxAVersion()
        {
            return MxA.mxAVersionInfo.mxAVersion;
        }

        /// <summary>
        /// Get the progress of the current command
        /// </summary>
        /// <returns></returns>
        public double GetProgress()
        {
            // Needs at least one update with return data, since returndata is read without a null
            // check.
            return returndata.ProcessData.GetProgressNormalized();
        }

        /// <summary>
        /// Get return data from mxAutomation - mxARTData
        /// </summary>
        /// <returns></returns>
        public PRC_mxA_ReturnData GetReturnData()
        {
            if (returndata != null)
                return new PRC_mxA_ReturnData(returndata);
            else
                return null;
        }

        /// <summary>
        /// Get current mxAutomation settings
        /// </summary>
        /// <returns></returns>
        public PRC_mxA_Settings GetSettings()
        {
            return new PRC_mxA_Settings(currentsettings);
        }

        /// <summary>
        /// Is robot busy?
        /// </summary>
        /// <returns></returns>
        public bool IsBusy()
        {
            bool st;
            if (this.controllerstate == PRC_mxA_ControllerState.ACTIVE | this.mxA_MainLoop.mxA_DatasetBuffer.Count > 0)
            {
                st = true; // robot is executing a movement
            }
            else
            {
                st = false; // robot is not moving and there is no moves in buffer
            }
            return st;
        }

        /// <summary>
        /// Reset the mxAutomation
        /// </summary>
        /// <returns></returns>
        public async Task<PRC_mxAResult> ResetmxA()
        {
            PRC_mxAResult res;
            PRC_ControlmxA(true, true, currentsettings, new List<PRC_CommandData>(), 0); // starten - und komm verbinden
            await Task.Delay(2000);
            PRC_ControlmxA(true, false, currentsettings, new List<PRC_CommandData>(), 0); // starten
            await Task.Delay(200);

            if (this.mxA_MainLoop != null)
            {
                res = PRC_mxAResult.Success;
            }
            else
            {
                res = PRC_mxAResult.Error;
            }

            return res;
        }

        /// <summary>
        /// Set override - 0-100%
        /// </summary>
        /// <param name="ov"></param>
        /// <returns></returns>
        public PRC_mxAResult SetOV(int ov)
        {
            PRC_mxAResult res;

            if (ov >= 0 & ov <= 100)
            {
                if (mxA_MainLoop != null & IsRunning)
                {
                    mxA_MainLoop.MX_PROGOVSPEED = ov;
                    res = PRC_mxAResult.Success;
                }
                else
                {
                    res = PRC_mxAResult.Error;
                }

                this.ov = (Int16)ov;
            }
            else
            {
                res = PRC_mxAResult.Error;
            }

            return res;
        }

        /// <summary>
        /// Set mxAutomation settings
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public PRC_mxAResult SetSettings(PRC_mxA_Settings settings)
        {
            PRC_mxAResult res;

            if (settings != null)
            {

                this.currentsettings = new PRC_mxA_Settings(settings);

                // Force to use queue mode for any command
                this.currentsettings.mode = PRC_mxA_Mode.QUEUE;

                res = PRC_mxAResult.Success;
            }
            else
            {
                res = PRC_mxAResult.Error;
            }
            return res;
        }

        /// <summary>
        /// Start connection to mxAutomation
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public async Task<PRC_mxAResult> StartmxA(PRC_mxA_Settings settings)
        {
            PRC_mxAResult res;

            if (settings == null)
                return PRC_mxAResult.ObjectNotFound;

            if (SetSettings(settings) != PRC_mxAResult.Success)
                return PRC_mxAResult.Error;

            // runs for 0.5 second - wait is disabled with wait false
            PRC_ControlmxA(true, false, currentsettings, new List<PRC_CommandData>(), 0);
            await Task.Delay(500);
            
            // if timeouts are used
            if (settings.usetimeouts)
            {
                var t = 0;
                while (!IsRunning && t < 300)
                {
                    await Task.Delay(100);
                    t++;
                }

                if (t >= 300)
                {
                    await this.StopmxA();
                    throw new Exception("mxAutomation failed to connect. Please check IP and firewall settings.");
                }
            }

            await this.ResetmxA();

            res = PRC_mxAResult.Success;
            return res;
        }


        /// <summary>
        /// End connection to mxAutomation
        /// </summary>
        /// <returns></returns>
        public async Task<PRC_mxAResult> StopmxA()
        {
            PRC_mxAResult res;

            if (this.task != null)
            {
                IsRunning = false;

                if (this.task.Status == TaskStatus.WaitingForActivation && this.cts.Token.CanBeCanceled)
                    this.cts.Cancel();

                try
                {
                    await this.task;
                }
                catch { }

                res = PRC_mxAResult.Success;
            }
            else
            {
                res = PRC_mxAResult.ObjectNotFound;
            }

            return res;
        }


        /// <summary>
        /// Wait for specific command end. Timeout in milliseconds
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public async Task<PRC_mxAResult> WaitForCommandEnd(string tag, int timeout = 0)
        {
            PRC_mxAResult res;

            bool isrunning = true;

            await Task.Delay(50);

            var data = GetReturnData();

            DateTime start = DateTime.Now;

            while (isrunning && (data.ProcessData.GetProgramName().Equals(tag) | data.ControllerState == PRC_mxA_ControllerState.ACTIVE))
            {
                isrunning = true;
                data = GetReturnData();

                if (timeout != 0 && (DateTime.Now - start).TotalMilliseconds > timeout)
                {
                    res = PRC_mxAResult.Timeout;
                    data = null;
                    break;
                }
                await Task.Delay(50);
            }

            if (data == null)
                res = PRC_mxAResult.Timeout;
            else
                res = PRC_mxAResult.Success;

            return res;
        }

        /// <summary>
        /// Wait for specific command start. Timeout in milliseconds
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public async Task<PRC_mxAResult> WaitForCommandStart(string tag, int timeout = 0)
        {
            PRC_mxAResult res;

            bool isrunning = false;

            await Task.Delay(50);

            var data = GetReturnData();

            DateTime start = DateTime.Now;

            while (!isrunning)
            {
                isrunning = GetReturnData().ProcessData.GetProgramName().Equals(tag);

                if (timeout != 0 && (DateTime.Now - start).TotalMilliseconds > timeout)
                {
                    res = PRC_mxAResult.Timeout;
                    data = null;
                    break;
                }
                await Task.Delay(50);
            }

            if (data == null)
                res = PRC_mxAResult.Timeout;
            else
                res = PRC_mxAResult.Success;

            return res;
        }

        /// <summary>
        /// Wait while busy - controller active or command is buffered
        /// </summary>
        /// <returns></returns>
        public async Task WhileBusy()
        {
            while (this.controllerstate == PRC_mxA_ControllerState.ACTIVE | this.mxA_MainLoop.mxA_DatasetBuffer.Count > 0 | this.mxA_MainLoop.mxA_cmdbufferidx == 0)
            {
                await Task.Delay(50);
            }
            return;
        }
        #endregion
    }
}
