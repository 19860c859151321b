/*
 * Gives a TextBox word-level suggestions drawn from lookup data. On every key-up it rebuilds the
 * candidate list from the lookup table that the parent DataWindow's fieldInfoProvider names. It
 * takes the word under the caret, bounded by spaces or CR-LF, and matches it by case-insensitive
 * prefix. Matches appear in a MultiLineListBox placed under the box inside the parent DataWindow.
 * Typing a non-space character or Ctrl+Space opens the list, Up and Down move through it with
 * wrap-around, Escape closes it, and Return or a mouse click replaces the word with the chosen
 * full string. SelectionStartIndex carries the caret position across those edits.
 */
using System; 
using System.Collections.Generic; 
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Design;
using Velneto.RISr2.Datastore;
using System.Data;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers; 

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// The TextBoxAutoSuggest is a TextBox that derives its suggestion strings from
    /// lookup data (a lookup DataSet / DataTable or the site specific lookup).
    /// </summary>
    [ToolboxBitmap(typeof(TextBox))]
    public class TextBoxAutoSuggest : TextBox
    {
        #region Data Members

        /// <summary>
        /// Distinct description strings from the lookup, cleared and refilled on every key-up.
        /// </summary>
        protected List<string> _myList = new List<string>();

        protected MultiLineListBox _listBoxControl;

        /// <summary>
        /// The entries of MyList that match the current word. They are kept in the same order as
        /// the shortened strings shown in the list box, so a SelectedIndex in the list box indexes
        /// the full string here.
        /// </summary>
        protected List<string> _listBoxSourceList = null;

        protected int _listBoxHeight = 80;

        protected int _listBoxWidth = 0;

        /// <summary>
        /// The caret position saved during special-key handling, which KeyUp writes back to
        /// SelectionStart afterwards.
        /// </summary>
        private int _selectionStartIndex = 0;

        #endregion

        #region Properties

        protected List<string> ListBoxSourceList
        {
            get
            {
                return _listBoxSourceList;
            }
            set
            {
                _listBoxSourceList = value;
            }
        }

        private int SelectionStartIndex
        {
            get
            {
                return _selectionStartIndex;
            }
            set
            {
                _selectionStartIndex = value;
            }
        }


        [System.ComponentModel.Category("_Mapping")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("The Height for the ListBox that will be opened with Auto Suggestions. Default value is 80 .")]
        public int ListBoxHeight
        {
            get
            {
                return _listBoxHeight;
            }
            set
            {
                _listBoxHeight = value;
            }
        }


        [System.ComponentModel.Category("_Mapping")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("The Width for the ListBox that will be opened with Auto Suggestions. If set to zero will be the width of the textbox + 20 .")]
        public int ListBoxWidth
        {
            get
            {
                return _listBoxWidth;
            }
            set
            {
                _listBoxWidth = value;
            }
        }


        protected MultiLineListBox ListBoxControl
        {
            get
            {
                return _listBoxControl;
            }
            set
            {
                _listBoxControl = value;
            }
        }

        protected List<string> MyList
        {
            get
            {
                return _myList;
            }
            set
            {
                _myList = value;
            }
        }


        #endregion

        #region Constructors
            
        /// <summary>
        /// Default Constructor, which hooks the key and focus handlers.
        /// </summary>
        public TextBoxAutoSuggest() : base()
        {
            KeyUp += new KeyEventHandler(TextBoxAutoSuggest_KeyUp);
            LostFocus += new EventHandler(TextBoxAutoSuggest_LostFocus);
        }

        #endregion

        #region Member Methods

        /// <summary>
        /// Creates the list box hidden, with scrollbars and the text box's RightToLeft setting. It
        /// is not placed in any container here; DisplayAutoSuggestListBox adds it to the parent
        /// DataWindow the first time it has matches.
        /// </summary>
        protected void InitListBoxControl()
        {
            ListBoxControl = new MultiLineListBox(); 
            ListBoxControl.ScrollAlwaysVisible = true; 
            ListBoxControl.HorizontalScrollbar = true;
            ListBoxControl.MouseClick += new MouseEventHandler(ListBoxControl_MouseClick);
            ListBoxControl.Visible = false;
            ListBoxControl.RightToLeft = RightToLeft;
        }
        private void TextBoxAutoSuggest_LostFocus(object sender, EventArgs e)
        {
            // The list stays open when it has focus, so clicking into it does not close it before
            // its MouseClick picks the item.
            if (ListBoxControl != null && ListBoxControl.Visible && !ListBoxControl.Focused)
            {
                ListBoxControl.Hide();
            }
        }

        public void TextBoxAutoSuggest_KeyUp(object sender, KeyEventArgs e)
        {
            // The candidate list is rebuilt before anything else, so filtering always sees current
            // lookup data. The list box is created on the first key-up.
            CreateListOfRelevantAutoSuggestStrings(); 
            if (ListBoxControl == null)
            {
                InitListBoxControl();
            }

            // Keys consumed as commands skip the refresh below, and the caret is put back where
            // the handler left it.
            if (isSpecailKeysHandlingNeededAndHandled(e))
            {
                SelectionStart = SelectionStartIndex;
                return;
            }

            // For ordinary typing while the list is open, matches are recalculated for the changed
            // word.
            if (ListBoxControl.Visible)
            {
                DisplayAutoSuggestListBox();
            }
        }


        /// <summary>
        /// Returns true only when the word under the caret is non-empty and has at least one match.
        /// Otherwise it hides the list and returns false.
        /// </summary>
        protected bool DisplayAutoSuggestListBox()
        {
            string textForAutoSuggest;
            DataWindow myDW = ControlHelper.FindParentDataWindow(this);            
            bool rightToLeft = Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept.getRightToLeft();
            int listBoxWidth = ListBoxWidth;
            if (listBoxWidth == 0)
            {
                // A zero ListBoxWidth means the width of the text box plus 20.
                listBoxWidth = Width + 20;
            }            
            // The list is positioned in DataWindow coordinates, shifted 35 pixels outward. For
            // example, with the box at x=100 and width 200 in a left-to-right layout, listBoxWidth
            // is 220 and x is 65.
            int pointX = rightToLeft ? (myDW.PointToClient(PointToScreen(Point.Empty)).X - listBoxWidth + 35) : (myDW.PointToClient(PointToScreen(Point.Empty)).X - 35);
            int pointY = myDW.PointToClient(PointToScreen(Point.Empty)).Y + Height;
            ListBoxControl.SetBounds(pointX, pointY, listBoxWidth, ListBoxHeight);
            if (Text != null)
            {
                textForAutoSuggest = string.Empty;
                // Scans left from the caret to a space, a CR-LF or the text start, then copies
                // forward to the next space or CR-LF, so the whole word is taken. With "no acute
                // fx" and the caret at 6, after "acu", the space at 2 is found and "acute" is
                // copied.
                for (int i = SelectionStart - 1; i >= -1; i--)
                {
                    if (i == -1 || Text[i].Equals(' ') || (Text[i].Equals('\n') && Text[i - 1].Equals('\r')))
                    {
                        for (int j = i + 1; j < TextLength; j++)
                        {
                            if (Text[j].Equals(' ') || (Text[j].Equals('\r') && Text[j + 1].Equals('\n')))
                            {
                                break;
                            }

                            textForAutoSuggest += Text[j].ToString();
                        }

                        break;
                    }
                }
                // Both sides are upper-cased, which makes the prefix test case-insensitive.
                ListBoxSourceList = MyList.Where(z => (z.ToUpper().StartsWith(textForAutoSuggest.ToUpper()))).ToList();
                var shortList = new List<string>();
                // The display text keeps a single-line entry whole. A multi-line entry shows its
                // first line with the CR-LF and its second line, with "..." if more follows. For
                // example, "A\r\nB\r\nC" is shown as "A\r\nB...".
                foreach (string strFromSource in ListBoxSourceList)
                {
                    var indexNextEnter = strFromSource.IndexOf("\r");
                    if (indexNextEnter == -1)
                    {
                        indexNextEnter = strFromSource.Length - 1; 
                        shortList.Add(strFromSource.Substring(0, indexNextEnter + 1));
                    }
                    else
                    {
                        var forAddToShortList = strFromSource.Substring(0, indexNextEnter + 2); //+2 because of the \r\n.
                        if (indexNextEnter + 3 < strFromSource.Length)
                        {
                            var remindOfString = strFromSource.Substring(indexNextEnter + 2, strFromSource.Length - (indexNextEnter + 2));
                            var indexNextEnter2 = remindOfString.IndexOf("\r");
                            if (indexNextEnter2 == -1)
                            {
                                forAddToShortList += remindOfString.Substring(0, remindOfString.Length);
                            }
                            else
                            {
                                forAddToShortList += remindOfString.Substring(0, indexNextEnter2) + "...";
                            }

                            shortList.Add(forAddToShortList);
                        }
                        else
                        {
                            shortList.Add((strFromSource.Substring(0, indexNextEnter + 1) + "..."));
                        }
                    }
                }
                if (ListBoxSourceList.Any() && !string.IsNullOrEmpty(textForAutoSuggest))
                {
                    // Only the shortened strings are shown, while the full strings stay in
                    // ListBoxSourceList for HandleUserChoice.
                    ListBoxControl.DataSource = shortList;
                    // The box is added to the DataWindow's controls once and then reused.
                    if (!myDW.Controls.Contains(ListBoxControl))
                    {
                        myDW.Controls.Add(ListBoxControl);
                    }
                    ListBoxControl.BringToFront();                     
                }
                else
                {
                    ListBoxControl.Hide();
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the key was consumed as a command. The first branch opens the list
        /// whenever the character before the caret is not a space and the list is hidden, and it
        /// returns true even when nothing matched.
        /// </summary>
        protected bool isSpecailKeysHandlingNeededAndHandled(KeyEventArgs e)
        {            
            if (Text.Length > 0 && SelectionStart != 0 && Text.Substring(SelectionStart - 1, 1) != " " && !ListBoxControl.Visible)
            {
                SelectionStartIndex = SelectionStart;                
                if (DisplayAutoSuggestListBox())
                {
                    ListBoxControl.Show();
                }                
                return true;
            }
            else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.Space)
            {
                // The list is shown without refiltering, so it lists whatever the last
                // DisplayAutoSuggestListBox call bound.
                ListBoxControl.Show();
                //Remove the extra space.
                int tempIndex = SelectionStart - 1;
                Text = Text.Remove(SelectionStart - 1, 1);
                SelectionStart = tempIndex;

                SelectionStartIndex = SelectionStart;                
                return true;
            }
            else if (e.KeyCode == Keys.Control)
            {
                // Releasing Ctrl on its own is consumed, so finishing Ctrl+Space does not trigger
                // a refresh.
                return true;
            }            
            else if (ListBoxControl.Visible)
            {                
                if (e.KeyCode == Keys.Escape)
                {
                    SelectionStartIndex = SelectionStart;
                    Focus();
                    ListBoxControl.Hide();
                    return true;
                }
                else if (e.KeyCode == Keys.Up)
                {
                    // Up from the first item wraps to the last.
                    if (ListBoxControl.SelectedIndex == 0)
                    {
                        ListBoxControl.SelectedIndex = ListBoxControl.Items.Count - 1;

                    }
                    else
                    {
                        ListBoxControl.SelectedIndex--;
                    }

                    return true;
                }
                else if (e.KeyCode == Keys.Down)
                {
                    // Down from the last item wraps to the first.
                    if (ListBoxControl.SelectedIndex == ListBoxControl.Items.Count - 1)
                    {
                        ListBoxControl.SelectedIndex = 0;
                    }
                    else
                    {
                        ListBoxControl.SelectedIndex++;
                    }

                    return true;
                }
                else if (e.KeyCode == Keys.Return)
                {
                    // The two characters before the caret are the CR-LF that Return inserted in
                    // the box, and they are removed before the choice is applied. For example, a
                    // caret at 10 becomes 8.
                    int tempIndex = SelectionStart - 2;
                    Text = Text.Remove(SelectionStart - 2, 2);
                    SelectionStart = tempIndex;
                    SelectionStartIndex = SelectionStart;
                    return HandleUserChoice();
                }
            }            
            return false;
        }

        /// <summary>
        /// Rebuilds the text as the prefix up to the last space or CR-LF before the caret, then the
        /// full chosen string, then the rest from the next space or CR-LF after the caret. For
        /// example, "no acu fx" with the caret at 6 and "acute" chosen gives "no acute fx" with the
        /// caret at 8.
        /// </summary>
        protected bool HandleUserChoice()
        {
            string textBeforeSuggestion = string.Empty;
            for (int i = SelectionStart - 1; i >= 0; i--)
            {
                if (Text[i].Equals(' '))
                {
                    textBeforeSuggestion = Text.Substring(0, i + 1);
                    break;
                }
                else if (Text[i].Equals('\r') && Text[i + 1].Equals('\n'))
                {
                    textBeforeSuggestion = Text.Substring(0, i + 2); // +2 for the '\r\n'
                    break;
                }
            }
            // The full entry, not the shortened display text, is inserted.
            string choiceSuggestion = ListBoxSourceList[ListBoxControl.SelectedIndex];
            textBeforeSuggestion += choiceSuggestion;
            int indexForMove = textBeforeSuggestion.Length;
            int rightTextIndex = SelectionStart;
            // Finds where the current word ends, at a space or at the CR of a CR-LF. If neither is
            // found, rightTextIndex reaches TextLength and nothing is appended.
            for (int i = rightTextIndex; i < TextLength; i++)
            {
                if (Text[i].Equals(' '))
                {
                    rightTextIndex = i;
                    break;
                }
                else if (Text[i - 1].Equals('\r') && Text[i].Equals('\n'))
                {
                    rightTextIndex = i - 1;
                    break;
                }
                else
                {
                    rightTextIndex++;
                }
            }
            if (rightTextIndex < TextLength)
            {
                textBeforeSuggestion += Text.Substring(rightTextIndex, TextLength - rightTextIndex);
            }
            Text = textBeforeSuggestion;
            // The caret is placed just after the inserted suggestion.
            SelectionStart = indexForMove;
            SelectionStartIndex = indexForMove;
            Focus();
            ListBoxControl.Hide();
            return true;
        }

        /// <summary>
        /// Reads the lookup settings for this control from the parent DataWindow's
        /// fieldInfoProvider, then builds a DataTable.Select filter and sort and collects the
        /// description column into MyList.
        /// </summary>
        protected void CreateListOfRelevantAutoSuggestStrings()
        {
            MyList.Clear();
            DataWindow myDW = ControlHelper.FindParentDataWindow(this);
            string dataSetAS = myDW.fieldInfoProvider.GetLookupDataSetAS(this);
            string dataTableAS = myDW.fieldInfoProvider.GetLookupDataTableAS(this);
            string descField = myDW.fieldInfoProvider.GetLookupDescAS(this);

            string sortField = myDW.fieldInfoProvider.GetLookupSortFieldAS(this);
            string sortOrder = myDW.fieldInfoProvider.GetLookupSortOrderAS(this);
            string filterField = myDW.fieldInfoProvider.GetLookupFilterFieldAS(this);
            string filterValue = myDW.fieldInfoProvider.GetLookupFilterValueAS(this);

            // Each "{c:...}" token is replaced by the value of the control found for that token.
            // The loop stops at the first token with no matching control, which leaves that token
            // in the filter.
            int StartIndex = filterValue.IndexOf("{c:");
            while (StartIndex != -1)
            {
                string t2 = filterValue.Substring(StartIndex, filterValue.IndexOf('}', StartIndex) - StartIndex + 1);

                Control ctl = ControlHelper.FindControlByName(t2, myDW);
                StartIndex = -1;
                if (ctl != null)
                {
                    string t3 = ControlHelper.GetValueFromControl(ctl).ToString();
                    filterValue = filterValue.Replace(t2, t3);
                    StartIndex = filterValue.IndexOf("{c:");
                }
            }
            string criteria = null;

            // "<FreeForm>" uses the filter value as the whole expression. A named field becomes
            // "field = value", and no field means no filter.
            if ("<FreeForm>".Equals(filterField))
            {
                criteria = filterValue;
            }
            else if (filterField != null && filterField != string.Empty)
            {
                criteria = filterField + " = " + filterValue;
            }
            else
            {
                criteria = string.Empty;
            }

            // Only "Ascending" or "Descending" add a direction; any other value leaves the bare
            // sort field.
            string sortCriteria = sortField;
            if (sortOrder != null)
            {
                if ("Ascending".Equals(sortOrder))
                {
                    sortCriteria += " ASC";
                }
                else if ("Descending".Equals(sortOrder))
                {
                    sortCriteria += " DESC";
                }
            }

            // Get the lookup data
            DataSet ds = null;

            // "SiteSpecificLookup" fetches by table name and uses the first table. Any other
            // setting fetches by the upper-cased dataset name and picks the table by name.
            if (dataSetAS == "SiteSpecificLookup")
            {
                ds = Velneto.RISr2.Datastore.RISDataStore.getInstance().getLookupTable(dataTableAS);
            }
            else
            {
                ds = Velneto.RISr2.Datastore.RISDataStore.getInstance().getLookupTable(dataSetAS.ToUpper());
            }

            if (ds.Tables.Count > 0)
            {
                DataTable dt = null;
                if (dataSetAS == "SiteSpecificLookup")
                {
                    dt = ds.Tables[0];
                }
                else
                {
                    dt = ds.Tables[dataTableAS];
                }

                if (dt != null && dt.Columns.Contains(descField))
                {
                    try
                    {
                        // When the table has an ACTIVE column, only rows with 'Y' are used,
                        // combined by AND with any configured filter.
                        if (dt.Columns.Contains("ACTIVE"))
                        {
                            if (criteria.Equals(string.Empty))
                            {
                                criteria = "ACTIVE = 'Y'";
                            }
                            else
                            {
                                criteria = "ACTIVE = 'Y' AND " + criteria;
                            }
                        }

                        // Rows arrive already sorted, and repeated descriptions are skipped, so
                        // each appears once in the order it first occurs.
                        DataRow[] rows = dt.Select(criteria, sortCriteria);
                        foreach (DataRow row in rows)
                        {
                            if (!MyList.Contains(row[descField].ToString()))
                            {
                                MyList.Add(row[descField].ToString());
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// A mouse click on an item applies it the same way Return does.
        /// </summary>
        public void ListBoxControl_MouseClick(object sender, MouseEventArgs e)
        {
            HandleUserChoice();
        }

        #endregion
    }
}
