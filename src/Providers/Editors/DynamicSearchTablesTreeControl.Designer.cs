using System.ComponentModel;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using System.Drawing;
namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    public partial class DynamicSearchTablesTreeControl
    {
        // Required designer variable.
        private IContainer components = null;
        // Events
        public event System.EventHandler OnNodeMouseDoubleClick;
        private System.Windows.Forms.TreeView treeView1;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(390, 500);
            this.treeView1.TabIndex = 0;
            // 
            // DynamicSearchTablesTreeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeView1);
            this.Name = "DynamicSearchTablesTreeControl";
            this.Size = new System.Drawing.Size(390, 500);
            this.ResumeLayout(false);
            treeView1.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeView1_NodeMouseDoubleClick);
        }
        #endregion

    }
}
