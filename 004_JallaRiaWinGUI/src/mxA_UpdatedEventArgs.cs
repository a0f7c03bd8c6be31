/*
 * Event payload that carries a PRC_mxA_Settings object, exposed through the mxA_GUISettings
 * property.
 */
using System;
using LorvaLin.mxA.mxA_Classes;

namespace JallaRia.Win.GUI
{
    public class mxA_UpdatedEventArgs:EventArgs
    {
        public PRC_mxA_Settings mxA_GUISettings{get;set;}
    }
}
