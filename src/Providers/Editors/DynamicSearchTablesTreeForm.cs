/*
 * Shows a fixed-size dialog that hosts the table tree control, opens it on the path it is given,
 * and hands back the chosen path and its one-to-many flag through two public fields. OK and a
 * double-click on a tree node both run the same handler, which copies the selection and closes.
 * Close leaves both fields at their starting values, so callers read them after ShowDialog
 * returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    public class DynamicSearchTablesTreeForm : Form
    {
        #region Private Member
        private DynamicSearchTablesTreeControl dynamicSearchTablesTreeControl1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnClosed;
        private System.ComponentModel.IContainer components = null;
        #endregion //Private Member
        #region public member
        /// <summary>
        /// This text stays in place whenever the dialog closes without OK or a node double-click,
        /// and the editor compares against exactly this text to detect that nothing was picked.
        /// </summary>
        public string Value = "unchanged";
        public bool One2NRelation = true;
        #endregion //public member

        #region Constructor
        public DynamicSearchTablesTreeForm(string treePath)
        {
            InitializeComponent();
            // This must come after InitializeComponent, which creates the tree control.
            dynamicSearchTablesTreeControl1.BuildDynamicSearchTreePath(treePath);
            // Routes a node double-click to the OK handler, so it confirms the selection just as
            // OK does.
            dynamicSearchTablesTreeControl1.OnNodeMouseDoubleClick += new System.EventHandler(this.btnOK_Click);
            // apply translation
            this.btnClosed.Text = r2Common.ControlIntercept.GUIIntercept.ApplyTranslation(this.btnClosed.Text);
            this.btnOK.Text = r2Common.ControlIntercept.GUIIntercept.ApplyTranslation(this.btnOK.Text);
        }
        #endregion // Constructor

        #region Events

        private void btnOK_Click(object sender, EventArgs e)
        {
            Value = dynamicSearchTablesTreeControl1.GetSelectedNodePath();
            One2NRelation = dynamicSearchTablesTreeControl1.One2NRelation;
            // Removing a new delegate for the same method and target detaches the earlier
            // subscription, because delegates compare by target and method.
            dynamicSearchTablesTreeControl1.OnNodeMouseDoubleClick -= new System.EventHandler(this.btnOK_Click);
            Close();
        }
        private void btnClosed_Click(object sender, EventArgs e)
        {
            dynamicSearchTablesTreeControl1.OnNodeMouseDoubleClick -= new System.EventHandler(this.btnOK_Click);
            Close();
        }
        #endregion // Events

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dynamicSearchTablesTreeControl1 = new DynamicSearchTablesTreeControl();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnClosed = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // dynamicSearchTablesTreeControl1
            // 
            this.dynamicSearchTablesTreeControl1.Location = new System.Drawing.Point(-3, 1);
            this.dynamicSearchTablesTreeControl1.Name = "dynamicSearchTablesTreeControl1";
            this.dynamicSearchTablesTreeControl1.Size = new System.Drawing.Size(390, 500);
            this.dynamicSearchTablesTreeControl1.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.AccessibleName = "";
            this.btnOK.Location = new System.Drawing.Point(253, 527);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(59, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnClosed
            // 
            this.btnClosed.AccessibleName = "";
            this.btnClosed.Location = new System.Drawing.Point(318, 527);
            this.btnClosed.Name = "btnClosed";
            this.btnClosed.Size = new System.Drawing.Size(59, 23);
            this.btnClosed.TabIndex = 3;
            this.btnClosed.Text = "Close";
            this.btnClosed.UseVisualStyleBackColor = true;
            this.btnClosed.Click += new System.EventHandler(this.btnClosed_Click);
            // 
            // DynamicSearchTablesTreeForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(384, 562);
            this.Controls.Add(this.btnClosed);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dynamicSearchTablesTreeControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "DynamicSearchTablesTreeForm";
            this.Text = "Dynamic Search Path";
            this.ResumeLayout(false);
        }

        #endregion // Designer
    }
}
