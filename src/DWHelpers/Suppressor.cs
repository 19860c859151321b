/*
 * Holds one shared queue of data-window controls whose loading is put off while suppression is on,
 * and loads them all when suppression is lifted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers
{
    public class Suppressor
    {
        private static Suppressor suppressorInstance = new Suppressor();

        private List<KeyValuePair<DataWindow, Control>> suppresedControls;
        private Boolean isSuppressed;

        public static Suppressor getInstance()
        {
            return suppressorInstance;
        }

        private Suppressor()
        {
            suppresedControls = new List<KeyValuePair<DataWindow, Control>>();
            isSuppressed = false;
        }

        public void suppress()
        {
            isSuppressed = true;
        }

        /// <summary>
        /// Loads the queued controls in the order they were added, so a pair added twice loads
        /// twice, then empties the queue.
        /// </summary>
        public void unSuppressAndLoadCtrs()
        {
            isSuppressed = false;

            foreach (KeyValuePair<DataWindow, Control> pair in suppresedControls)
            {
                pair.Key.LoadControl(pair.Value);
            }
            suppresedControls.Clear();
        }

        public Boolean isActive()
        {
            return isSuppressed;
        }

        /// <summary>
        /// Queues the pair whether or not suppression is active; the flag is not checked here.
        /// </summary>
        public void addCtr(DataWindow dw, Control ctr)
        {
            KeyValuePair<DataWindow, Control> pairKeyVal = new KeyValuePair<DataWindow,Control>(dw, ctr);
            suppresedControls.Add(pairKeyVal);
        }

    };
}
