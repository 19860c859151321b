namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    partial class LookUpColumn
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LookUpColumn));
            this.comboBoxLookUpColumns = new System.Windows.Forms.ComboBox();
            this.comboBoxDataSets = new System.Windows.Forms.ComboBox();
            this.comboBoxExpandedTable = new System.Windows.Forms.ComboBox();
            this.comboBoxColumeToAdd = new System.Windows.Forms.ComboBox();
            this.txtColumnCaption = new System.Windows.Forms.TextBox();
            this.comboBoxForeignKey = new System.Windows.Forms.ComboBox();
            this.comboBoxCoulmnType = new System.Windows.Forms.ComboBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxLookUpColumns
            // 
            this.comboBoxLookUpColumns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLookUpColumns.FormattingEnabled = true;
            this.comboBoxLookUpColumns.Location = new System.Drawing.Point(224, 3);
            this.comboBoxLookUpColumns.Name = "comboBoxLookUpColumns";
            this.comboBoxLookUpColumns.Size = new System.Drawing.Size(177, 21);
            this.comboBoxLookUpColumns.TabIndex = 1;
            this.comboBoxLookUpColumns.SelectedIndexChanged += new System.EventHandler(this.comboBoxLookUpColumns_SelectedIndexChanged);
            // 
            // comboBoxDataSets
            // 
            this.comboBoxDataSets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataSets.FormattingEnabled = true;
            this.comboBoxDataSets.Location = new System.Drawing.Point(590, 3);
            this.comboBoxDataSets.Name = "comboBoxDataSets";
            this.comboBoxDataSets.Size = new System.Drawing.Size(177, 21);
            this.comboBoxDataSets.TabIndex = 3;
            this.comboBoxDataSets.SelectedIndexChanged += new System.EventHandler(this.comboBoxDataSets_SelectedIndexChanged);
            // 
            // comboBoxExpandedTable
            // 
            this.comboBoxExpandedTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExpandedTable.FormattingEnabled = true;
            this.comboBoxExpandedTable.Location = new System.Drawing.Point(773, 3);
            this.comboBoxExpandedTable.Name = "comboBoxExpandedTable";
            this.comboBoxExpandedTable.Size = new System.Drawing.Size(177, 21);
            this.comboBoxExpandedTable.TabIndex = 4;
            this.comboBoxExpandedTable.SelectedIndexChanged += new System.EventHandler(this.comboBoxExpandedTable_SelectedIndexChanged);
            // 
            // comboBoxColumeToAdd
            // 
            this.comboBoxColumeToAdd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxColumeToAdd.FormattingEnabled = true;
            this.comboBoxColumeToAdd.Location = new System.Drawing.Point(1139, 3);
            this.comboBoxColumeToAdd.Name = "comboBoxColumeToAdd";
            this.comboBoxColumeToAdd.Size = new System.Drawing.Size(177, 21);
            this.comboBoxColumeToAdd.TabIndex = 6;
            // 
            // txtColumnCaption
            // 
            this.txtColumnCaption.Location = new System.Drawing.Point(41, 4);
            this.txtColumnCaption.Name = "txtColumnCaption";
            this.txtColumnCaption.Size = new System.Drawing.Size(177, 20);
            this.txtColumnCaption.TabIndex = 0;
            this.txtColumnCaption.TextChanged += new System.EventHandler(this.txtColumnCaption_TextChanged);
            // 
            // comboBoxForeignKey
            // 
            this.comboBoxForeignKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxForeignKey.FormattingEnabled = true;
            this.comboBoxForeignKey.Location = new System.Drawing.Point(956, 3);
            this.comboBoxForeignKey.Name = "comboBoxForeignKey";
            this.comboBoxForeignKey.Size = new System.Drawing.Size(177, 21);
            this.comboBoxForeignKey.TabIndex = 5;
            // 
            // comboBoxCoulmnType
            // 
            this.comboBoxCoulmnType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCoulmnType.FormattingEnabled = true;
            this.comboBoxCoulmnType.Items.AddRange(new object[] {
            "Original Data",
            "Lookup"});
            this.comboBoxCoulmnType.Location = new System.Drawing.Point(407, 3);
            this.comboBoxCoulmnType.Name = "comboBoxCoulmnType";
            this.comboBoxCoulmnType.Size = new System.Drawing.Size(177, 21);
            this.comboBoxCoulmnType.TabIndex = 2;
            this.comboBoxCoulmnType.SelectedIndexChanged += new System.EventHandler(this.comboBoxCoulmnType_SelectedIndexChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            this.errorProvider.RightToLeft = true;
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("btnMoveDown.Image")));
            this.btnMoveDown.Location = new System.Drawing.Point(1358, 3);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(30, 21);
            this.btnMoveDown.TabIndex = 17;
            this.btnMoveDown.UseVisualStyleBackColor = true;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("btnMoveUp.Image")));
            this.btnMoveUp.Location = new System.Drawing.Point(1322, 3);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(30, 21);
            this.btnMoveUp.TabIndex = 16;
            this.btnMoveUp.UseVisualStyleBackColor = true;
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
            this.btnDelete.Location = new System.Drawing.Point(0, 2);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(22, 21);
            this.btnDelete.TabIndex = 18;
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // LookupExpand
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnMoveDown);
            this.Controls.Add(this.btnMoveUp);
            this.Controls.Add(this.comboBoxCoulmnType);
            this.Controls.Add(this.comboBoxForeignKey);
            this.Controls.Add(this.txtColumnCaption);
            this.Controls.Add(this.comboBoxColumeToAdd);
            this.Controls.Add(this.comboBoxExpandedTable);
            this.Controls.Add(this.comboBoxDataSets);
            this.Controls.Add(this.comboBoxLookUpColumns);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "LookupExpand";
            this.Size = new System.Drawing.Size(1392, 30);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ComboBox comboBoxLookUpColumns;
        private System.Windows.Forms.ComboBox comboBoxDataSets;
        private System.Windows.Forms.ComboBox comboBoxExpandedTable;
        private System.Windows.Forms.ComboBox comboBoxColumeToAdd;
        private System.Windows.Forms.TextBox txtColumnCaption;
        private System.Windows.Forms.ComboBox comboBoxForeignKey;
        private System.Windows.Forms.ComboBox comboBoxCoulmnType;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Button btnMoveDown;
        private System.Windows.Forms.Button btnMoveUp;
        private System.Windows.Forms.Button btnDelete;

        #endregion
    }
}
