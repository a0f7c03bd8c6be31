using System;

namespace MxA
{
    // -------------------------------------------------
    // MXA_RESETCOMMAND
    // Resets Command Structure of the Axis Group
    // -------------------------------------------------
    public class MXA_RESETCOMMAND
    {
        // DECLARE
        public short AXISGROUPIDX = 0;                              // Index for the Axis Group of interest

        //-------------------- Local variables
        private short   I = 0;

        // CODE
        public void OnCycle()
        {
            // Indices start at 1, so element 0 is never cleared. The command arrays must hold
            // indices 1 to 50, and AXISGROUPIDX must be a valid index into
            // GLOBAL.KRC_AXISGROUPREFARR.
            for ( I = 1; I <= 50; I++ )                             // Clear the boolean and integer values of the command
            {
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[I] = false;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[I]  = 0;
            }
            // The real-value array must hold indices 1 to 100.
            for ( I = 1; I <= 100; I++ )                            // Clear the real values of the command
            {
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[I] = 0.0f;
            }
            // Header fields are zeroed after the parameters, which leaves an empty command.
            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDID = 0;
            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID = 0;
            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.BUFFERMODE = 0;
            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDSIZE = 0;

        }
    }
}
