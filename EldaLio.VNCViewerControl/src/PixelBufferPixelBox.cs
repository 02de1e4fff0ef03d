/*
 * Shows the pixel buffer's bitmap in a picture box and turns local mouse and keyboard input into
 * pointer and key events sent through an IVNCViewer. Mouse positions are scaled from control to
 * image coordinates and clamped inside the image. A nested tracker remembers which key symbol each
 * pressed key sent, so releases, focus loss and disposal send matching key-up events. Keys with a
 * special-key symbol are sent from OnKeyDown. Other keys are sent when OnKeyPress supplies the
 * character, or ProcessMnemonic does under Mono, using the KeyCode saved from the preceding
 * OnKeyDown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EldaLio.VNCViewerSDK;
using System.Collections;
using System.Runtime;

namespace EldaLio.VNCViewerControl
{
    class PixelBufferPixelBox : PictureBox
    {
        /// <summary>
        /// Lets Dispose re-enter itself on the UI thread through Invoke.
        /// </summary>
        protected delegate void Dispose_d(bool disposing);

        private KeyboardState keyboard;
        /// <summary>
        /// Starts at (Int32.MinValue, Int32.MaxValue) so the first move is not filtered out as a
        /// duplicate.
        /// </summary>
        private Point lastMouseLocation;
        /// <summary>
        /// KeyDown arguments kept until the following KeyPress, so the character can be recorded
        /// under its physical key for the later release; null until the first KeyDown.
        /// </summary>
        private KeyEventArgs previousKeyEvent = null;
        private IVNCViewer viewer;

        public PixelBufferPixelBox(IVNCViewer viewer, PixelBuffer pixelBuffer)
        {
            this.viewer = viewer;
            keyboard = new KeyboardState(viewer);
            // Shares the buffer's bitmap, so writes made by PixelBuffer show once the control
            // repaints.
            Image = pixelBuffer.Image;
            lastMouseLocation = new Point(Int32.MinValue, Int32.MaxValue);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            // The local cursor is hidden while over the view and shown again on leave; taking
            // focus here lets keys reach this control without a click.
            Cursor.Hide();
            Focus();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            Cursor.Show();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Moves to the same location are dropped, so no repeat pointer event is sent.
            if (lastMouseLocation == e.Location)
              return;

            // Built with down=true from the buttons held, so a drag keeps those buttons set on the
            // server.
            viewer.SendPointerEvent(MakeButtonMask(e.Button, true), PointToImage(e.Location));

            lastMouseLocation = e.Location;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            viewer.SendPointerEvent(MakeButtonMask(e.Button, true), PointToImage(e.Location));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // With down=false the mask is always empty, so the server sees every button up.
            viewer.SendPointerEvent(MakeButtonMask(e.Button, false), PointToImage(e.Location));
        }

        /// <summary>
        /// Each 120 units of delta, one standard wheel notch, sends a press and release of the
        /// wheel button; a partial notch still counts, so delta -200 sends two WheelDown clicks and
        /// 60 sends one.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            VNCPointerDeviceButton buttons = MakeButtonMask(e.Button, true);
            VNCPointerDeviceButton wheel = (VNCPointerDeviceButton)0;
            int delta = e.Delta;

            if (delta > 0)
                wheel = VNCPointerDeviceButton.WheelUp;
            else if (delta < 0)
            {
                wheel = VNCPointerDeviceButton.WheelDown;
                delta = -delta;
            }
            Point position = PointToImage(e.Location);
            while (delta > 0)
            {
                viewer.SendPointerEvent(buttons | wheel, position);
                viewer.SendPointerEvent(buttons, position);
                delta -= 120;
            }
        }

        /// <summary>
        /// With down=true it sets a bit for each of left, middle and right present in buttons; with
        /// down=false it only clears bits from a mask that starts at 0, so it returns 0.
        /// </summary>
        private static VNCPointerDeviceButton MakeButtonMask(MouseButtons buttons, bool down)
        {
            VNCPointerDeviceButton result = 0;

            if ((buttons & System.Windows.Forms.MouseButtons.Left) != 0)
            {
                if (down)
                    result |= VNCPointerDeviceButton.Left;
                else
                    result &= ~VNCPointerDeviceButton.Left;
            }

            if ((buttons & System.Windows.Forms.MouseButtons.Middle) != 0)
            {
                if (down)
                    result |= VNCPointerDeviceButton.Middle;
                else
                    result &= ~VNCPointerDeviceButton.Middle;
            }

            if ((buttons & System.Windows.Forms.MouseButtons.Right) != 0)
            {
                if (down)
                    result |= VNCPointerDeviceButton.Right;
                else
                    result &= ~VNCPointerDeviceButton.Right;
            }

            return result;
        }

        /// <summary>
        /// One factor, image width over control width, scales both axes; a 1600-wide image in an
        /// 800-wide box maps (100, 50) to (200, 100). The result is clamped to 0..Width-1 and
        /// 0..Height-1, so outside points map to the nearest edge pixel.
        /// </summary>
        private Point PointToImage(Point p)
        {
            if (Size != Image.Size)
            {
                double scale = (double)Image.Width / (double)Width;

                p.X = (int)(p.X * scale);
                p.Y = (int)(p.Y * scale);
            }

            if (p.X < 0)
                p.X = 0;
            if (p.X >= Image.Width)
                p.X = Image.Width - 1;
            if (p.Y < 0)
                p.Y = 0;
            if (p.Y >= Image.Height)
                p.Y = Image.Height - 1;

            return p;
        }

        /// <summary>
        /// Records each pressed key with the symbol sent for it, so its up event carries the same
        /// symbol as its down event even if modifiers changed in between.
        /// </summary>
        private class KeyboardState
        {
            private static IDictionary<Keys, Keys> monoWorkarounds;
            private IDictionary<Keys, UInt32> pressedKeys = new Dictionary<Keys, UInt32>();
            private IVNCViewer viewer;

            public KeyboardState(IVNCViewer viewer)
            {
                this.viewer = viewer;
                // Under Mono, key-up can report a navigation key for a press recorded under its
                // numpad key; this table maps one to the other so Release still finds it.
                if (VNCViewerControl.runningUnderMono)
                {
                    monoWorkarounds = new SortedList<Keys, Keys>();
                    monoWorkarounds[Keys.Insert]  = Keys.NumPad0;
                    monoWorkarounds[Keys.End]   = Keys.NumPad1;
                    monoWorkarounds[Keys.Down]    = Keys.NumPad2;
                    monoWorkarounds[Keys.Next]   = Keys.NumPad3;
                    monoWorkarounds[Keys.Left]   = Keys.NumPad4;
                    monoWorkarounds[Keys.Right]   = Keys.NumPad6;
                    monoWorkarounds[Keys.Home]   = Keys.NumPad7;
                    monoWorkarounds[Keys.Up]    	= Keys.NumPad8;
                    monoWorkarounds[Keys.Prior]   = Keys.NumPad9;
                    monoWorkarounds[Keys.Delete]   = Keys.Decimal;
                }
            }

            public void Press(Keys key, uint keySymbol)
            {
                // Pressing a recorded key again overwrites its symbol and sends another down
                // event.
                pressedKeys[key] = keySymbol;
                viewer.SendKeyEvent(VNCKeyEventType.Down, keySymbol);
            }

            public void Release(Keys key)
            {

                // Under Mono, an unrecorded key is looked up as its numpad counterpart, and the
                // release is dropped when no mapping exists; an unrecorded key sends nothing.
                if (!IsPressed(key) && VNCViewerControl.runningUnderMono)
                {
                    // try to find the actual key from the key emitted under Mono
                    if (!monoWorkarounds.TryGetValue(key, out key))
                        return;
                }

                if (IsPressed(key))
                {
                    viewer.SendKeyEvent(VNCKeyEventType.Up, pressedKeys[key]);
                    pressedKeys.Remove(key);
                }
            }

            /// <summary>
            /// Sends key-up for every recorded key before clearing, so no key stays held on the
            /// server after focus loss or disposal.
            /// </summary>
            public void ReleaseAll()
            {
                foreach (Keys key in pressedKeys.Keys)
                    viewer.SendKeyEvent(VNCKeyEventType.Up, pressedKeys[key]);
                pressedKeys.Clear();
            }

            public bool IsPressed(Keys key)
            {
                return pressedKeys.ContainsKey(key);
            }

            public UInt32 this[Keys key]
            {
                get { return pressedKeys[key]; }
            }
        }


        #region OnKey... implementations

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            keyboard.ReleaseAll();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // MaxValue means no special-key mapping; mapped keys are sent here and their KeyPress
            // suppressed, while others wait for the character from KeyPress.
            uint keySymbol = VNCViewerSDK.VNCViewerSDK.SpecialKeyToXKeySymbol((uint)e.KeyCode);
            if (keySymbol != UInt32.MaxValue)
            {
                keyboard.Press(e.KeyCode, keySymbol);
                e.SuppressKeyPress = true;
            }
            previousKeyEvent = e;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            ProcessCharacter(e.KeyChar);
        }

        /// <summary>
        /// Sends a character's symbol as a press recorded under the KeyCode of the last KeyDown.
        /// </summary>
        private void ProcessCharacter(char c) {

            uint keySymbol = VNCViewerSDK.VNCViewerSDK.UnicodeToXKeySymbol((uint)c);
            if (keySymbol != UInt32.MaxValue)
            {
                // When Control and Alt are both held, both are released on the server around the
                // character press and pressed again after, so the server gets the character
                // without those modifiers.
                if (keyboard.IsPressed(Keys.ControlKey) && keyboard.IsPressed(Keys.Menu)) 
                {
                    // workaround to  Windows specific: AltGr keyboard irregularity
                    // when AltGr is pressed system tells us that ctrl+alt 
                    uint control = keyboard[Keys.ControlKey];
                    uint alt = keyboard[Keys.Menu];
                    viewer.SendKeyEvent(VNCKeyEventType.Up, control);
                    viewer.SendKeyEvent(VNCKeyEventType.Up, alt);
 
                    keyboard.Press(previousKeyEvent.KeyCode, keySymbol);

                    viewer.SendKeyEvent(VNCKeyEventType.Down, alt);
                    viewer.SendKeyEvent(VNCKeyEventType.Down, control);
                }
                else if (previousKeyEvent != null)
                    keyboard.Press(previousKeyEvent.KeyCode, keySymbol);
            }
            else if (previousKeyEvent != null)
            {
                // With no symbol for the character, the KeyCode is used as a character; for letter
                // keys it equals the upper-case letter, so Keys.A becomes 'A' and is lowered to
                // 'a' before lookup.
                c = (char) previousKeyEvent.KeyCode;

                // we need upper case character to "unpress" it
                if (Char.IsUpper(c))
                    c = Char.ToLower(c);
      
                keySymbol = VNCViewerSDK.VNCViewerSDK.UnicodeToXKeySymbol((uint)c);
                if (keySymbol != UInt32.MaxValue)
                    keyboard.Press(previousKeyEvent.KeyCode, keySymbol);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // Release sends the symbol stored at press time, not one derived from this event.
            keyboard.Release(e.KeyCode);
        }

        protected override bool ProcessMnemonic(char c)
        {
            // Under Mono, when pressing the number and decimal keys (which are the only keys to emit these characters),
            // we get called with this method for those characters - and not with the OnKeyPress method.
            // see http://bugzilla.xamarin.com/show_bug.cgi?id=6162

            if (!VNCViewerControl.runningUnderMono)
                return base.ProcessMnemonic(c);

            // True when c matches a numpad key recorded as pressed, such as '5' while NumPad5 is
            // held; any other mnemonic returns false and is not sent.
            if (VNCViewerControl.runningUnderMono &&
                !((!keyboard.IsPressed(Keys.NumPad0) || c != '0') &&
                (!keyboard.IsPressed(Keys.NumPad1) || c != '1') &&
                (!keyboard.IsPressed(Keys.NumPad2) || c != '2') &&
                (!keyboard.IsPressed(Keys.NumPad3) || c != '3') &&
                (!keyboard.IsPressed(Keys.NumPad4) || c != '4') &&
                (!keyboard.IsPressed(Keys.NumPad5) || c != '5') &&
                (!keyboard.IsPressed(Keys.NumPad6) || c != '6') &&
                (!keyboard.IsPressed(Keys.NumPad7) || c != '7') &&
                (!keyboard.IsPressed(Keys.NumPad8) || c != '8') &&
                (!keyboard.IsPressed(Keys.NumPad9) || c != '9') &&
                (!keyboard.IsPressed(Keys.Divide)  || c != '/') &&
                (!keyboard.IsPressed(Keys.Subtract)|| c != '-') &&
                (!keyboard.IsPressed(Keys.Add)     || c != '+') &&
                (!keyboard.IsPressed(Keys.Multiply)|| c != '*') &&
                (!keyboard.IsPressed(Keys.Decimal) || c != '.')))
                return false;

            ProcessCharacter(c);
            return true;
        }

        /// <summary>
        /// Returning true for every key stops arrows, Tab and similar keys from being taken for
        /// dialog navigation, so they reach OnKeyDown.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// A call from another thread is sent to the UI thread through Invoke; there, all held keys
        /// are released on the server before the base control disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (InvokeRequired)
            {
                Dispose_d d = new Dispose_d(this.Dispose);
                this.Invoke(d, new object[] { disposing });
            }
            else
            {
                keyboard.ReleaseAll();
            	base.Dispose(disposing);
            }
        }

    }
}
