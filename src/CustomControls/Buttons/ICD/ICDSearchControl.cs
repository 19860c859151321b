/*
 * Lets the user pick one active coding scheme, type free text, and page through matching diagnosis
 * codes ten at a time, marking codes to add. A search or a page move first asks
 * GetPageResultsRange for the page's one-based row range. It shifts that range down by one and
 * hands it to GetSearchResults, which queries the data store, rebuilds the item controls and
 * refreshes the labels; EnableDisablePaging then sets the arrow buttons from the page number and
 * the total. The current page, total row count and page count are fields that every handler reads,
 * and the handlers detach numPageNumber's ValueChanged handler whenever they set its value
 * themselves, so it triggers no second fetch. Marks live in the added-codes dictionary, which
 * survives page changes and new searches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Infragistics.Win.Misc;

using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common.Utils.DataSet;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.ICD
{
    /// <summary>
    /// Hosted in a PopupForm; AcceptPopupClosing and btnClose_Click are its only ties to that host.
    /// </summary>
    public class ICDSearchControl : System.Windows.Forms.UserControl, IPopupUserControl
    {
        #region Constants

        /// <summary>
        /// Page size used both for each page's row range and for the page count, so the two stay
        /// consistent.
        /// </summary>
        private const uint RESULTS_PER_PAGE = 10;
        /// <summary>
        /// Compared after translation, so typed text equal to the translated placeholder counts as
        /// no input in GetSearchResults.
        /// </summary>
        private const string INITIAL_SEARCH_TEXT = "Codes free text search";
        #endregion

        #region Properties

        /// <summary>
        /// Key == code_indication_key of the added code
        /// Value == Concatenated string of code used for tag of the added code
        /// </summary>
        public Dictionary<decimal, string> AddedCodes 
        {
            get 
            {
                // Created lazily so callers never get null; ucSearchResult_ICDCodeAdded creates it
                // the same way, so both share one instance whichever runs first.
                if (m_dctAddedCodes == null)
                {
                    m_dctAddedCodes = new Dictionary<decimal, string>();
                }
                return m_dctAddedCodes; 
            }
        }

        #endregion
 
        #region Member Variables

        private Button btnClose;
        private Button btnSearch;
        /// <summary>
        /// Used only for its DataSetName, which names the lookup queried in GetSearchResults.
        /// </summary>
        private IndicationCodes m_dsICDCodes = null;
        /// <summary>
        /// Sort passed with every query, set in Load to CODE ascending, so page windows are taken
        /// from a stable code order.
        /// </summary>
        private SortDeclaration m_srtSort = null;
        private TextBox txtSearchText;
        private Label lblSearchText;
        private FlowLayoutPanel flpCodingSchemes;
        private FlowLayoutPanel flpSearchResults;
        private Panel pnlResultsSummary;
        private Button btnNextPage;
        private Button btnPreviousPage;
        private Label lblResultsCount;
        private Label lblSearchResults;
        /// <summary>
        /// Filled by UpdateResultsCount with first row, last row and total, e.g. "11-20 of 25".
        /// </summary>
        private string m_strResultsCountText = GUIIntercept.ApplyTranslation("{0}-{1} of {2}");
        private string m_strPagesText = GUIIntercept.ApplyTranslation("{0} Pages");
        private string m_strSaveToDataSetName = string.Empty;
        private string m_strSaveToTableName = string.Empty;
        /// <summary>
        /// Current one-based page; the navigation handlers change it only after fetching the new
        /// page, while btnSearch_Click resets it before its fetch.
        /// </summary>
        private uint m_nPageNumber = 1;
        /// <summary>
        /// Total matching rows from the last successful fetch; zero until a search runs, and not
        /// cleared when the text or scheme changes.
        /// </summary>
        private uint m_nTotalResultsCount = 0;
        /// <summary>
        /// Ceiling of total over ten, set by UpdatePagesLabel; starts at 1 so page 1 is in range
        /// before any search, and becomes 0 when a search finds nothing.
        /// </summary>
        private decimal m_decMaxPages = 1;
        private NumericUpDown numPageNumber;
        private Label lblPages;
        private Button btnFirstPage;
        private Button btnLastPage;
        private Label lblErrorMessage;
        private Label lblCurrPage;
        private Button btnGoToPage;
        /// <summary>
        /// Backing field for AddedCodes, keyed by INDICATION_CODE_KEY, so a code stays marked when
        /// its page is rebuilt by a later fetch.
        /// </summary>
        private Dictionary<decimal, string> m_dctAddedCodes = null;
        private SplitContainer sptAll;
        private Size m_szFormFullSize = new Size(641, 658);
        private Size m_szFormSmallSize = new Size(10, 20);
        private UltraGroupBox ugbSearch;
        private UltraGroupBox ugbResults;
        private System.ComponentModel.IContainer components = null;

        #endregion

        /// <summary>
        /// The placeholder is set after InitializeComponent so the designer text is replaced by its
        /// translation, which is what the Enter, Leave and search checks compare against.
        /// </summary>
        public ICDSearchControl()
        {
            InitializeComponent();

            BackColor = ColourManager.getInstance().BackColour;

            //Show placeholder text
            txtSearchText.Text = GUIIntercept.ApplyTranslation(INITIAL_SEARCH_TEXT);
        }

        #region Event Handlers

        private void ICDSearchControl_Load(object sender, EventArgs e)
        {
            // Built first so a default scheme is checked before any search can run.
            BuildCodingSchemesRadioButtons();

            //Apply Translation
            lblSearchText.Text = GUIIntercept.ApplyTranslation(lblSearchText.Text);
            lblSearchResults.Text = GUIIntercept.ApplyTranslation(lblSearchResults.Text);
            btnClose.Text = GUIIntercept.ApplyTranslation(btnClose.Text);
            btnGoToPage.Text = GUIIntercept.ApplyTranslation(btnGoToPage.Text);
            btnSearch.Text = GUIIntercept.ApplyTranslation(btnSearch.Text);

            m_dsICDCodes = new IndicationCodes();
            m_srtSort = new SortDeclaration();
            // CODE ascending is the only sort column; every fetch reuses this declaration.
            m_srtSort.Cols = new ColSortDecl[] { new ColSortDecl { ColumnName = "CODE", Order = Velneto.RISr2.Datastore.WebReference.SortOrder.Ascending } };
            numPageNumber.Value = m_nPageNumber;

            // Enter is hooked only after the radio buttons are built, since checking the default
            // there raises CheckedChanged, which calls txtSearchText.Focus(); any Enter raised by
            // that would otherwise clear the placeholder at load.
            txtSearchText.Enter += txtSearchText_Enter;
        }

        //Start by showing place holder text initially - so that the user knows what the control does. 
        //On first enter of the Text box, place holder text display needs to go first follow by cursor blinking/ready to accept text
        private void txtSearchText_Enter(object sender, EventArgs e)
        {
            // Only the exact translated placeholder is cleared, so real text survives refocusing;
            // font and colour switch from the grey placeholder style to normal input.
            if (txtSearchText.Text == GUIIntercept.ApplyTranslation(INITIAL_SEARCH_TEXT))
            {
                txtSearchText.Clear();

                txtSearchText.Font = new Font(txtSearchText.Font.FontFamily, txtSearchText.Font.Size, FontStyle.Regular);
                txtSearchText.ForeColor = SystemColors.WindowText;
            }
        }

        //Show place holder text again when the focus of text box goes away
        private void txtSearchText_Leave(object sender, EventArgs e)
        {
            // Whitespace-only counts as empty; the placeholder returns in dark grey with a regular
            // font.
            if (txtSearchText.Text.Trim() == string.Empty)
            {
                txtSearchText.Text = GUIIntercept.ApplyTranslation(INITIAL_SEARCH_TEXT);

                txtSearchText.Font = new Font(txtSearchText.Font.FontFamily, txtSearchText.Font.Size, FontStyle.Regular);
                txtSearchText.ForeColor = Color.DarkGray;
            }
        }

        //Closes ICD Search screen
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closes the PopupForm or the drop-down (the search button's popup) that hosts it.
            if (ParentForm != null)
            {
                if (this.ParentForm is PopupForm)
                {
                    PopupForm popupForm = (PopupForm)this.ParentForm;
                    popupForm.DoClose();
                }
            }
            else if (TopLevelControl is ToolStripDropDown)
            {
                ((ToolStripDropDown)TopLevelControl).Close();
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Hidden first so that, if GetSearchResults rejects the input, no stale results stay
            // on screen.
            flpSearchResults.Visible = false;
            ugbResults.Visible = false;
            // Page 1 spans rows 1 to 10, so 0 and 9 are passed to GetSearchResults.
            PageResultRange expPageCalc = GetPageResultsRange(1);
            // Reset before the fetch because GetSearchResults refreshes the count label from
            // m_nPageNumber.
            m_nPageNumber = 1;

            // Detached while setting the spinner so numPageNumber_ValueChanged does not run a
            // second fetch.
            EventHelper.UnRegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
            numPageNumber.Value = m_nPageNumber;
            lblCurrPage.Text = m_nPageNumber.ToString();
            EventHelper.RegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
            
            GetSearchResults(expPageCalc.MinRow - 1, expPageCalc.MaxRow - 1);

            EnableDisablePaging();
        }

        private void btnNextPage_Click(object sender, EventArgs e)
        {
            // Example with 25 results: the page count is 3; from page 2 the next range is 21 to
            // 30, MinRow 21 is within 25, and rows 20 to 29 are requested.
            if ((m_nPageNumber + 1) <= m_decMaxPages)
            {
                PageResultRange expPageCalc = GetPageResultsRange(m_nPageNumber + 1);
                if (expPageCalc.MinRow <= m_nTotalResultsCount)
                {
                    // Repainted as disabled before the fetch, which runs inside this click
                    // handler, so the button cannot be pressed again until it finishes.
                    btnNextPage.Enabled = false;
                    btnNextPage.Refresh();

                    //range is exclusive
                    GetSearchResults(expPageCalc.MinRow - 1, expPageCalc.MaxRow - 1);
                    // Incremented after the fetch, so the count label drawn inside
                    // GetSearchResults used the old page; UpdateResultsCount at the end redraws it
                    // for the new one.
                    m_nPageNumber++;

                    EventHelper.UnRegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
                    numPageNumber.Value = m_nPageNumber;
                    lblCurrPage.Text = m_nPageNumber.ToString();
                    EventHelper.RegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));

                    btnNextPage.Enabled = true;
                } 
                else
                {
                    btnNextPage.Enabled = false;
                }
            }

            UpdateResultsCount();
            EnableDisablePaging();
        }

        private void btnPreviousPage_Click(object sender, EventArgs e)
        {
            // On page 1 this is 0 >= 1, which is false, so nothing is fetched and only the labels
            // and buttons are refreshed.
            if ((m_nPageNumber - 1) >= 1)
            {
                PageResultRange expPageCalc = GetPageResultsRange(m_nPageNumber - 1);
                if (expPageCalc.MinRow >= 1)
                {
                    btnPreviousPage.Enabled = false;

                    //range is exclusive - prepare DB maxrow min row variations
                    GetSearchResults(expPageCalc.MinRow - 1, expPageCalc.MaxRow - 1);
                    m_nPageNumber--;

                    EventHelper.UnRegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
                    numPageNumber.Value = m_nPageNumber;
                    lblCurrPage.Text = m_nPageNumber.ToString();
                    EventHelper.RegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));

                    btnPreviousPage.Enabled = true;
                }
                else
                {
                    btnPreviousPage.Enabled = false;
                }
            }

            UpdateResultsCount();
            EnableDisablePaging();
        }

        /// <summary>
        /// Navigation happens as soon as the spinner value changes; btnGoToPage is only disabled
        /// and re-enabled around the fetch.
        /// </summary>
        private void numPageNumber_ValueChanged(object sender, EventArgs e)
        {
            lblErrorMessage.Visible = false;

            // Values above the page count, e.g. 5 when 25 results give 3 pages, take the else
            // branch.
            if (numPageNumber.Value <= m_decMaxPages
                && numPageNumber.Value >= 1)
            {
                PageResultRange expPageCalc = GetPageResultsRange(Convert.ToUInt32(numPageNumber.Value));
                if (expPageCalc.MinRow <= m_nTotalResultsCount
                    || expPageCalc.MinRow >= 1)
                {
                    btnGoToPage.Enabled = false;

                    //Row Range is exclusive
                    GetSearchResults(expPageCalc.MinRow - 1, expPageCalc.MaxRow - 1);
                    // Taken from the spinner after the fetch, so the labels refreshed inside
                    // GetSearchResults still showed the old page until the calls at the end.
                    m_nPageNumber = Convert.ToUInt32(numPageNumber.Value);
                    lblCurrPage.Text = numPageNumber.Value.ToString();
                    btnGoToPage.Enabled = true;
                }
                else
                {
                    lblErrorMessage.Text = GUIIntercept.ApplyTranslation("Page is out of range");
                    lblErrorMessage.Visible = true;

                    EventHelper.UnRegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
                    numPageNumber.Value = m_nPageNumber;
                    lblCurrPage.Text = m_nPageNumber.ToString();
                    EventHelper.RegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
                }
            }
            else
            {
                // An out-of-range value shows the error and puts the spinner back on the current
                // page, with the handler detached so the reset does not re-enter.
                lblErrorMessage.Text = GUIIntercept.ApplyTranslation("Page is out of range");
                lblErrorMessage.Visible = true;

                EventHelper.UnRegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
                numPageNumber.Value = m_nPageNumber;
                lblCurrPage.Text = m_nPageNumber.ToString();
                EventHelper.RegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
            }

            UpdateResultsCount();
            EnableDisablePaging();
        }

        private void btnLastPage_Click(object sender, EventArgs e)
        {
            // With 25 results the last page is 3, covering rows 21 to 30; rows 20 to 29 are
            // requested and UpdateResultsCount then trims the label to "21-25 of 25".
            PageResultRange expPageCalc = GetPageResultsRange(Convert.ToUInt32(m_decMaxPages));
            if (expPageCalc.MinRow <= m_nTotalResultsCount)
            {
                //Row Range is exclusive
                GetSearchResults(expPageCalc.MinRow - 1, expPageCalc.MaxRow - 1);
                m_nPageNumber = Convert.ToUInt32(m_decMaxPages);

                EventHelper.UnRegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
                numPageNumber.Value = m_nPageNumber;
                lblCurrPage.Text = m_nPageNumber.ToString();
                EventHelper.RegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
            }

            else
            {
                btnNextPage.Enabled = false;
            }
            UpdateResultsCount();
            EnableDisablePaging();
        }

        private void btnFirstPage_Click(object sender, EventArgs e)
        {
            // Page 1 is rows 1 to 10; the fetch runs whenever row 1 is within the total.
            PageResultRange expPageCalc = GetPageResultsRange(1);
            
            if (expPageCalc.MinRow <= m_nTotalResultsCount)
            {
                //Row Range is exclusive
                GetSearchResults(expPageCalc.MinRow - 1, expPageCalc.MaxRow - 1);
                m_nPageNumber = 1;

                EventHelper.UnRegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
                numPageNumber.Value = m_nPageNumber;
                lblCurrPage.Text = m_nPageNumber.ToString();
                EventHelper.RegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
            }
            else
            {
                btnPreviousPage.Enabled = false;
            }
            UpdateResultsCount();
            EnableDisablePaging();
        }

        private void txtSearchText_TextChanged(System.Object sender, System.EventArgs e)
        {
            // Any edit makes the shown results stale: they are hidden and paging returns to page
            // 1, while the total and page count stay until the next search.
            if (flpSearchResults.Visible || ugbResults.Visible)
            {
                flpSearchResults.Visible = false;
                ugbResults.Visible = false;
                m_nPageNumber = 1;

                EventHelper.UnRegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
                numPageNumber.Value = m_nPageNumber;
                lblCurrPage.Text = m_nPageNumber.ToString();
                EventHelper.RegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
            }
            if (lblErrorMessage.Visible)
            {
                lblErrorMessage.Visible = false;
            }
        }

        /// <summary>
        /// Raised for the button being unchecked as well as the one being checked, so the second
        /// call finds results already hidden and only refocuses the text box; also raised when
        /// BuildCodingSchemesRadioButtons checks the default.
        /// </summary>
        private void rbCodingScheme_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            if (flpSearchResults.Visible || ugbResults.Visible)
            {
                flpSearchResults.Visible = false;
                ugbResults.Visible = false;
                m_nPageNumber = 1;

                EventHelper.UnRegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
                numPageNumber.Value = m_nPageNumber;
                lblCurrPage.Text = m_nPageNumber.ToString();
                EventHelper.RegisterEvent(numPageNumber, "ValueChanged", new EventHandler(numPageNumber_ValueChanged));
            }
            if (lblErrorMessage.Visible)
            {
                lblErrorMessage.Visible = false;
            }
            // Back to the text box so the user can type or press Return right after choosing a
            // scheme.
            txtSearchText.Focus();
        }

        private void txtSearchText_KeyUp(object sender, KeyEventArgs e)
        {
            // Return takes the same path as the Search button, including the reset to page 1.
            if (e.KeyCode == Keys.Return)
            {
                btnSearch.PerformClick();
            }
        }

        /// <summary>
        /// Add codes to the search result dictionary
        /// If its being removed, remove from the dictionary too
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="decICDCodeKey"></param>
        /// <param name="strICDCodeConcatData"></param>
        private void ucSearchResult_ICDCodeAdded(object sender, decimal decICDCodeKey, string strICDCodeConcatData)
        {
            if (m_dctAddedCodes == null)
            {
                m_dctAddedCodes = new Dictionary<decimal, string>();
            }

            // Marking adds the key once and unmarking removes it; the ContainsKey checks make
            // repeated events for the same code no-ops, and other senders are ignored.
            if (sender is ICDSearchItemControl)
            {
                if (((ICDSearchItemControl)sender).IsAdded)
                {
                    if (!m_dctAddedCodes.ContainsKey(decICDCodeKey))
                    {
                        m_dctAddedCodes.Add(decICDCodeKey, strICDCodeConcatData);
                    }
                }
                else
                {
                    if (m_dctAddedCodes.ContainsKey(decICDCodeKey))
                    {
                        m_dctAddedCodes.Remove(decICDCodeKey);
                    }
                }
            }
        }
        #endregion

        #region User Interface Methods
        private void BuildCodingSchemesRadioButtons()
        {
            CodingScheme dsCodingSchemes = new CodingScheme();
            // Lookup fetched by data set name; only rows with ACTIVE = 'Y' get a button.
            dsCodingSchemes = (CodingScheme)RISDataStore.getInstance().getLookupTable(dsCodingSchemes.DataSetName);

            bool bDefaultSchemeSet = false;
            // A configured key of -1 means the first active scheme is the default.
            decimal decDefaultSchemeFromConfigFile = GUIConfiguration.getInstance().ICDSearchDefaultCodingSchemeKey;

            foreach (DataRow drow in dsCodingSchemes.CODING_SCHEME.Select(dsCodingSchemes.CODING_SCHEME.ACTIVEColumn.ColumnName + " = 'Y'"))
            {
                CodingScheme.CODING_SCHEMERow crow = (CodingScheme.CODING_SCHEMERow)drow;

                RadioButton rb = new RadioButton();
                rb.Text = crow.DESCRIPTION.Trim();
                rb.AutoSize = true;
                rb.Tag = crow.CODING_SCHEME_KEY;
                rb.TextAlign = ContentAlignment.MiddleLeft;
                // Attached before Checked is set below, so selecting the default already raises
                // CheckedChanged.
                EventHelper.RegisterEvent(rb, "CheckedChanged", new EventHandler(rbCodingScheme_CheckedChanged));

                // Example: key 3 with active schemes 1, 3 and 5 checks scheme 3; with -1 scheme 1
                // is checked; a key matching no active scheme leaves none checked, and
                // GetSelectedCodeSchemeKey then returns -1.
                if (decDefaultSchemeFromConfigFile == crow.CODING_SCHEME_KEY)
                {
                    rb.Checked = true;
                    rb.Focus();
                }
                else if (decDefaultSchemeFromConfigFile == -1 && !bDefaultSchemeSet)
                {
                    rb.Checked = true;
                    bDefaultSchemeSet = true;
                }

                // Radio buttons sharing this panel are mutually exclusive, so checking one
                // unchecks the rest.
                flpCodingSchemes.Controls.Add(rb);
            }
        }

        private void GetSearchResults(uint nMinRow, uint nMaxRow)
        {
            flpSearchResults.Visible = false;
            ugbResults.Visible = false;

            lblErrorMessage.Visible = false;

            // Keeps only letters, digits, underscore, dot, plus, minus and double quote; the
            // result only decides whether anything searchable remains, e.g. "%%" becomes empty,
            // while the filter below is still built from the trimmed raw text.
            string strFilteredString = Regex.Replace(txtSearchText.Text.Trim(), "[^a-zA-Z0-9_.\\+\\-\"]+", "", RegexOptions.Compiled);
            // On either validation error the method ends with results hidden and the total, page
            // count and items unchanged.
            if (txtSearchText.Text.Trim() == string.Empty || txtSearchText.Text.Trim() == GUIIntercept.ApplyTranslation(INITIAL_SEARCH_TEXT))
            {
                lblErrorMessage.Text = GUIIntercept.ApplyTranslation("Search criteria cannot be empty");
                lblErrorMessage.Visible = true;
            }
            else if (strFilteredString == string.Empty)
            {
                lblErrorMessage.Text = GUIIntercept.ApplyTranslation("Special charecters are ignored. Search criteria cannot be empty");
                lblErrorMessage.Visible = true;
            }
            else
            {
                // -1 when no scheme is checked; passed on to the filter unchanged.
                var searchCodingSchemeKey = GetSelectedCodeSchemeKey();
                
                BaseBoolExpression expFilter = ICD10FilterHelper.GetExpression(txtSearchText.Text.Trim(), searchCodingSchemeKey);
                DataTable dtICDCodes = null;

                dtICDCodes = RISDataStore.getInstance().GetProcessedLookup(m_dsICDCodes.DataSetName, m_srtSort, expFilter, nMinRow, nMaxRow);
                // The fetch returns only the requested window; the overall match count read from
                // the returned table drives the page count and labels.
                m_nTotalResultsCount = PartialLookupExt.TotalLookupRows(dtICDCodes);

                // Clearing also removes the summary panel, so it is added back first to stay at
                // the top of the flow.
                List<Control> lstOldItems = new List<Control>();
                foreach (Control ctrl in flpSearchResults.Controls)
                {
                    if (ctrl is ICDSearchItemControl)
                    {
                        lstOldItems.Add(ctrl);
                    }
                }
                flpSearchResults.Controls.Clear();
                flpSearchResults.Controls.Add(pnlResultsSummary);
                foreach (Control ctrl in lstOldItems)
                {
                    ctrl.Dispose();
                }

                foreach (DataRow drow in dtICDCodes.Rows)
                {
                    ICDSearchItemControl ucSearchResult = new ICDSearchItemControl();

                    // Rows whose INDICATION_CODE_KEY is in the dictionary come back marked; rows
                    // lacking the column or a parsable key show unmarked.
                    decimal decKey = -1;
                    if (m_dctAddedCodes != null
                        && drow.Table.Columns.Contains("INDICATION_CODE_KEY")
                        && decimal.TryParse(drow["INDICATION_CODE_KEY"].ToString(), out decKey)
                        && m_dctAddedCodes.ContainsKey(decKey))
                    {
                        // Set before the ICDCodeAdded handler is attached, so restoring a mark
                        // never reaches ucSearchResult_ICDCodeAdded.
                        ucSearchResult.IsAdded = true;
                    }

                    ucSearchResult.DataSource = drow;
                    flpSearchResults.Controls.Add(ucSearchResult);
                    EventHelper.RegisterEvent(ucSearchResult, "ICDCodeAdded", new ICDSearchItemControl.ICDCodeAddedEventHandler(ucSearchResult_ICDCodeAdded));
                    // The Disposed handler detaches both handlers from the item.
                    EventHelper.RegisterEvent(ucSearchResult, "Disposed", new EventHandler(ucSearchResult_Disposed));
                }

                //Update results count and neccessary info
                UpdateResultsCount();
                // Recomputes m_decMaxPages, which the navigation handlers and the spinner check.
                UpdatePagesLabel();

                flpSearchResults.Visible = true;
                ugbResults.Visible = true;
            }
        }

        private void ucSearchResult_Disposed(object sender, EventArgs e)
        {
            if (sender is ICDSearchItemControl)
            {
                EventHelper.UnRegisterEvent(sender, "ICDCodeAdded", new ICDSearchItemControl.ICDCodeAddedEventHandler(ucSearchResult_ICDCodeAdded));
                EventHelper.UnRegisterEvent(sender, "Disposed", new EventHandler(ucSearchResult_Disposed));
            }
        }
        
        private void UpdateResultsCount()
        {
            // Example with 25 results on page 3: rows 21 to 30, MaxRow trimmed to 25; with 0
            // results on page 1 both ends become 0, giving "0-0 of 0".
            PageResultRange expPageCalc = GetPageResultsRange(m_nPageNumber);

            //Prevent viewing more than actually available.
            if (expPageCalc.MaxRow > m_nTotalResultsCount)
            {
                expPageCalc.MaxRow = m_nTotalResultsCount;
            }

            //Prevent the first row shown exceeding the total
            if (expPageCalc.MinRow > m_nTotalResultsCount)
            {
                expPageCalc.MinRow = m_nTotalResultsCount;
            }

            lblResultsCount.Text = string.Format(m_strResultsCountText, expPageCalc.MinRow.ToString(), expPageCalc.MaxRow.ToString(), m_nTotalResultsCount.ToString());
        }

        private void UpdatePagesLabel()
        {
            // Decimal division keeps the fraction for Ceiling: 25 results give 2.5 and so 3 pages,
            // 20 give 2, 0 give 0.
            m_decMaxPages = Math.Ceiling((decimal)m_nTotalResultsCount / RESULTS_PER_PAGE);
            lblPages.Text = string.Format(m_strPagesText, m_decMaxPages.ToString());
        }

        private void EnableDisablePaging()
        {
            // If either pagenumber with the results_per_row multiplication is out of range, disable
            if (GetPageResultsRange(m_nPageNumber + 1).MinRow > m_nTotalResultsCount)
            {
                btnNextPage.Enabled = false;
                btnLastPage.Enabled = false;
            }
            else
            {
                btnNextPage.Enabled = true;
                btnLastPage.Enabled = true;
            }
            // On page 1 this asks for page 0, whose MinRow GetPageResultsRange pulls down to 0, so
            // Previous and First are disabled.
            if (GetPageResultsRange(m_nPageNumber - 1).MinRow < 1)
            {
                btnPreviousPage.Enabled = false;
                btnFirstPage.Enabled = false;
            }
            else
            {
                btnPreviousPage.Enabled = true;
                btnFirstPage.Enabled = true;
            }
        }

        private PageResultRange GetPageResultsRange(uint nPageNumber)
        {
            PageResultRange expPageRange;
            // Page n covers rows (n-1)*10+1 to n*10, e.g. page 3 gives 21 to 30.
            expPageRange.MaxRow = nPageNumber * RESULTS_PER_PAGE;
            expPageRange.MinRow = expPageRange.MaxRow - RESULTS_PER_PAGE + 1;
            // For page 0, MaxRow 0 minus 10 wraps around in unsigned arithmetic, leaving MinRow
            // above MaxRow; it is pulled down to 0.
            if (expPageRange.MinRow > expPageRange.MaxRow)
            {
                expPageRange.MinRow = expPageRange.MaxRow;
            }
            return expPageRange;
        }

        private decimal GetSelectedCodeSchemeKey()
        {
            decimal decSelected = -1;
            // If several were checked the last one in the panel wins; with none checked -1 is
            // returned.
            foreach (Control ctrl in flpCodingSchemes.Controls)
            {
                if (ctrl is RadioButton)
                {
                    if (((RadioButton)ctrl).Checked)
                    {
                        decSelected = Convert.ToDecimal(ctrl.Tag);
                    }
                }
            }
            return decSelected;
        }
        #endregion

        #region Implemented from IPopupUserControl

        /// <summary>
        /// AcceptPopupClosing.
        /// Implemented for IPopupUserControl.
        /// </summary>
        /// <returns>bool: multi false if can't close, true if can be closed.</returns>
        public bool AcceptPopupClosing()
        {
            // The popup host is told it may close, except while a debugger is attached, when false
            // is returned.
            bool result = true;

            // for testing.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                result = false;
            }

            return result;
        }

        #endregion

        #region Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a fixed split layout with the scheme buttons and search box on top and the
        /// results group below; the results panel and group start hidden, and the spinner is
        /// limited to 1 through 1000000.
        /// </summary>
        private void InitializeComponent()
        {
            this.ugbSearch = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblSearchText = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.txtSearchText = new System.Windows.Forms.TextBox();
            this.lblErrorMessage = new System.Windows.Forms.Label();
            this.btnSearch = new System.Windows.Forms.Button();
            this.flpCodingSchemes = new System.Windows.Forms.FlowLayoutPanel();
            this.flpSearchResults = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlResultsSummary = new System.Windows.Forms.Panel();
            this.lblCurrPage = new System.Windows.Forms.Label();
            this.btnGoToPage = new System.Windows.Forms.Button();
            this.lblPages = new System.Windows.Forms.Label();
            this.btnFirstPage = new System.Windows.Forms.Button();
            this.btnLastPage = new System.Windows.Forms.Button();
            this.numPageNumber = new System.Windows.Forms.NumericUpDown();
            this.btnNextPage = new System.Windows.Forms.Button();
            this.btnPreviousPage = new System.Windows.Forms.Button();
            this.lblResultsCount = new System.Windows.Forms.Label();
            this.lblSearchResults = new System.Windows.Forms.Label();
            this.sptAll = new System.Windows.Forms.SplitContainer();
            this.ugbResults = new Infragistics.Win.Misc.UltraGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.ugbSearch)).BeginInit();
            this.ugbSearch.SuspendLayout();
            this.flpSearchResults.SuspendLayout();
            this.pnlResultsSummary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPageNumber)).BeginInit();
            this.sptAll.Panel1.SuspendLayout();
            this.sptAll.Panel2.SuspendLayout();
            this.sptAll.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugbResults)).BeginInit();
            this.ugbResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // ugbSearch
            // 
            this.ugbSearch.Controls.Add(this.lblSearchText);
            this.ugbSearch.Controls.Add(this.btnClose);
            this.ugbSearch.Controls.Add(this.txtSearchText);
            this.ugbSearch.Controls.Add(this.lblErrorMessage);
            this.ugbSearch.Controls.Add(this.btnSearch);
            this.ugbSearch.Location = new System.Drawing.Point(9, 38);
            this.ugbSearch.Name = "ugbSearch";
            this.ugbSearch.Size = new System.Drawing.Size(631, 77);
            this.ugbSearch.TabIndex = 4;
            // 
            // lblSearchText
            // 
            this.lblSearchText.AutoSize = true;
            this.lblSearchText.Location = new System.Drawing.Point(6, 19);
            this.lblSearchText.Name = "lblSearchText";
            this.lblSearchText.Size = new System.Drawing.Size(65, 13);
            this.lblSearchText.TabIndex = 0;
            this.lblSearchText.Text = "Search Text";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(550, 43);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // txtSearchText
            // 
            this.txtSearchText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.txtSearchText.ForeColor = System.Drawing.Color.DarkGray;
            this.txtSearchText.Location = new System.Drawing.Point(80, 16);
            this.txtSearchText.Name = "txtSearchText";
            this.txtSearchText.Size = new System.Drawing.Size(437, 20);
            this.txtSearchText.TabIndex = 1;
            this.txtSearchText.Text = "Codes free text search";
            this.txtSearchText.TextChanged += new System.EventHandler(this.txtSearchText_TextChanged);
            this.txtSearchText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtSearchText_KeyUp);
            this.txtSearchText.Leave += new System.EventHandler(this.txtSearchText_Leave);
            // 
            // lblErrorMessage
            // 
            this.lblErrorMessage.AutoSize = true;
            this.lblErrorMessage.Location = new System.Drawing.Point(77, 48);
            this.lblErrorMessage.Name = "lblErrorMessage";
            this.lblErrorMessage.Size = new System.Drawing.Size(75, 13);
            this.lblErrorMessage.TabIndex = 1;
            this.lblErrorMessage.Text = "Error Message";
            this.lblErrorMessage.Visible = false;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(550, 14);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 2;
            this.btnSearch.Text = "Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // flpCodingSchemes
            // 
            this.flpCodingSchemes.Location = new System.Drawing.Point(9, 8);
            this.flpCodingSchemes.Name = "flpCodingSchemes";
            this.flpCodingSchemes.Size = new System.Drawing.Size(631, 24);
            this.flpCodingSchemes.TabIndex = 2;
            // 
            // flpSearchResults
            // 
            this.flpSearchResults.Controls.Add(this.pnlResultsSummary);
            this.flpSearchResults.Location = new System.Drawing.Point(6, 1);
            this.flpSearchResults.Name = "flpSearchResults";
            this.flpSearchResults.Size = new System.Drawing.Size(617, 433);
            this.flpSearchResults.TabIndex = 3;
            this.flpSearchResults.Visible = false;
            // 
            // pnlResultsSummary
            // 
            this.pnlResultsSummary.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlResultsSummary.Controls.Add(this.lblCurrPage);
            this.pnlResultsSummary.Controls.Add(this.btnGoToPage);
            this.pnlResultsSummary.Controls.Add(this.lblPages);
            this.pnlResultsSummary.Controls.Add(this.btnFirstPage);
            this.pnlResultsSummary.Controls.Add(this.btnLastPage);
            this.pnlResultsSummary.Controls.Add(this.numPageNumber);
            this.pnlResultsSummary.Controls.Add(this.btnNextPage);
            this.pnlResultsSummary.Controls.Add(this.btnPreviousPage);
            this.pnlResultsSummary.Controls.Add(this.lblResultsCount);
            this.pnlResultsSummary.Controls.Add(this.lblSearchResults);
            this.pnlResultsSummary.Location = new System.Drawing.Point(3, 3);
            this.pnlResultsSummary.Name = "pnlResultsSummary";
            this.pnlResultsSummary.Size = new System.Drawing.Size(611, 39);
            this.pnlResultsSummary.TabIndex = 0;
            // 
            // lblCurrPage
            // 
            this.lblCurrPage.AutoSize = true;
            this.lblCurrPage.Location = new System.Drawing.Point(284, 14);
            this.lblCurrPage.Name = "lblCurrPage";
            this.lblCurrPage.Size = new System.Drawing.Size(32, 13);
            this.lblCurrPage.TabIndex = 9;
            this.lblCurrPage.Text = "Page";
            // 
            // btnGoToPage
            // 
            this.btnGoToPage.Location = new System.Drawing.Point(529, 9);
            this.btnGoToPage.Name = "btnGoToPage";
            this.btnGoToPage.Size = new System.Drawing.Size(75, 23);
            this.btnGoToPage.TabIndex = 8;
            this.btnGoToPage.Text = "Go to Page";
            this.btnGoToPage.UseVisualStyleBackColor = true;
            // 
            // lblPages
            // 
            this.lblPages.AutoSize = true;
            this.lblPages.Location = new System.Drawing.Point(390, 14);
            this.lblPages.Name = "lblPages";
            this.lblPages.Size = new System.Drawing.Size(53, 13);
            this.lblPages.TabIndex = 7;
            this.lblPages.Text = "(X Pages)";
            // 
            // btnFirstPage
            // 
            this.btnFirstPage.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.doubleleft;
            this.btnFirstPage.Location = new System.Drawing.Point(216, 9);
            this.btnFirstPage.Name = "btnFirstPage";
            this.btnFirstPage.Size = new System.Drawing.Size(28, 23);
            this.btnFirstPage.TabIndex = 6;
            this.btnFirstPage.UseVisualStyleBackColor = true;
            this.btnFirstPage.Click += new System.EventHandler(this.btnFirstPage_Click);
            // 
            // btnLastPage
            // 
            this.btnLastPage.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.doubleright;
            this.btnLastPage.Location = new System.Drawing.Point(356, 9);
            this.btnLastPage.Name = "btnLastPage";
            this.btnLastPage.Size = new System.Drawing.Size(28, 23);
            this.btnLastPage.TabIndex = 5;
            this.btnLastPage.UseVisualStyleBackColor = true;
            this.btnLastPage.Click += new System.EventHandler(this.btnLastPage_Click);
            // 
            // numPageNumber
            // 
            this.numPageNumber.InterceptArrowKeys = false;
            this.numPageNumber.Location = new System.Drawing.Point(475, 12);
            this.numPageNumber.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numPageNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPageNumber.Name = "numPageNumber";
            this.numPageNumber.Size = new System.Drawing.Size(48, 20);
            this.numPageNumber.TabIndex = 4;
            this.numPageNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPageNumber.ValueChanged += new System.EventHandler(this.numPageNumber_ValueChanged);
            // 
            // btnNextPage
            // 
            this.btnNextPage.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.right;
            this.btnNextPage.Location = new System.Drawing.Point(322, 9);
            this.btnNextPage.Name = "btnNextPage";
            this.btnNextPage.Size = new System.Drawing.Size(28, 23);
            this.btnNextPage.TabIndex = 3;
            this.btnNextPage.UseVisualStyleBackColor = true;
            this.btnNextPage.Click += new System.EventHandler(this.btnNextPage_Click);
            // 
            // btnPreviousPage
            // 
            this.btnPreviousPage.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.left;
            this.btnPreviousPage.Location = new System.Drawing.Point(250, 9);
            this.btnPreviousPage.Name = "btnPreviousPage";
            this.btnPreviousPage.Size = new System.Drawing.Size(28, 23);
            this.btnPreviousPage.TabIndex = 2;
            this.btnPreviousPage.UseVisualStyleBackColor = true;
            this.btnPreviousPage.Click += new System.EventHandler(this.btnPreviousPage_Click);
            // 
            // lblResultsCount
            // 
            this.lblResultsCount.AutoSize = true;
            this.lblResultsCount.Location = new System.Drawing.Point(89, 14);
            this.lblResultsCount.Name = "lblResultsCount";
            this.lblResultsCount.Size = new System.Drawing.Size(42, 13);
            this.lblResultsCount.TabIndex = 1;
            this.lblResultsCount.Text = "(X of Y)";
            // 
            // lblSearchResults
            // 
            this.lblSearchResults.AutoSize = true;
            this.lblSearchResults.Location = new System.Drawing.Point(4, 14);
            this.lblSearchResults.Name = "lblSearchResults";
            this.lblSearchResults.Size = new System.Drawing.Size(79, 13);
            this.lblSearchResults.TabIndex = 0;
            this.lblSearchResults.Text = "Search Results";
            // 
            // sptAll
            // 
            this.sptAll.IsSplitterFixed = true;
            this.sptAll.Location = new System.Drawing.Point(0, 0);
            this.sptAll.Name = "sptAll";
            this.sptAll.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // sptAll.Panel1
            // 
            this.sptAll.Panel1.Controls.Add(this.flpCodingSchemes);
            this.sptAll.Panel1.Controls.Add(this.ugbSearch);
            // 
            // sptAll.Panel2
            // 
            this.sptAll.Panel2.Controls.Add(this.ugbResults);
            this.sptAll.Size = new System.Drawing.Size(643, 567);
            this.sptAll.SplitterDistance = 114;
            this.sptAll.TabIndex = 4;
            // 
            // ugbResults
            // 
            this.ugbResults.Controls.Add(this.flpSearchResults);
            this.ugbResults.Location = new System.Drawing.Point(9, 2);
            this.ugbResults.Name = "ugbResults";
            this.ugbResults.Size = new System.Drawing.Size(631, 443);
            this.ugbResults.TabIndex = 5;
            this.ugbResults.Visible = false;
            // 
            // ICDSearchControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.sptAll);
            this.Name = "ICDSearchControl";
            this.Size = new System.Drawing.Size(650, 572);
            this.Load += new System.EventHandler(this.ICDSearchControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ugbSearch)).EndInit();
            this.ugbSearch.ResumeLayout(false);
            this.ugbSearch.PerformLayout();
            this.flpSearchResults.ResumeLayout(false);
            this.pnlResultsSummary.ResumeLayout(false);
            this.pnlResultsSummary.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPageNumber)).EndInit();
            this.sptAll.Panel1.ResumeLayout(false);
            this.sptAll.Panel2.ResumeLayout(false);
            this.sptAll.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugbResults)).EndInit();
            this.ugbResults.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Private Structs

        /// <summary>
        /// One-based, inclusive row numbers of a page's first and last row, as shown in the count
        /// label; callers subtract one from each before fetching.
        /// </summary>
        private struct PageResultRange
        {
            public uint MinRow;
            public uint MaxRow;
        }
        #endregion
    }
}
