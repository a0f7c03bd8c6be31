/*
 * Event data that carries one settable string beyond the base EventArgs.
 */
using System;

namespace LorriLor.PRC_GH_Methods
{
    public class PRC_IOEventArgs : EventArgs
    {
        /// <summary>
        /// Null until a caller assigns it, because no constructor sets it.
        /// </summary>
        public string origin { get; set; }
    }
}
