/*
 * Binds one DEFAULT_VALUE row to an editor panel, choosing the row by the panel's position among
 * its parent's controls, matched against rows sorted by DEFAULT_VALUE_KEY. Edits in the boxes are
 * written straight back into that row. RefreshData reloads the boxes from the row and sets the
 * title and buttons. The add, delete and move buttons change rows or swap keys, then refresh the
 * sibling panels, so panel order and key order must stay in step. Defaults must be set, and the
 * panel must have a parent, before RefreshData or any edit runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors.Defaults {
  public class ConditionPanel : UserControl {
    private Infragistics.Win.Misc.UltraGroupBox gbxCondition;
    private TextBoxWithSpecialDoubleClick txtLHS;
    private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxCondition;
    private TextBoxWithSpecialDoubleClick txtValue;
    private TextBoxWithSpecialDoubleClick txtRHS;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TableLayoutPanel pnlCondition;
    private System.Windows.Forms.FlowLayoutPanel UpDownFlowLayout;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Panel pnlValueLabel;
    private System.Windows.Forms.FlowLayoutPanel pnlAddCondition;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton btnAddCondition;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.ToolStrip toolStrip2;
    private System.Windows.Forms.ToolStripButton btnDelete;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.ToolStripButton btnMoveUp;
    private System.Windows.Forms.ToolStripButton btnMoveDown;
    private StandardTextBoxContextMenu standardTextBoxContextMenu1;

    private IContainer components = null;

    /// <summary>
    /// Shared by every panel: RefreshData appends any unknown operator it loads, so later panels
    /// also offer it.
    /// </summary>
    static List<string> Conditions = new List<string> {
      "==",
      "!=",
      ">",
      "<",
      ">=",
      "<=",
      ".StartsWith"
    };

    public ConditionPanel() {
      this.InitializeComponent();

      foreach( var item in Conditions ) {
        if( item.Trim().Length > 0 ) this.cbxCondition.Items.Add( item );
      }

      // Sizes txtValue before the panel has a parent, so FixSize is skipped on this call.
      this.txtValue_TextChanged_1( null, null );

      // One menu instance serves all three boxes, so the Edit Value item inserted below appears on
      // each of them.
      this.txtValue.ContextMenu = new StandardTextBoxContextMenu();
      this.txtRHS.ContextMenu = this.txtValue.ContextMenu;
      this.txtLHS.ContextMenu = this.txtValue.ContextMenu;

      var mi = new System.Windows.Forms.MenuItem {
        Text = "Edit Value"
      };

      // Both inserts go to index 0, so the Edit Value item ends up above the separator.
      txtLHS.ContextMenu.MenuItems.Add( 0, new System.Windows.Forms.MenuItem { Text = "-" } );
      txtLHS.ContextMenu.MenuItems.Add( 0, mi );
      mi.Click += this.mi_Click;
    }

    /// <summary>
    /// Finds the box from the menu's SourceControl, so whichever box opened the menu is the one
    /// edited. The text goes back only on OK, and that fires TextChanged, which stores it in the
    /// row.
    /// </summary>
    private void mi_Click( object sender, EventArgs e ) {
      InsertItem me = new InsertItem {
        mDataWindow = this.mDataWindow
      };

      TextBox tb = null;

      if( sender is System.Windows.Forms.MenuItem ) {
        tb = (TextBox) ( (System.Windows.Forms.MenuItem) sender ).GetContextMenu().SourceControl;
      } else {
        tb = (TextBox) sender;
      }

      me.txtPreview.Text = tb.Text;
      me.txtPreview.Select( tb.SelectionStart, tb.SelectionLength );
      if( me.ShowDialog() == DialogResult.OK ) {
        tb.Text = me.txtPreview.Text;
      }

      if( me != null ) me.Dispose();
    }

    private void DoValidation() {
    }

    /// <summary>
    /// Handed to the InsertItem dialog and copied to panels created by Add Condition.
    /// </summary>
    public DataWindow mDataWindow = null;

    /// <summary>
    /// Hooked only in RefreshData's finally block; the designer wires only the resize handler. Row
    /// writes therefore begin after the first refresh.
    /// </summary>
    private void txtValue_TextChanged( object sender, EventArgs e ) {
      this.RowData.VALUE = this.txtValue.Text;
      DoValidation();
    }

    /// <summary>
    /// Needs Parent set; it reads the panel's current slot among its siblings.
    /// </summary>
    private int Index => this.Parent.Controls.IndexOf( this );

    public DefaultValuesDS Defaults = null;

    /// <summary>
    /// Sorts all current rows by key on each call and takes the Index-th; for example, keys 5, 2
    /// and 9 sort to 2, 5, 9, so index 1 gets key 5. It returns null when there are fewer rows than
    /// the index needs. DataTable.Select leaves out rows marked deleted.
    /// </summary>
    DefaultValuesDS.DEFAULT_VALUERow RowData {
      get {
        var rows = this.Defaults.DEFAULT_VALUE.Select( "", this.Defaults.DEFAULT_VALUE.DEFAULT_VALUE_KEYColumn.ColumnName );
        if( rows.Length <= Index ) return null;
        return (DefaultValuesDS.DEFAULT_VALUERow) rows[ Index ];
      }
    }

    /// <summary>
    /// Also hooked to TextChanged in RefreshData, so a typed operator is stored as well as a picked
    /// one.
    /// </summary>
    private void cbxCondition_SelectedIndexChanged( object sender, EventArgs e ) {
      this.RowData.OPERATOR = this.cbxCondition.Text;
      DoValidation();
    }

    private void txtRHS_TextChanged( object sender, EventArgs e ) {
      this.RowData.RHS = this.txtRHS.Text;
      DoValidation();
    }

    private void txtLHS_TextChanged( object sender, EventArgs e ) {
      this.RowData.LHS = this.txtLHS.Text;
      DoValidation();
    }

    /// <summary>
    /// Handlers are detached first so that loading the boxes does not write back into the row.
    /// Returns true when the branch has no condition, and false otherwise.
    /// </summary>
    public bool RefreshData() {
      this.txtLHS.TextChanged -= txtLHS_TextChanged;
      this.txtRHS.TextChanged -= txtRHS_TextChanged;
      this.cbxCondition.SelectedIndexChanged -= cbxCondition_SelectedIndexChanged;
      this.cbxCondition.TextChanged -= cbxCondition_SelectedIndexChanged;
      this.txtValue.TextChanged -= txtValue_TextChanged;


      if( Index == 0 ) {
        this.gbxCondition.Text = "Default";
      } else {
        this.gbxCondition.Text = "Else ({0})";
      }

      // Index 2 gives "Else (2)"; "Default" has no placeholder and is unchanged.
      this.gbxCondition.Text = string.Format( gbxCondition.Text, Index );

      try {
        var row = this.RowData;

        if( row == null ) {
          this.Defaults.DEFAULT_VALUE.AddDEFAULT_VALUERow( this.Defaults.DEFAULT_VALUE.NewDEFAULT_VALUERow() );
          row = this.RowData;
        }

        // Null columns become empty strings so the Trim and Length calls below cannot fail.
        if( row.IsLHSNull() ) row.LHS = "";
        if( row.IsRHSNull() ) row.RHS = "";

        if( row.IsOPERATORNull() ) row.OPERATOR = "";
        if( row.IsVALUENull() ) row.VALUE = "";

        this.txtRHS.Text = row.RHS;
        this.txtLHS.Text = row.LHS;

        this.cbxCondition.Text = row.OPERATOR;


        var Condition = row.OPERATOR.Trim();
        if( !Conditions.Contains( Condition ) ) {
          Conditions.Add( Condition );
          this.cbxCondition.Items.Add( Condition );
        }

        this.cbxCondition.SelectedItem = Condition;

        this.txtValue.Text = row.VALUE;

        // The Tag marks that the shrink has already been done, so repeated refreshes never
        // subtract the height twice.
        if( this.txtRHS.Text.Length == 0 && this.txtLHS.Text.Length == 0 && this.cbxCondition.Text.Length == 0 ) {
          if( this.pnlCondition.Tag == null ) {
            this.pnlCondition.Visible = false;
            this.Size = new Size( this.Size.Width, this.Size.Height - this.pnlCondition.Size.Height );
          }

          this.pnlCondition.Tag = "not null";
          return true;
        }

        this.pnlCondition.Visible = true;
        // Hides Add Condition on every panel that has a condition.
        this.toolStrip1.Visible = false;

        if( Index == 0 ) {
          this.btnMoveUp.Enabled = false;
        } else {
          this.btnMoveUp.Enabled = true;
        }

        var rows = this.Defaults.DEFAULT_VALUE.Select( "", this.Defaults.DEFAULT_VALUE.DEFAULT_VALUE_KEYColumn.ColumnName );
        // With 4 rows, moving down is enabled only for indices 0 and 1, so no row swaps into the
        // last position.
        if( Index < rows.Length - 2 ) {
          this.btnMoveDown.Enabled = true;
        } else {
          this.btnMoveDown.Enabled = false;
        }


        return false;
      } finally {
        this.txtLHS.TextChanged += txtLHS_TextChanged;
        this.txtRHS.TextChanged += txtRHS_TextChanged;
        this.cbxCondition.SelectedIndexChanged += cbxCondition_SelectedIndexChanged;
        this.cbxCondition.TextChanged += cbxCondition_SelectedIndexChanged;
        this.txtValue.TextChanged += txtValue_TextChanged;
      }
    }

    /// <summary>
    /// The two rows swap keys, so the new row sorts into this panel's slot and this row sorts after
    /// it.
    /// </summary>
    private void btnAddCondition_Click( object sender, EventArgs e ) {
      var newRow = this.Defaults.DEFAULT_VALUE.NewDEFAULT_VALUERow();
      var myRow = this.RowData;

      int temp = myRow.DEFAULT_VALUE_KEY;
      myRow.DEFAULT_VALUE_KEY = newRow.DEFAULT_VALUE_KEY;
      newRow.DEFAULT_VALUE_KEY = temp;

      newRow.OPERATOR = "==";

      this.Defaults.DEFAULT_VALUE.AddDEFAULT_VALUERow( newRow );

      this.TabIndex = 0;
      var cp = new ConditionPanel {
        mDataWindow = this.mDataWindow,
        Defaults = this.Defaults
      };
      // The new panel is added last, then this panel is moved last, so the new panel takes this
      // panel's old slot to match the key swap. The refresh then binds it to the new row, whose
      // "==" operator shows the condition fields.
      this.Parent.Controls.Add( cp );
      this.Parent.Controls.SetChildIndex( this, this.Parent.Controls.Count - 1 );
      cp.Size = new Size( this.Size.Width, cp.Size.Height );
      this.TabIndex = 1000;

      foreach( ConditionPanel c in this.Parent.Controls ) {
        c.RefreshData();
      }
    }

    /// <summary>
    /// Delete marks the row, so Select drops it and each remaining panel binds by its new index.
    /// Parent is saved first because removal clears it.
    /// </summary>
    private void btnDelete_Click( object sender, EventArgs e ) {
      this.RowData.Delete();

      var Parent = this.Parent;

      this.Parent.Controls.Remove( this );
      this.Dispose();

      foreach( ConditionPanel c in Parent.Controls ) {
        c.RefreshData();
      }

      ( (ConditonalSet) Parent.Parent ).FixSize();
    }

    private void btnMoveUp_Click( object sender, EventArgs e ) {
      var rows = this.Defaults.DEFAULT_VALUE.Select( "", this.Defaults.DEFAULT_VALUE.DEFAULT_VALUE_KEYColumn.ColumnName );

      SwapKeys( (DefaultValuesDS.DEFAULT_VALUERow) rows[ Index ], (DefaultValuesDS.DEFAULT_VALUERow) rows[ Index - 1 ] );

      ( (ConditionPanel) Parent.Controls[ Index - 1 ] ).RefreshData();
      RefreshData();
    }

    /// <summary>
    /// Parking the first row at -1 means the two rows never hold the same key at once, which would
    /// fail if the key column is unique.
    /// </summary>
    private void SwapKeys( DefaultValuesDS.DEFAULT_VALUERow dEFAULT_VALUERow, DefaultValuesDS.DEFAULT_VALUERow dEFAULT_VALUERow_2 ) {
      int oldKey = dEFAULT_VALUERow.DEFAULT_VALUE_KEY;
      int newKey = dEFAULT_VALUERow_2.DEFAULT_VALUE_KEY;

      dEFAULT_VALUERow.DEFAULT_VALUE_KEY = -1;

      dEFAULT_VALUERow_2.DEFAULT_VALUE_KEY = oldKey;

      dEFAULT_VALUERow.DEFAULT_VALUE_KEY = newKey;
    }

    /// <summary>
    /// Swaps keys with the row below; both panels are refreshed so they reload their swapped rows.
    /// </summary>
    private void btnMoveDown_Click( object sender, EventArgs e ) {
      var rows = this.Defaults.DEFAULT_VALUE.Select( "", this.Defaults.DEFAULT_VALUE.DEFAULT_VALUE_KEYColumn.ColumnName );

      SwapKeys( (DefaultValuesDS.DEFAULT_VALUERow) rows[ Index ], (DefaultValuesDS.DEFAULT_VALUERow) rows[ Index + 1 ] );

      ( (ConditionPanel) Parent.Controls[ Index + 1 ] ).RefreshData();
      RefreshData();
    }

    /// <summary>
    /// Keeps each child 10 px narrower than the flow panel.
    /// </summary>
    private void UpDownFlowLayout_SizeChanged( object sender, EventArgs e ) {
      foreach( Control c in this.UpDownFlowLayout.Controls ) {
        c.Size = new Size( this.UpDownFlowLayout.Size.Width - 10, c.Size.Height );
      }
    }

    /// <summary>
    /// Height is 20 px for one line plus 13 px for each extra line: 3 lines gives 46, so a box of
    /// 20 px grows by 26 px and the panel grows with it. An empty box counts as one line.
    /// </summary>
    private void txtValue_TextChanged_1( object sender, EventArgs e ) {
      var lines = this.txtValue.Lines.Length;

      if( lines == 0 ) {
        lines = 1;
      }

      var height = ( lines - 1 ) * 13 + 20;

      if( txtValue.Height != height ) {
        txtValue.WordWrap = false;
        var heightDiff = txtValue.Height - height;
        this.Size = new Size( this.Size.Width, this.Size.Height - heightDiff );
        txtValue.Size = new Size( txtValue.Size.Width, height );
      }

      if( this.Parent != null ) ( (ConditonalSet) Parent.Parent ).FixSize();
    }

    private void txtLHS_MouseDoubleClick( object sender, MouseEventArgs e ) {

    }

    protected override void Dispose( bool disposing ) {
      if( disposing && components != null ) {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// All sizes stay in pixels because AutoScaleMode is None, which the fixed 13 and 20 px sizing
    /// in the resize handler relies on.
    /// </summary>
    private void InitializeComponent() {
      var resources = new ComponentResourceManager( typeof( ConditionPanel ) );
      this.gbxCondition = new Infragistics.Win.Misc.UltraGroupBox();
      this.UpDownFlowLayout = new System.Windows.Forms.FlowLayoutPanel();
      this.pnlCondition = new System.Windows.Forms.TableLayoutPanel();
      this.panel3 = new System.Windows.Forms.Panel();
      this.label4 = new System.Windows.Forms.Label();
      this.panel2 = new System.Windows.Forms.Panel();
      this.toolStrip2 = new System.Windows.Forms.ToolStrip();
      this.btnMoveUp = new System.Windows.Forms.ToolStripButton();
      this.btnMoveDown = new System.Windows.Forms.ToolStripButton();
      this.btnDelete = new System.Windows.Forms.ToolStripButton();
      this.txtLHS = new TextBoxWithSpecialDoubleClick();
      this.cbxCondition = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
      this.label2 = new System.Windows.Forms.Label();
      this.txtRHS = new TextBoxWithSpecialDoubleClick();
      this.label3 = new System.Windows.Forms.Label();
      this.pnlValueLabel = new System.Windows.Forms.Panel();
      this.pnlAddCondition = new System.Windows.Forms.FlowLayoutPanel();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.btnAddCondition = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.label1 = new System.Windows.Forms.Label();
      this.txtValue = new TextBoxWithSpecialDoubleClick();
      this.standardTextBoxContextMenu1 = new StandardTextBoxContextMenu();
      ( (ISupportInitialize) this.gbxCondition ).BeginInit();
      this.gbxCondition.SuspendLayout();
      this.UpDownFlowLayout.SuspendLayout();
      this.pnlCondition.SuspendLayout();
      this.panel3.SuspendLayout();
      this.panel2.SuspendLayout();
      this.toolStrip2.SuspendLayout();
      this.pnlValueLabel.SuspendLayout();
      this.pnlAddCondition.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      this.SuspendLayout();
      //
      // gbxCondition
      //
      this.gbxCondition.Controls.Add( this.UpDownFlowLayout );
      this.gbxCondition.Dock = DockStyle.Fill;
      this.gbxCondition.Location = new Point( 0, 0 );
      this.gbxCondition.Margin = new Padding( 3, 1, 3, 1 );
      this.gbxCondition.Name = "gbxCondition";
      this.gbxCondition.Size = new Size( 529, 107 );
      this.gbxCondition.TabIndex = 0;
      this.gbxCondition.Text = "Default";
      this.gbxCondition.UseAppStyling = false;
      this.gbxCondition.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2000;
      //
      // UpDownFlowLayout
      //
      this.UpDownFlowLayout.Controls.Add( this.pnlCondition );
      this.UpDownFlowLayout.Controls.Add( this.pnlValueLabel );
      this.UpDownFlowLayout.Controls.Add( this.txtValue );
      this.UpDownFlowLayout.Dock = DockStyle.Fill;
      this.UpDownFlowLayout.FlowDirection = FlowDirection.TopDown;
      this.UpDownFlowLayout.Location = new Point( 3, 16 );
      this.UpDownFlowLayout.Margin = new Padding( 0 );
      this.UpDownFlowLayout.Name = "UpDownFlowLayout";
      this.UpDownFlowLayout.Size = new Size( 523, 88 );
      this.UpDownFlowLayout.TabIndex = 7;
      this.UpDownFlowLayout.SizeChanged += this.UpDownFlowLayout_SizeChanged;
      //
      // pnlCondition
      //
      this.pnlCondition.BackColor = Color.Transparent;
      this.pnlCondition.ColumnCount = 3;
      this.pnlCondition.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 50F ) );
      this.pnlCondition.ColumnStyles.Add( new ColumnStyle( SizeType.Absolute, 98F ) );
      this.pnlCondition.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 50F ) );
      this.pnlCondition.Controls.Add( this.panel3, 2, 0 );
      this.pnlCondition.Controls.Add( this.txtLHS, 0, 1 );
      this.pnlCondition.Controls.Add( this.cbxCondition, 1, 1 );
      this.pnlCondition.Controls.Add( this.label2, 0, 0 );
      this.pnlCondition.Controls.Add( this.txtRHS, 2, 1 );
      this.pnlCondition.Controls.Add( this.label3, 1, 0 );
      this.pnlCondition.Dock = DockStyle.Left;
      this.pnlCondition.Location = new Point( 0, 0 );
      this.pnlCondition.Margin = new Padding( 0 );
      this.pnlCondition.Name = "pnlCondition";
      this.pnlCondition.RowCount = 2;
      this.pnlCondition.RowStyles.Add( new RowStyle( SizeType.Percent, 100F ) );
      this.pnlCondition.RowStyles.Add( new RowStyle( SizeType.Absolute, 23F ) );
      this.pnlCondition.Size = new Size( 516, 45 );
      this.pnlCondition.TabIndex = 0;
      //
      // panel3
      //
      this.panel3.Controls.Add( this.label4 );
      this.panel3.Controls.Add( this.panel2 );
      this.panel3.Dock = DockStyle.Fill;
      this.panel3.Location = new Point( 307, 0 );
      this.panel3.Margin = new Padding( 0 );
      this.panel3.Name = "panel3";
      this.panel3.Size = new Size( 209, 22 );
      this.panel3.TabIndex = 9;
      //
      // label4
      //
      this.label4.AutoSize = true;
      this.label4.Location = new Point( 3, 9 );
      this.label4.Name = "label4";
      this.label4.Size = new Size( 85, 13 );
      this.label4.TabIndex = 10;
      this.label4.Text = "Right Hand Side";
      //
      // panel2
      //
      this.panel2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.panel2.Controls.Add( this.toolStrip2 );
      this.panel2.Location = new Point( 133, 3 );
      this.panel2.Margin = new Padding( 0 );
      this.panel2.Name = "panel2";
      this.panel2.Size = new Size( 73, 21 );
      this.panel2.TabIndex = 8;
      //
      // toolStrip2
      //
      this.toolStrip2.CanOverflow = false;
      this.toolStrip2.GripMargin = new Padding( 0 );
      this.toolStrip2.GripStyle = ToolStripGripStyle.Hidden;
      this.toolStrip2.Items.AddRange( new ToolStripItem[] { this.btnMoveUp, this.btnMoveDown, this.btnDelete } );
      this.toolStrip2.LayoutStyle = ToolStripLayoutStyle.Flow;
      this.toolStrip2.Location = new Point( 0, 0 );
      this.toolStrip2.Name = "toolStrip2";
      this.toolStrip2.Size = new Size( 73, 23 );
      this.toolStrip2.TabIndex = 0;
      this.toolStrip2.Text = "toolStrip2";
      //
      // btnMoveUp
      //
      this.btnMoveUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.btnMoveUp.Image = (Image) resources.GetObject( "btnMoveUp.Image" );
      this.btnMoveUp.ImageTransparentColor = Color.Magenta;
      this.btnMoveUp.Name = "btnMoveUp";
      this.btnMoveUp.Size = new Size( 23, 20 );
      this.btnMoveUp.Text = "toolStripButton3";
      this.btnMoveUp.ToolTipText = "Moves this section up";
      this.btnMoveUp.Click += this.btnMoveUp_Click;
      //
      // btnMoveDown
      //
      this.btnMoveDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.btnMoveDown.Image = (Image) resources.GetObject( "btnMoveDown.Image" );
      this.btnMoveDown.ImageTransparentColor = Color.Magenta;
      this.btnMoveDown.Name = "btnMoveDown";
      this.btnMoveDown.Size = new Size( 23, 20 );
      this.btnMoveDown.Text = "toolStripButton4";
      this.btnMoveDown.ToolTipText = "Moves this section down";
      this.btnMoveDown.Click += this.btnMoveDown_Click;
      //
      // btnDelete
      //
      this.btnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.btnDelete.Image = Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.red;
      this.btnDelete.ImageTransparentColor = Color.Magenta;
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Size = new Size( 23, 20 );
      this.btnDelete.Text = "toolStripButton2";
      this.btnDelete.ToolTipText = "Deletes this section down";
      this.btnDelete.Click += this.btnDelete_Click;
      //
      // txtLHS
      //
      this.txtLHS.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.txtLHS.Location = new Point( 3, 23 );
      this.txtLHS.Margin = new Padding( 3, 1, 3, 1 );
      this.txtLHS.Name = "txtLHS";
      this.txtLHS.Size = new Size( 203, 20 );
      this.txtLHS.TabIndex = 1;
      this.txtLHS.MouseDoubleClick += this.txtLHS_MouseDoubleClick;
      //
      // cbxCondition
      //
      this.cbxCondition.FormattingEnabled = true;
      this.cbxCondition.Location = new Point( 211, 23 );
      this.cbxCondition.Margin = new Padding( 2, 1, 1, 1 );
      this.cbxCondition.Name = "cbxCondition";
      this.cbxCondition.Size = new Size( 94, 21 );
      this.cbxCondition.TabIndex = 2;
      //
      // label2
      //
      this.label2.AutoSize = true;
      this.label2.Dock = DockStyle.Bottom;
      this.label2.Location = new Point( 3, 9 );
      this.label2.Name = "label2";
      this.label2.Size = new Size( 203, 13 );
      this.label2.TabIndex = 0;
      this.label2.Text = "Left Hand Side";
      //
      // txtRHS
      //
      this.txtRHS.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.txtRHS.Location = new Point( 310, 23 );
      this.txtRHS.Margin = new Padding( 3, 1, 3, 1 );
      this.txtRHS.Name = "txtRHS";
      this.txtRHS.Size = new Size( 203, 20 );
      this.txtRHS.TabIndex = 3;
      this.txtRHS.MouseDoubleClick += this.txtLHS_MouseDoubleClick;
      //
      // label3
      //
      this.label3.AutoSize = true;
      this.label3.Dock = DockStyle.Bottom;
      this.label3.Location = new Point( 212, 9 );
      this.label3.Name = "label3";
      this.label3.Size = new Size( 92, 13 );
      this.label3.TabIndex = 9;
      this.label3.Text = "Condition";
      //
      // pnlValueLabel
      //
      this.pnlValueLabel.Controls.Add( this.pnlAddCondition );
      this.pnlValueLabel.Controls.Add( this.label1 );
      this.pnlValueLabel.Location = new Point( 0, 45 );
      this.pnlValueLabel.Margin = new Padding( 0 );
      this.pnlValueLabel.Name = "pnlValueLabel";
      this.pnlValueLabel.Size = new Size( 516, 18 );
      this.pnlValueLabel.TabIndex = 7;
      //
      // pnlAddCondition
      //
      this.pnlAddCondition.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.pnlAddCondition.Controls.Add( this.toolStrip1 );
      this.pnlAddCondition.FlowDirection = FlowDirection.RightToLeft;
      this.pnlAddCondition.Location = new Point( 292, 0 );
      this.pnlAddCondition.Margin = new Padding( 0 );
      this.pnlAddCondition.Name = "pnlAddCondition";
      this.pnlAddCondition.Size = new Size( 221, 22 );
      this.pnlAddCondition.TabIndex = 7;
      //
      // toolStrip1
      //
      this.toolStrip1.CanOverflow = false;
      this.pnlAddCondition.SetFlowBreak( this.toolStrip1, true );
      this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
      this.toolStrip1.Items.AddRange( new ToolStripItem[] { this.btnAddCondition, this.toolStripSeparator1 } );
      this.toolStrip1.LayoutStyle = ToolStripLayoutStyle.Flow;
      this.toolStrip1.Location = new Point( 136, 0 );
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new Size( 85, 23 );
      this.toolStrip1.TabIndex = 0;
      this.toolStrip1.Text = "toolStrip1";
      //
      // btnAddCondition
      //
      this.btnAddCondition.DisplayStyle = ToolStripItemDisplayStyle.Text;
      this.btnAddCondition.Image = (Image) resources.GetObject( "btnAddCondition.Image" );
      this.btnAddCondition.ImageTransparentColor = Color.Magenta;
      this.btnAddCondition.Name = "btnAddCondition";
      this.btnAddCondition.Size = new Size( 78, 17 );
      this.btnAddCondition.Text = "Add Condition";
      this.btnAddCondition.Click += this.btnAddCondition_Click;
      //
      // toolStripSeparator1
      //
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new Size( 6, 23 );
      //
      // label1
      //
      this.label1.AutoSize = true;
      this.label1.BackColor = Color.Transparent;
      this.label1.Location = new Point( 3, 5 );
      this.label1.Name = "label1";
      this.label1.Size = new Size( 34, 13 );
      this.label1.TabIndex = 6;
      this.label1.Text = "Value";
      //
      // txtValue
      //
      this.txtValue.AcceptsReturn = true;
      this.txtValue.Location = new Point( 3, 64 );
      this.txtValue.Margin = new Padding( 3, 1, 3, 1 );
      this.txtValue.Multiline = true;
      this.txtValue.Name = "txtValue";
      this.txtValue.Size = new Size( 513, 20 );
      this.txtValue.TabIndex = 1;
      this.txtValue.TextChanged += this.txtValue_TextChanged_1;
      this.txtValue.MouseDoubleClick += this.txtLHS_MouseDoubleClick;
      //
      // ConditionPanel
      //
      this.AutoScaleDimensions = new SizeF( 6F, 13F );
      this.AutoScaleMode = AutoScaleMode.None;
      this.Controls.Add( this.gbxCondition );
      this.Name = "ConditionPanel";
      this.Size = new Size( 529, 107 );
      ( (ISupportInitialize) this.gbxCondition ).EndInit();
      this.gbxCondition.ResumeLayout( false );
      this.UpDownFlowLayout.ResumeLayout( false );
      this.UpDownFlowLayout.PerformLayout();
      this.pnlCondition.ResumeLayout( false );
      this.pnlCondition.PerformLayout();
      this.panel3.ResumeLayout( false );
      this.panel3.PerformLayout();
      this.panel2.ResumeLayout( false );
      this.panel2.PerformLayout();
      this.toolStrip2.ResumeLayout( false );
      this.toolStrip2.PerformLayout();
      this.pnlValueLabel.ResumeLayout( false );
      this.pnlValueLabel.PerformLayout();
      this.pnlAddCondition.ResumeLayout( false );
      this.pnlAddCondition.PerformLayout();
      this.toolStrip1.ResumeLayout( false );
      this.toolStrip1.PerformLayout();
      this.ResumeLayout( false );
    }
  }
}
