/*
 * Down-arrow variant of the move button: it reuses all of MoveUpButton's move logic but steps one
 * row forward. Its sequence field and reverse-order setting are read from the MoveUpButton on the
 * same grid, so both buttons renumber and sort alike.
 */
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
	[ToolboxBitmap(typeof(Button))]
	public class MoveDownButton : MoveUpButton
	{
		#region this code will basically allow to to reverse the order when looking for the next up/dow buttons reverseSeqOrder
		MoveUpButton mBtnUp = null;
		[Category("_MainConfig")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("By default the data in the up/down's grid is sorted assending, if you want them sorted desending change this to true.")]
		public override bool ReverseSeqOrder
		{
			get
			{
				if (GetMoveUpButton() != null)
				{
					return GetMoveUpButton().ReverseSeqOrder;
				}
				return base.ReverseSeqOrder;
			}
		}
		/// <summary>
		/// Searches the parent DataWindow once and caches the match; c != this is required because
		/// this class is itself a MoveUpButton. If several controls match, the last one wins, and
		/// if none do, the search repeats on every call.
		/// </summary>
		MoveUpButton GetMoveUpButton()
		{
			if (mBtnUp == null)
			{
				DataWindow dw = ControlHelper.FindParentDataWindow(this);
				foreach (Control c in ControlHelper.GetControls(dw))
				{
					if (c is MoveUpButton && c != this)
					{
						if (((GridButtonBase)c).LinkedDataGrid == LinkedDataGrid)
						{
							mBtnUp = (MoveUpButton)c;
						}
					}
				}
			}
			return mBtnUp;
		}
		[Category("_MainConfig")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string SeqField
		{
			get
			{
				if (GetMoveUpButton() != null)
				{
					return GetMoveUpButton().SeqField;
				}
				return base.SeqField;
			}
		}
		#endregion
		public MoveDownButton()
			: base()
		{
			InitializeComponent();
			Text = "";
			// Overrides the base offset of -1 so a click moves the selection one row down.
			mStep = 1;
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MoveDownButton));
			this.SuspendLayout();
			this.Image = ((global::System.Drawing.Image)(resources.GetObject("$this.Image")));
			this.ResumeLayout(false);
		}
	}
}
