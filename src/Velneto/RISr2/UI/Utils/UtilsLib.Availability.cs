/*
 * Builds the display text for a modality availability exception from the exception row and its
 * lookup data sets.
 */
using System.Data;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.UI.Utils
{
    public static partial class UtilsLib
    {
        /// <summary>
        /// Describes an availability exception of a modality: "indicator: modality from - to",
        /// with the person who entered it when the exception names one (a PERSON_KEY column).
        /// </summary>
        public static string GetModalityAvailabilityExceptionString(Modality.MODALITY_AVAILABLE_EXCEPTIONRow exception, Modality modalities,
            PersonResource persons, AvailabilityIndicator indicators)
        {
            // A missing lookup set, row or description falls back: the indicator becomes the
            // translated "Exception" and the modality an empty string.
            AvailabilityIndicator.AVAILABILITY_INDICATORRow indicator = indicators == null ? null
                : indicators.AVAILABILITY_INDICATOR.FindByAVAILABILITY_INDICATOR_KEY(exception.AVAILABILITY_INDICATOR_KEY);
            Modality.MODALITYRow modality = modalities == null ? null : modalities.MODALITY.FindByMODALITY_KEY(exception.MODALITY_KEY);
            // The format string itself is translated, so a translation can reorder the parts. The
            // dates use the current culture's general "g" format of short date and short time.
            string text = string.Format(GUIIntercept.ApplyTranslation("{0}: {1} {2} - {3}"),
                indicator == null || indicator.IsDESCRIPTIONNull() ? GUIIntercept.ApplyTranslation("Exception") : indicator.DESCRIPTION,
                modality == null || modality.IsDESCRIPTIONNull() ? "" : modality.DESCRIPTION.Trim(),
                exception.FROM_DATE.ToString("g"), exception.TO_DATE.ToString("g"));
            // PERSON_KEY is found by column name, so tables without that column still work. A name
            // is appended only when the value is not null and the person is found; Trim removes
            // stray spaces around a missing first or last name.
            DataColumn personColumn = exception.Table.Columns["PERSON_KEY"];
            if (personColumn != null && persons != null && !exception.IsNull(personColumn))
            {
                PersonResource.PERSONRow person = persons.PERSON.FindByPERSON_KEY((decimal)exception[personColumn]);
                if (person != null)
                    text += " (" + (person.FIRST_NAME + " " + person.LAST_NAME).Trim() + ")";
            }
            return text;
        }
    }
}
