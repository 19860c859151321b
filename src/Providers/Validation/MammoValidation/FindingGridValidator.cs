/*
 * Checks each finding row bound to a grid before saving and returns a Hashtable that maps row
 * index to error text, using key -1 when the grid has no rows. Every row needs a birads key and a
 * side. When the birads lookup entry marks positive screening, the row also needs description,
 * location, distance, depth and all three sizes. Messages for the same row are joined with line
 * breaks.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.Logging;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Validation.MammoValidation
{
    class FindingGridValidator : AbstractGridRowsValidator
    {
        /// <summary>
        /// These field initializers translate each message once, when a validator instance is
        /// constructed.
        /// </summary>
        private string ADD_ATLEAST_ONE_ROW = GUIIntercept.ApplyTranslation("Please add at least one finding before saving.");
        private string FILL_BIRADS = GUIIntercept.ApplyTranslation("Please fill the birads to the finding.");
        private string FILL_DESCRIPTION = GUIIntercept.ApplyTranslation("Please fill the description to the finding. Description is composed of Mass Shape/Calcification Type/Other Finding/Implant/Ductogram Finding.");
        private string FILL_SIDE = GUIIntercept.ApplyTranslation("Please fill the side to the finding.");
        private string FILL_LOCATION = GUIIntercept.ApplyTranslation("Please fill the location to the finding.");
        private string FILL_DISTANCE = GUIIntercept.ApplyTranslation("Please fill the distance to the finding.");
        private string FILL_DEPTH = GUIIntercept.ApplyTranslation("Please fill the depth to the finding.");
        private string FILL_SIZE = GUIIntercept.ApplyTranslation("Please fill the size to the finding.");

        public override object Validate(Control ctr, object value, List<DataSet> dataItems)
        {
            Hashtable errors = new Hashtable();
            DataGridTable dataGridTable = (DataGridTable)ctr;
            CurrencyManager myCurrencyManager = (CurrencyManager)dataGridTable.BindingContext[dataGridTable.DataSource];

            // An empty grid gets key -1, which cannot collide with a row index, and the loop below
            // then does not run.
            if (myCurrencyManager.Count == 0)
            {
                errors.Add(-1, ADD_ATLEAST_ONE_ROW);
            }

            
            for (int i = 0; i < myCurrencyManager.Count; i++)
            {
                // Rows are read in the bound list's order, so key i is the row's position as the
                // grid presents it.
                FindingDetail.FINDINGRow frow = (FindingDetail.FINDINGRow)((DataRowView)myCurrencyManager.List[i]).Row;
                if (frow.IsBIRADS_KEYNull())
                {
                    // Each check either appends to the row's existing text after a new line or
                    // adds the first message. For example, a row missing both birads and side gets
                    // the birads message, a line break, then the side message.
                    if (errors.ContainsKey(i)) 
                    {
                        errors[i] = errors[i] + Environment.NewLine + FILL_BIRADS;
                    }
                    else
                    {
                        errors.Add(i, FILL_BIRADS);
                    }
                }

                if (frow.IsSIDE_KEYNull())
                {
                    if (errors.ContainsKey(i))
                    {
                        errors[i] = errors[i] + Environment.NewLine + FILL_SIDE;
                    }
                    else
                    {
                        errors.Add(i, FILL_SIDE);
                    }
                }

                if (!frow.IsBIRADS_KEYNull())
                {
                    // The birads lookup table is fetched for every row that has a key. An unknown
                    // key is logged and skips the row's remaining checks, keeping only the errors
                    // already recorded for it.
                    Birads birads = (Birads)RISDataStore.getInstance().getLookupTable("BIRADS");
                    Birads.BIRADSRow row = birads.BIRADS.FindByBIRADS_KEY(frow.BIRADS_KEY);
                    if (row == null)
                    {
                        Logger.Log(124425, frow.BIRADS_KEY);
                        continue;
                    }

                    

                    // Only a birads entry flagged "Y" for positive screening makes the detail
                    // fields required; any other flag value skips them.
                    if (row.POSITIVE_SCREENING == "Y")
                    {
                        // A null description and an empty description both count as missing.
                        if (frow.IsDESCRIPTIONNull() || string.IsNullOrEmpty(frow.DESCRIPTION))
                        {
                            if (errors.ContainsKey(i))
                            {
                                errors[i] = errors[i] + Environment.NewLine + FILL_DESCRIPTION;
                            }
                            else
                            {
                                errors.Add(i, FILL_DESCRIPTION);
                            }
                        }

                        if (frow.IsLOCATION_KEYNull())
                        {
                            if (errors.ContainsKey(i))
                            {
                                errors[i] = errors[i] + Environment.NewLine + FILL_LOCATION;
                            }
                            else
                            {
                                errors.Add(i, FILL_LOCATION);
                            }
                        }

                        if (frow.IsDISTANCENull())
                        {
                            if (errors.ContainsKey(i))
                            {
                                errors[i] = errors[i] + Environment.NewLine + FILL_DISTANCE;
                            }
                            else
                            {
                                errors.Add(i, FILL_DISTANCE);
                            }
                        }

                        if (frow.IsDEPTH_KEYNull())
                        {
                            if (errors.ContainsKey(i))
                            {
                                errors[i] = errors[i] + Environment.NewLine + FILL_DEPTH;
                            }
                            else
                            {
                                errors.Add(i, FILL_DEPTH);
                            }
                        }

                        // Size counts as missing if any one of X, Y or Z is null, and in that case
                        // it adds a single message.
                        if ((frow.IsSIZE_XNull() || frow.IsSIZE_YNull()) || frow.IsSIZE_ZNull())
                        {
                            if (errors.ContainsKey(i))
                            {
                                errors[i] = errors[i] + Environment.NewLine + FILL_SIZE;
                            }
                            else
                            {
                                errors.Add(i, FILL_SIZE);
                            }
                        }


                    }
                }

            }
            return errors;
        }
    }
}
