/*
 * Binds a label and a combo box to PersonResource. The label's display format puts six PERSON and
 * ADDRESS fields on three lines, and the combo box shows the ADDRESS_USAGE description for the
 * address's usage key.
 */
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;

namespace DataWindow.dw
{
    /// <summary>
    /// The window CarbonCopy reads a carbon-copy recipient from: viewAddress shows the person's name and
    /// address, viewDescription the address usage, from a one-address PersonResource.
    /// </summary>
    public class CarbonCopyAddress : Velneto.RISr2.DataWindow.DataWindowBase.DataWindow
    {
        private DataMappedLabel viewAddress;
        private Combobox viewDescription;

        public CarbonCopyAddress()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.viewAddress = new DataMappedLabel();
            this.viewDescription = new Combobox();
            this.SuspendLayout();
            Velneto.RISr2.DataWindow.DataWindowBase.DataWindow.CompatibilityCheck(1);
            // 
            // viewAddress
            // 
            this.fieldInfoProvider.SetDataSet(this.viewAddress, "PersonResource");
            this.fieldInfoProvider.SetDataTable(this.viewAddress, "PERSON");
            this.fieldInfoProvider.SetField(this.viewAddress, "FIRST_NAME");
            this.fieldInfoProvider.SetMoreMappings(this.viewAddress, "PersonResource.PERSON.LAST_NAME,PersonResource.ADDRESS.STREET_ADDRESS,PersonResource.ADDRESS.CITY,PersonResource.ADDRESS.PROVINCE,PersonResource.ADDRESS.POSTAL_CODE");
            this.fieldInfoProvider.SetDisplayFormat(this.viewAddress, "{0} {1}\r\n{2}\r\n{3} {4} {5}");
            this.viewAddress.Location = new Point(8, 8);
            this.viewAddress.Name = "viewAddress";
            this.viewAddress.Size = new Size(300, 60);
            this.viewAddress.TabIndex = 0;
            // 
            // viewDescription
            // 
            this.fieldInfoProvider.SetDataSet(this.viewDescription, "PersonResource");
            this.fieldInfoProvider.SetDataTable(this.viewDescription, "ADDRESS");
            this.fieldInfoProvider.SetField(this.viewDescription, "ADDRESS_USAGE_KEY");
            this.fieldInfoProvider.SetLookupDataSet(this.viewDescription, "AddressUsage");
            this.fieldInfoProvider.SetLookupDataTable(this.viewDescription, "ADDRESS_USAGE");
            this.fieldInfoProvider.SetLookupDesc(this.viewDescription, "DESCRIPTION");
            this.fieldInfoProvider.SetLookupID(this.viewDescription, "ADDRESS_USAGE_KEY");
            this.viewDescription.DropDownStyle = ComboBoxStyle.DropDownList;
            this.viewDescription.Location = new Point(8, 72);
            this.viewDescription.Name = "viewDescription";
            this.viewDescription.Size = new Size(200, 22);
            this.viewDescription.TabIndex = 1;
            // 
            // CarbonCopyAddress
            // 
            this.Controls.Add(this.viewAddress);
            this.Controls.Add(this.viewDescription);
            this.fieldInfoProvider.SetDataSet(this, "PersonResource");
            this.fieldInfoProvider.SetDataTable(this, "ADDRESS");
            this.Name = "CarbonCopyAddress";
            this.Size = new Size(320, 100);
            this.ResumeLayout(false);
        }
    }
}
