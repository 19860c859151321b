/*
 * Joins a modality key and a template key into one semicolon-separated owner key, and splits such
 * a key back into its two parts.
 */
using System;

namespace Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker
{
    public class SchedulingUtilities
    {
        public static string getOwnerKey(string modalityKey, string templateKey)
        {
            return modalityKey + ";" + templateKey;
        }

        public static void getOwnerParts(string ownerKey, out string modalityKey, out string templateKey)
        {
            modalityKey = "";
            templateKey = "";

            string[] parts = ownerKey.Split(';');
            // For example, "CT;12" gives "CT" and "12", "A;B;C" gives "A" and "B", and "CT" alone
            // leaves both keys empty.
            if (parts.Length >= 2)
            {
                modalityKey = parts[0];
                templateKey = parts[1];
            }
        }

    }
}
