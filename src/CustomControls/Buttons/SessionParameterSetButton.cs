/*
 * A button that opens a modal SessionParameterPopupForm, sized and labelled from its properties.
 * On OK it stores the typed string in RisState under SessionParameterName. It then refreshes the
 * custom views from the enclosing data window's APPLICATIONUSER dataset and reloads that window.
 * Cancelling changes nothing. The button must sit inside a data window whose mHashDataSets holds
 * an APPLICATIONUSER entry.
 */
using System;
using System.ComponentModel;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    /// <summary>
    /// This class represents a button that takes a value typed in by a user,
    /// and sets this value to a session variable. This buttons triggers a popup form
    /// containing the textbox to enter the value.
    /// </summary>
    public class SessionParameterSetButton : System.Windows.Forms.Button
    {
        private string mSessionParameterName = string.Empty;
        private string mTextToDisplay = string.Empty;
        private string mPopupTitle = string.Empty;
        private int mFormHeight = 0; 
        private int mFormWidth = 0;

        /// <summary>
        /// The name of the session parameter to be set when the button is clicked
        /// </summary>
        [System.ComponentModel.Category("_MainConfig"),
        System.ComponentModel.Description("The name of the session parameter to set")]
        public string SessionParameterName
        {
            get
            {
                return mSessionParameterName;
            }
            set
            {
                mSessionParameterName = value;
            }
        }

        /// <summary>
        /// The text to display in the popup form when the button is clicked
        /// </summary>
        [System.ComponentModel.Category("_MainConfig"),
        System.ComponentModel.Description("Text to display in the form that will popup when clicking on the button")]
        public string TextToDisplay
        {
            get
            {
                return mTextToDisplay;
            }
            set
            {
                mTextToDisplay = value;
            }
        }

        /// <summary>
        /// The title to display in the popup form when the button is clicked
        /// </summary>
        [System.ComponentModel.Category("_MainConfig"),
        System.ComponentModel.Description("Title to display in the form that will popup when clicking on the button")]
        public string PopupTitle
        {
            get
            {
                return mPopupTitle;
            }
            set
            {
                mPopupTitle = value;
            }
        }

        /// <summary>
        /// The height of the popup form in pixels
        /// if this value is set to 0, then it will use the default form's height (which seems to be about 140)
        /// </summary>
        [System.ComponentModel.Category("_MainConfig"),
        System.ComponentModel.Description("Height of the popup form that will be opened (use '0' to use the default value")]
        public int PopupHeight
        {
            get
            {
                return mFormHeight;
            }
            set
            {
                mFormHeight = value;
            }
        }

        /// <summary>
        /// The width of the popup form in pixels
        /// if this value is set to 0, then it will use the default form's width (which seems to be about 335)
        /// </summary>
        [System.ComponentModel.Category("_MainConfig"),
        System.ComponentModel.Description("Width of the popup form that will be opened (use '0' to use the default value")]
        public int PopupWidth
        {
            get
            {
                return mFormWidth;
            }
            set
            {
                mFormWidth = value;
            }
        }

        /// <summary>
        /// Simple constructor, associate the click event with the "SessionParameterButtonClick" event handler
        /// </summary>
        public SessionParameterSetButton() : base()
        {
            // The delegate binds to the virtual method, so a subclass overriding
            // SessionParameterButtonClick replaces the click behaviour without resubscribing.
            this.Click += SessionParameterButtonClick;
        }

        /// <summary>
        /// This event handler is triggered when the button is clicked and
        /// opens a form "SessionParameterPopupForm" and when it is closed, 
        /// it gets the value typed in by the user (if it is valid) and saves it 
        /// to the value defined in the mSessionParameterName variable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void SessionParameterButtonClick(object sender, EventArgs e)
        {
            // Height and width are passed through unchanged, so 0 is handled by the popup form
            // itself.
            SessionParameterPopupForm aForm = new SessionParameterPopupForm(mPopupTitle, mTextToDisplay, mFormHeight, mFormWidth);
            global::System.Windows.Forms.DialogResult popUpResult = aForm.ShowDialog();
            // Any result other than OK leaves the session and the data window untouched.
            if (popUpResult == global::System.Windows.Forms.DialogResult.OK)
            {
                string newValue = aForm.Value;
                // The parameter is written before anything is refreshed, so the view refresh and
                // LoadData below already see the new value.
                RisState.GetInstance()[mSessionParameterName] = newValue;

                //refresh the customized views for the application user
                DataWindow lclDW = ControlHelper.FindParentDataWindow(this);
                // Views are refreshed before LoadData so the reload uses the updated customized
                // views; the Hashtable entry is cast to DataSet.
                DSCustomView.RefreshViews((System.Data.DataSet)lclDW.mHashDataSets["APPLICATIONUSER"]);
                lclDW.LoadData();
            }
            aForm.Dispose();
        }
    }
}
