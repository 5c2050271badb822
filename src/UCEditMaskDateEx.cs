/*
 * Adds a drop-down calendar to a text box. A narrow button docked on the right shows or hides a
 * MonthCalendar placed just under the box. Picking a date writes it into Text as eight digits
 * (year, month, day) and closes the calendar.
 */
using System;

namespace ZALNENOR.Controls
{
	public class UCEditMaskDateEx : UCTextBox
	{
		UCButton ucbt;
		System.Windows.Forms.MonthCalendar mc=new System.Windows.Forms.MonthCalendar();
		
		public UCEditMaskDateEx()
		{
			if (ucbt == null)
			{
				ucbt = new UCButton();
			}
			ucbt.Dock = System.Windows.Forms.DockStyle.Right;
			ucbt.Width = 17;
			ucbt.Click += new EventHandler (ucbt_Click);
			mc.DateSelected +=new System.Windows.Forms.DateRangeEventHandler(this.mc_DateSelected);
			ucbt.BackColor = System.Drawing.SystemColors.ScrollBar;
			ucbt.TabIndex = 0;
			ucbt.SendToBack();
			this.Controls.Add(ucbt);
			mc.Visible = false;
			// Moving the pointer off the calendar also closes it.
			mc.MouseLeave +=new EventHandler(mc_MouseLeave);
		}

		/// <summary>
		/// 当Button被点击
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ucbt_Click(object sender, EventArgs e)
		{			
			this.Focus();
			if (!mc.Visible)
			{
				// The calendar is moved into the text box's parent each time it opens, so it can
				// extend beyond the box, and Location, which is relative to that parent, puts it
				// directly below the box.
				mc.Parent = this.Parent;
				mc.SetBounds(this.Location.X, this.Location.Y + this.Height , 100, 100);
				mc.Show();
			}
			else 
			{
				mc.Hide();
			}
			mc.BringToFront();	

		}

		private void mc_DateSelected(object sender, System.Windows.Forms.DateRangeEventArgs e)
		{
			this.Text = e.Start.ToString("yyyyMMdd");
			mc.Hide();
		}

		/// <summary>
		/// MonthCalder鼠标离开
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mc_MouseLeave(object sender,EventArgs e)
		{
			mc.Hide();
		}
	}
}
