/*
 * Gives borderless windows a logo chosen from the executable path and lets the user drag the
 * window by pressing on the form or on any of its direct child controls that is not exactly a
 * Button. InitializeBaseForm must run after the child controls exist, because it looks up both
 * logos by name and wires handlers only to the controls present at that moment. The drag state
 * (mouseDown, lastLocation) is set on press, cleared on release, and read by the move handler,
 * which shifts the form and keeps it inside the working area.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace agentui
{
	public class FormBase : Form
	{
		private Point lastLocation = Point.Empty;
		public bool mouseDown;

		public void InitializeBaseForm()
		{
			var exePath = Application.ExecutablePath;
			// Midalin logo only if the path holds "MIDALIN" in capitals and no "velraren" in any
			// case.
			var isVelraren = exePath.ToLower().Contains("velraren") || !exePath.Contains("MIDALIN");
			
			// Both named controls must be direct children of the form, or the lookup returns null
			// and this line throws.
			Controls[ "velrarenLogo" ].Visible = isVelraren;
			Controls[ "midalinLogo" ].Visible = !isVelraren;
			
			foreach (Control c in Controls)
			{
				// This is an exact type test, so Buttons keep plain click behaviour while labels
				// and picture boxes become drag handles.
				if (c.GetType() != typeof(Button))
				{
					c.MouseDown += handler_MouseDown;
					c.MouseUp += handler_MouseUp;
					c.MouseMove += handler_MouseMove;
				}
			}

			MouseDown += handler_MouseDown;
			MouseMove += handler_MouseMove;
			MouseUp += handler_MouseUp;
		}

		public void handler_MouseDown(object sender, MouseEventArgs e)
		{
			// Double-click presses (Clicks == 2) do not start a drag.
			if ( e.Clicks != 1 ) { return; }

			mouseDown = true;
			// The press and the later moves are reported by the same control in its own client
			// coordinates, so their difference is how far the pointer has travelled.
			lastLocation = e.Location;
		}

		public void handler_MouseUp( object sender, MouseEventArgs e ) { mouseDown = false; }

		public void handler_MouseMove( object sender, MouseEventArgs e )
		{
			if( !mouseDown ) { return; }

			var screen = SystemInformation.WorkingArea;
			// With the form at (100,100), a press at (10,10) and a move to (15,12), the form goes
			// to (105,102).
			var newLocation = new Point( Location.X - lastLocation.X + e.X, Location.Y - lastLocation.Y + e.Y );

			newLocation.X = Math.Max(screen.Left, newLocation.X);								// left border
			newLocation.Y = Math.Max(screen.Top, newLocation.Y);								// top border
			// The right and bottom clamps run last, so a form larger than the working area is
			// pinned by them. For a 1920-wide area and a width of 600, the largest X is 1320.
			newLocation.X = Math.Min( screen.Left + screen.Width - Width,  newLocation.X ); 	// right border
			newLocation.Y = Math.Min( screen.Top  + screen.Height - Height, newLocation.Y ); 	// bottom border

			Location = newLocation;
			Update();
		}

		public void SetTrayPosition()
		{
			// Manual start position makes the window keep the Location set below instead of a
			// computed one.
			StartPosition = FormStartPosition.Manual;
			var screen = SystemInformation.WorkingArea;
			Location = new Point( screen.Left + screen.Width - Width, screen.Top + screen.Height - Height );
			TopMost = true;
		}
	}
}
