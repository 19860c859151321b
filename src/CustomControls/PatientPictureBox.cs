using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Infragistics.Win.UltraWinEditors;
using System.Threading.Tasks;


namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// Shows the patient photo bound to the first row of the configured field. The "SiteWorklist"
    /// data set loads it in the background, and every other data set loads it synchronously while
    /// painting.
    /// </summary>
    public class PatientPictureBox : PictureBox, IParentDW
    {
        private Task asyncPictureShowTask = null;
        /// <summary>
        /// -1 means that no load is pending. It is reset after a successful draw, so the next paint
        /// starts the load again.
        /// </summary>
        private decimal personKeyThatCurrentlyLoadingImage = decimal.MinusOne;

        public PatientPictureBox() : base()
        {
            this.SizeMode = PictureBoxSizeMode.Zoom;
            // The default picture is shown until a stored photo is drawn over it.
            Bitmap defaultBitmap = Properties.Resources.johnDoe;    // use john doe so it will paint faster if datastore image is not found
            this.Image = defaultBitmap;
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (GetParentDW() != null)
            {
                DataWindow pDW = GetParentDW();
                string dataSetName = pDW.fieldInfoProvider.GetDataSet(this);
                string dataTableName = pDW.fieldInfoProvider.GetDataTable(this);
                string fieldName = pDW.fieldInfoProvider.GetField(this);
                if (dataSetName == null) return;

                if ("SiteWorklist".Equals(dataSetName))
                {
                    DataSet dSet = (DataSet)pDW.mHashDataSets[dataSetName];
                    if (dSet != null)
                    {
                        DataTable dTable = dSet.Tables[dataTableName];
                        if (dTable != null)
                        {
                            DataColumn dCol = dTable.Columns[fieldName];
                            if (dCol != null && dTable.Rows.Count > 0)
                            {
                                // The field must hold a decimal person key, or this cast throws.
                                decimal patientPersonKey = (decimal)dTable.Rows[0].ItemArray[dCol.Ordinal];
                                //skip this if that image is currently loading - otherwise everytime that the OnPaint is called it is asking for a new image 
                                if (this.personKeyThatCurrentlyLoadingImage != patientPersonKey)
                                {
                                    this.personKeyThatCurrentlyLoadingImage = patientPersonKey;
                                    //show default image (john doe) for a while. Another item will override it if exists
                                    System.Drawing.Image imageToLoad = null;
                                    // imageToLoad is captured by both the load task and the
                                    // continuation. The continuation reads it only after the task
                                    // has finished.
                                    this.asyncPictureShowTask = new Task(() =>
                                    {

                                        //If the user scroll away this image (he clicked on next patient), we do not need to show it. There for, we "Sleep(50 mili sec.)" to see if it may happen
                                        Thread.Sleep((int)GUIConfiguration.getInstance().PatientPictureBoxThreadWaitTime);
                                        //After 50 mili we need to ask if the user didnt scrolled away
                                        if (this.personKeyThatCurrentlyLoadingImage == patientPersonKey)
                                        {
                                            byte[] patientImage = RISDataStore.getInstance().getPatientPictureByPersonKey(patientPersonKey);
                                            if (patientImage != null)
                                            {
                                                using (MemoryStream ms = new MemoryStream(patientImage))
                                                {
                                                    try
                                                    {
                                                        //we just load it into this container. asynchronous behavior. Show image only after the whole "horse" is running
                                                        imageToLoad = System.Drawing.Image.FromStream(ms);
                                                    }
                                                    catch
                                                    {
                                                        //resource image is already loaded
                                                    }
                                                }
                                            }
                                        }

                                    });

                                    /* Note on this "asyncPictureShowTask.ContinueWith":
                                     * the code is being executed serially as you expect. "asyncPictureShowTask.ContinueWith" does not mean that this and next line run askynchronously but rather that the line
                                    
                                    ```nextTask = asyncPictureShowTask.ContinueWith``` 
                                    runs once asyncPictureShowTask is completed (not started, completed).

                                    even better: code as 
                                    ```task = new Task(...)```, 
                                    ```nextTask = task.ContinueWith()```, 
                                    ```task.Start()``` 
                                    and then go somewhere else (with real-world code) to do something else -which is where you will see that asynchronization is taking place.

                                    the reason for doing the "ContinueWith" is that the function here is 
                                    a task you can think of this as a new process.  
                                    Once you start a thread, there is no guarantee on where it will stop what you
                                     are doing and start this "side thread" so just queue your process with a task.
                                    * */

                                    this.asyncPictureShowTask.ContinueWith(x =>
                                    {
                                        // Drawing goes through CreateGraphics rather than the
                                        // paint event. The next full repaint draws the Image
                                        // property again and triggers another load.
                                        if (imageToLoad == null)
                                        {
                                            using (Bitmap defaultBitmap = Properties.Resources.johnDoe)    // use john doe so it will paint faster if datastore image is not found
                                            using (Graphics graphics = this.CreateGraphics())
                                            {
                                                graphics.Clear(this.BackColor);     // override what is currently painted with defaults
                                                graphics.DrawImage(defaultBitmap, 0, 0, this.Size.Width, this.Size.Height); // draw the image in the picturebox
                                            }
                                        }
                                        else if (this.personKeyThatCurrentlyLoadingImage == patientPersonKey)
                                        {
                                            try
                                            {
                                                using (Graphics graphics = this.CreateGraphics())
                                                {
                                                    graphics.DrawImage(imageToLoad, 0, 0, this.Size.Width, this.Size.Height); // draw the image in the picturebox
                                                    // Resetting the key lets a later paint, such as
                                                    // after a resize, request the picture again.
                                                    this.personKeyThatCurrentlyLoadingImage = decimal.MinusOne;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                //Dont know how to recover  - so must catch it and do nothing :((
                                                //The issue: asynchronous execution
                                            }

                                        }
                                        if (imageToLoad != null)
                                        {
                                            imageToLoad.Dispose();
                                        }
                                    },
                                        TaskScheduler.FromCurrentSynchronizationContext());

                                    this.asyncPictureShowTask.Start();
                                }
                            }
                        }
                    }
                }
                else
                {

                    DataSet dSet = DataTableHelper.GetDataSet(dataSetName, dataTableName, pDW.mHashDataSets);
                    if (dSet != null)
                    {
                        DataTable dTable = dSet.Tables[dataTableName];
                        if (dTable != null)
                        {
                            DataColumn dCol = dTable.Columns[fieldName];
                            if (dCol != null && dTable.Rows.Count > 0)
                            {
                                object val = dTable.Rows[0].ItemArray[dCol.Ordinal];
                                byte[] patientImage;
                                // An empty cell is filled from the datastore and cached in the
                                // row, so the next paint reads it from the row.
                                if (val != null && !String.Empty.Equals(val.ToString()))
                                {
                                    patientImage = (byte[])val;
                                }
                                else
                                {
                                    DataColumn pKeyCol = dTable.Columns["PATIENT_PERSON_KEY"];
                                    decimal patientPersonKey = (decimal)dTable.Rows[0].ItemArray[pKeyCol.Ordinal];
                                    patientImage = RISDataStore.getInstance().getPatientPictureByPersonKey(patientPersonKey);
                                    DataRowState drs = dTable.Rows[0].RowState;
                                    // AcceptChanges below keeps the cached picture from marking an
                                    // unchanged row as modified.
                                    dTable.Rows[0][dCol.Ordinal] = patientImage;
                                    if (drs == DataRowState.Unchanged)
                                    {
                                        dTable.Rows[0].AcceptChanges();
                                    }
                                }

                                if (patientImage != null)
                                {
                                    using (MemoryStream ms = new MemoryStream(patientImage))
                                    {
                                        try
                                        {
                                            // The image is decoded again on every paint and is
                                            // disposed after it is drawn.
                                            using (Image image = Image.FromStream(ms))
                                            {
                                                e.Graphics.DrawImage(image, 0, 0, Size.Width, Size.Height);
                                            }
                                        }
                                        catch (ArgumentException)
                                        {
                                            // the stored picture cannot be decoded, so nothing is drawn over the default
                                        }
                                        finally
                                        {
                                            ms.Dispose();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        private DataWindow dw = null;
        public DataWindow GetParentDW()
        {
            // The parent DataWindow is cached after it is first found. A null result is looked up
            // again each time.
            if (dw != null) return dw;
            dw = (DataWindow)ControlHelper.FindParent(this, typeof(DataWindow));
            return dw;
        }

        public static Bitmap DefaultImage
        {
            get
            {
                return Properties.Resources.johnDoe;
            }
        }


    }
}
