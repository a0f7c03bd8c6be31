namespace LorvaLin.PRC_Classes
{
    /// <summary>The kind of a command; the names are shown to users.</summary>
    public enum PRC_CommandType { AXIS, LIN, PTP, CIR, SPL, WAIT, WAITFOR, KRL, ROBOTEAM, COLLECTOR, ANIO, DIGIO, UPDTOOL }

    public enum PRC_KinematicType { robot6dof, robot7dof }

    /// <summary>How a toolpath segment is drawn: at the start, before or after the current position, or in error.</summary>
    public enum PRC_CrvVisType { start, crvbefore, crvafter, crverror }

    /// <summary>Result of the licence check; the default is the refusal.</summary>
    public enum PRC_LicenseStatus { error_license_expired, member, node, trial }

    /// <summary>Team synchronisation: none, program start, motion, or a fake signal pair.</summary>
    public enum PRC_RTSyncType { NOSYNC, PROG, MOVE, FAKE }
}
