using System.Collections.Generic;
using System.Threading.Tasks;
using LorvaLin.PRC_Classes;
using Newtonsoft.Json.Linq;
using static Newtonsoft.Json.Linq.JArray;
using static Newtonsoft.Json.Linq.JToken;
using Newtonsoft.Json;
using Formatting = Newtonsoft.Json.Formatting;
using System.Threading;
using Newtonsoft.Json.Serialization;

namespace LorvaLin.PRC_Methods
{
    public partial class CodeGenMethods
    {
        public static void PRC_TaskKRLCodeGen(List<PRC_CommandData> cmd, PRC_GUISettings settings, PRC_RobotData robot)
        {
            // Guards cmd[0] below; an empty list generates nothing.
            if (cmd.Count > 0)
            {
                CancellationTokenSource cancelTokenSource = new CancellationTokenSource();
                CancellationToken cancellationToken = cancelTokenSource.Token;
                // Not awaited: the method returns before generation ends, and any exception stays
                // inside the task.
                System.Threading.Tasks.Task<string> task = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    PRC_CommandData firstCommand = cmd[0];
                    PRC_CommandData lastCommand = cmd[cmd.Count - 1];

                    PRC_KRLData.PRC_KRLHeader krlHeader = KRLApplyToolcheNonTaskSpecific(settings, firstCommand, logging);

                    // Header, I/O map, checksums and trigger output come only from the first
                    // command. The generator gets CancellationToken.None, so the token can only
                    // stop a task that has not yet started.
                    return new KRLFileTask(cmd, settings, firstCommand.Components.ProfinetIOMap.SiemensTIA, firstCommand.Components.ProfinetIOMap.RoboticsInterface, firstCommand.Components.ProfinetIOMap.GripperIOMap.IsUsed, firstCommand.Components.ExtAxExternalAxesActive, CancellationToken.None, robot, firstCommand.Checksum.ChecksumCommands, firstCommand.Checksum.ChecksumGUISettings, firstCommand.Settings.Trigger.TriggerMainCommand.TriggerSpecificCommands.Signal.OutputSignalPortNumber,firstCommand.Settings.Trigger.TriggerMainCommand.TriggerSpecificCommands.Signal.OutputSignalIONumber, krlHeader).CreateKRLTaskCode();
                }, cancellationToken, default, TaskScheduler.Default);
            }
        }
    }
}
