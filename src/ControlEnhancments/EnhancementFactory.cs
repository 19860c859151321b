using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments
{
    /// <summary>
    /// Chooses the run-time enhancer (IEnhance) of a control: among the enhancers of this
    /// assembly whose ControlType the control is, the one of the most derived type. One instance
    /// of each enhancer serves every control.
    /// </summary>
    public static class EnhancementFactory
    {
        private static List<IEnhance> mEnhancers = null;

        public static IEnhance GetInstance(Control ctr)
        {
            if (ctr == null)
                return null;
            IEnhance best = null;
            foreach (IEnhance enhancer in Enhancers())
            {
                Type type = enhancer.ControlType;
                if (type != null && type.IsInstanceOfType(ctr) && (best == null || type.IsSubclassOf(best.ControlType)))
                    best = enhancer;
            }
            return best;
        }

        private static List<IEnhance> Enhancers()
        {
            if (mEnhancers == null)
            {
                List<IEnhance> list = new List<IEnhance>();
                foreach (Type t in typeof(EnhancementFactory).Assembly.GetTypes())
                {
                    if (typeof(IEnhance).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                        list.Add((IEnhance)Activator.CreateInstance(t));
                }
                mEnhancers = list;
            }
            return mEnhancers;
        }
    }

    /// <summary>
    /// Gives a data window's input controls their flat border and the focus frame the window
    /// draws around the control that has the focus.
    /// </summary>
    public static class OptimizeBorderAndFocus
    {
        public static void OptimizeBorder(Control ctr, DataWindow dw)
        {
            TextBoxBase tb = ctr as TextBoxBase;
            if (tb != null && tb.BorderStyle == BorderStyle.Fixed3D)
                tb.BorderStyle = BorderStyle.FixedSingle;
            if (ctr is TextBoxBase || ctr is ComboBox || ctr is NumericUpDown || ctr is DateTimePicker)
                dw.registerFocusVisualization(ctr, "Enter");
        }
    }
}
