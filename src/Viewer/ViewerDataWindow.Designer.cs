namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer
{
	partial class ViewerDataWindow
	{
		/// <remarks>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </remarks>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // ViewerDataWindow
            // 
            this.Name = "ViewerDataWindow";
            this.ResumeLayout(false);

        }
	}
}
