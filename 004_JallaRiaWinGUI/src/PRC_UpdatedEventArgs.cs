/*
 * Defines two event payloads: one pairs PRC_GUISettings with simpos, the other carries simpos
 * alone, without settings.
 */
using System;
using LorvaLin.PRC_Classes;

namespace JallaRia.Win.GUI
{
    public class PRC_UpdatedEventArgs:EventArgs
    {
        public PRC_GUISettings PRC_GUISettings { get; set; }
        public double simpos { get; set; }
    }
    public class PRC_SimPosUpdatedEventArgs : EventArgs
    {
        public double simpos { get; set; }
    }
}
