/*
 * Draws each tab of a TabControl itself when the application is not in right-to-left mode, and
 * selects a tab when the mnemonic letter of its caption is pressed. The constructor uses
 * Statics.RightToLeft to choose between owner drawing and normal drawing. OnDrawItem checks the
 * same flag again and hands right-to-left tabs to the base drawing. For every other tab it paints
 * a themed background chosen by the draw state, then an optional ImageList icon, then the caption
 * with its hotkey letter underlined. For left or right tabs it first rotates the Graphics by 270
 * degrees. IsOnDraweItem reports whether a draw is in progress.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using Skybound.VisualStyles;
using System.Security.Permissions;


using System.Drawing.Design;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
	/// <summary>
	/// MnemonicTabControl     
	/// </summary>
	public class MnemonicTabControl : System.Windows.Forms.TabControl
	{
		/// <summary>
		/// True only while OnDrawItem runs. The finally block clears it even when drawing throws or
		/// returns early.
		/// </summary>
		public bool IsOnDraweItem { get { return this.bIsOnDraweItem; } }
		private bool bIsOnDraweItem = false;
		
		//substitutions for DrawItemState enumeration which is not supported in compact framework
		private const System.Windows.Forms.DrawItemState sel = System.Windows.Forms.DrawItemState.Selected;
		private const int notsf = -50;
		private const int selfoc = (int)System.Windows.Forms.DrawItemState.Selected | (int)System.Windows.Forms.DrawItemState.Focus;
		
		/// <summary>
		/// MnemonicTabControl constructor
		/// </summary>
		public MnemonicTabControl()
		{
			//RightToLeft support - Draw normally w/o custom drawing 
			if (!Velneto.RISr2.Lib.util.Statics.RightToLeft)
			{
				//Set DrawMode to enable drawing tabs
				this.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
				// Transparent back color and double buffering are set only together with owner
				// drawing. The right-to-left branch keeps the default styles.
				this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
				this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			}
			else
				this.DrawMode = System.Windows.Forms.TabDrawMode.Normal;
		}

		/// <summary>
		/// ProcessMnemonic method.
		/// </summary>
		/// <param name="charCode"></param>
		/// <returns></returns>
		protected override bool ProcessMnemonic(char charCode)
		{
			// Pages are scanned in order, so when several captions share a mnemonic letter, the
			// first one that is not already selected wins. For example, with pages "&Patient" and
			// "&Plan" and Patient selected, pressing P selects Plan, and pressing it again selects
			// Patient.
			foreach (System.Windows.Forms.TabPage tp in this.TabPages)
			{
				if (System.Windows.Forms.Control.IsMnemonic(charCode, tp.Text) && this.SelectedTab != tp)
				{
						this.SelectedTab = tp;
						this.Focus();
						return true;
				}
			}

			// Returning false tells Windows Forms the key was not used here, so other controls can
			// still handle it as their mnemonic.
			return false;
		}
		
		/// <summary>
		/// OnDrawItem method.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
		{
			try
			{
				bIsOnDraweItem = true;
				if (Velneto.RISr2.Lib.util.Statics.RightToLeft)
				{
					base.OnDrawItem(e);
					return;
				}
				
				Graphics g = e.Graphics;

				// An index past the last page draws nothing, and the finally block still clears
				// the flag.
				if (e.Index >= TabPages.Count) 
					return;

				RectangleF r;
				bool isVertical = (Alignment == System.Windows.Forms.TabAlignment.Left || Alignment == System.Windows.Forms.TabAlignment.Right);
				// A selected tab's text rectangle moves up one pixel and every other tab's moves
				// down one pixel.
				int offset = (e.State & System.Windows.Forms.DrawItemState.Selected) == System.Windows.Forms.DrawItemState.Selected ? -1 : 1;
				StringFormat sftemp = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
				// HotkeyPrefix.Show draws the letter after '&' in the caption underlined, which is
				// the same letter ProcessMnemonic matches.
				sftemp.HotkeyPrefix = HotkeyPrefix.Show;
				if (TabPages[e.Index].ImageIndex != -1)
                    sftemp.Alignment = StringAlignment.Center;
                else
                    sftemp.Alignment = StringAlignment.Center;
				sftemp.LineAlignment = StringAlignment.Center;
				// Draw the rotated text for vertically aligned tabs
				if (isVertical)
				{
					Matrix m = new Matrix();
					// The matrix shifts down by the tab height minus the first page's Top, then
					// rotates 270 degrees about the tab's top-left corner, so the caption runs
					// along the side of the tab.
					m.Translate(0f, (float)(e.Bounds.Height - TabPages[0].Top));
					m.RotateAt(270.0F, new PointF(e.Bounds.X, e.Bounds.Y));
					g.Transform = m;
					m.Dispose();

					// Width and height are swapped because this rectangle is given in the rotated
					// coordinates. X is moved back by the first page's Top to match the
					// translation above.
					r = new RectangleF(e.Bounds.Left - TabPages[0].Top, e.Bounds.Top + offset, e.Bounds.Height, e.Bounds.Width);
				}
				else
				{
					r = new RectangleF(e.Bounds.X, e.Bounds.Y + offset, e.Bounds.Width, e.Bounds.Height);
				}

				// The background rectangle is moved one pixel left and two down, made two wider
				// and one shorter. For example, r = (10, 5, 80, 20) gives r1 = (9, 7, 82, 19).
				Rectangle r1 = new Rectangle((int)r.X - 1, (int)r.Y + 2, (int)r.Width + 2, (int)r.Height - 1);
				if (e.State == System.Windows.Forms.DrawItemState.HotLight) // Mouse hover
				{
					// Each branch paints through ThemePaint.Draw with the theme's Tab class.
					// Selected and plain tabs draw two parts in turn, the second over the first.
					ThemePaint.Draw(g, this, ThemeClasses.Tab, 1, 2, r1, r1);
				}
				else if (e.State == System.Windows.Forms.DrawItemState.Selected) // Selected
				{
					ThemePaint.Draw(g, this, ThemeClasses.Tab, 4, 3, r1, r1);
					ThemePaint.Draw(g, this, ThemeClasses.Tab, 8, 3, r1, r1);
				}
				else // Nothing
				{
					ThemePaint.Draw(g, this, ThemeClasses.Tab, 4, 1, r1, r1);
					ThemePaint.Draw(g, this, ThemeClasses.Tab, 8, 1, r1, r1);
				}

				if (TabPages[e.Index].ImageIndex != -1)
				{
					// A selected tab's icon is drawn 6 pixels in from the rectangle's corner, and
					// any other tab's icon 2 pixels in.
					if (e.State == sel)
						g.DrawImage(this.ImageList.Images[TabPages[e.Index].ImageIndex], new Point((int)r.X + 6, (int)r.Y + 6)); 
					else   
						g.DrawImage(this.ImageList.Images[TabPages[e.Index].ImageIndex], new Point((int)r.X + 2, (int)r.Y + 2));
				}
				
				Color tabTextColor;
				switch (e.State & (DrawItemState)notsf)
				{
					case DrawItemState.Disabled:
						tabTextColor = SystemColors.GrayText;
						break;
					case DrawItemState.HotLight:
						tabTextColor = SystemColors.HotTrack;
						break;
					default:
						tabTextColor = SystemColors.MenuText;
						break;
				}

				// When there is an icon, the text rectangle starts 16 pixels further in and is 16
				// pixels narrower to leave room for the image. Every caption moves one pixel down.
				if (TabPages[e.Index].ImageIndex != -1)
					r = new RectangleF(r.X + 16, r.Y + 1, r.Width - 16, r.Height);
				else
					r = new RectangleF(r.X, r.Y + 1, r.Width, r.Height);

                
                string caption = TabPages[e.Index].Text;
                var state = g.Transform;
                SolidBrush textBrush = new SolidBrush(tabTextColor);
                if (this.RightToLeft == RightToLeft.Yes)
                {
                    sftemp.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                    g.DrawString(caption, this.Font, textBrush, r, sftemp);
                }
                else
                    g.DrawString(caption, this.Font, textBrush, r, sftemp);
                textBrush.Dispose();
                state.Dispose();


				


				
				// The transform is reset only for side tabs, because only they set it, so later
				// drawing on this Graphics is not rotated.
				if (isVertical)
					g.ResetTransform();

				sftemp.Dispose();
			}
			finally
			{
				bIsOnDraweItem = false;
			}
		}
	}
}
