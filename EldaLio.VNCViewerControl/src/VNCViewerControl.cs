using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EldaLio.VNCViewerSDK;

namespace EldaLio.VNCViewerControl
{

	/// <summary>
	/// VNC Viewer control.
	/// Provides capability to remotely control a VNC Server.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The VNC Viewer control uses the VNC Viewer SDK to provide remote control of a VNC
	/// Server. This control is provided as an alternative to using the EldaLio VncViewerOCX
	/// component to provide remote control capability. This control may again provide one
	/// or more advantages to using the ViewerOCX component:
	/// </para>
	/// <list type="bullet">
	/// <item><description>
	/// Compatibility with Mono - the ViewerOCX component is dependent on proprietary
	/// MFC and Win32 platform technology.
	/// </description></item>
	/// <item><description>
	/// Version independant - the VNC Viewer control makes use of the VNC Viewer SDK to
	/// perform the low level VNC interactions. Since the VNC Viewer SDK hides new
	/// functionality behind its interface, updated versions of the VNC Viewer SDK should
	/// automatically result in new functionality becoming available to your application
	/// without needing to rebuild your application.
	/// </description></item>
	/// </list>
	/// <para>
	/// This control provides the most functionality in .NET, where the fewest platform
	/// dependant slowdowns occur.
	/// </para>
	/// </remarks>
	public class VNCViewerControl : System.Windows.Forms.Panel
	{
		private System.Windows.Forms.Timer resizeTimer;
		private System.Windows.Forms.Timer invalidationTimer;

		/// <summary>Determines if user is running under a variant of Windows</summary>
		/// <value><code>true</code> if the user is using Windows, otherwise <code>false</code></value>
		public static readonly bool runningUnderWindows = (Environment.OSVersion.Platform == System.PlatformID.Win32NT);
		/// <summary>Determines if user is running under mono</summary>
		/// <value><code>true</code> if the user is using mono, otherwise <code>false</code></value>
		public static readonly bool runningUnderMono = Type.GetType("System.MonoType", false) != null;
		private VNCViewerSDK.IVNCViewer viewer = null;
		private PixelBuffer pixelBuffer = null;
		private PictureBox pixelBufferPictureBox = null;
		private PixelFormat desiredPixelFormat = DefaultPixelFormat;
		private PixelFormat currentPixelFormat = PixelFormat.Undefined;
		private Size serverDesktopSize = new Size(0, 0);
		private int resizeTimeout = 0;	// Default behaviour - no delay after the control is resized
		private string lastClipboardText = null;
		private Rectangle invalidRectangle = Rectangle.Empty;
		private int invalidationTimeout = 0;	// Default behaviour - no delay in processing incoming updates

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// VNC Viewer Control constructor.
		/// </summary>
		public VNCViewerControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Create an VNC Viewer that is driven externally.
			// This saves us from needing to use a thread or poll the viewer
			// for updates.
			viewer = VNCViewerSDK.VNCViewerSDK.CreateViewer(false);

			// Set desired pixel format for updates
			viewer.SetPixelFormat(PixelBuffer.SupportedPixelFormats[desiredPixelFormat]);

			// Hook the viewer's callbacks
			viewer.OnStatusCallback +=
				new VNCViewerSDK.VNCViewerStatusCallbackHandler(StatusCallback);
			viewer.OnServerInitCallback +=
				new VNCViewerSDK.VNCViewerServerInitCallbackHandler(ServerInitCallback);
			viewer.OnPixelFormatChangedCallback +=
				new VNCViewerSDK.VNCViewerPixelFormatChangedCallbackHandler(PixelFormatChangedCallback);
			viewer.OnDesktopResizeCallback +=
				new VNCViewerSDK.VNCViewerDesktopResizeCallbackHandler(DesktopResizeCallback);
			viewer.OnColorMapChangedCallback +=
				new VNCViewerSDK.VNCViewerColorMapChangedCallbackHandler(ColorMapChangedCallback);
			viewer.OnImageRectangleCallback +=
				new VNCViewerSDK.VNCViewerImageRectangleCallbackHandler(ImageRectangleCallback);
			viewer.OnCopyRectangleCallback +=
				new VNCViewerSDK.VNCViewerCopyRectangleCallbackHandler(CopyRectangleCallback);
			viewer.OnFillRectangleCallback +=
				new VNCViewerSDK.VNCViewerFillRectangleCallbackHandler(FillRectangleCallback);
			viewer.OnServerCutTextCallback +=
				new VNCViewerSDK.VNCViewerServerCutTextCallbackHandler(ServerCutTextCallback);

			// Don't allow the viewer to draw the local cursor - we'll build a local
			// cursor into the buffer we pass to the control as image data.
			viewer.SetParameter("UseLocalCursor", "0");
		}

		/// <summary>
		/// Refresh the screen.
		/// </summary>
		/// <remarks>
		/// Causes the control to refresh the rendering of the remote screen.
		/// </remarks>
		public void RefreshScreen()
		{
			// Nothing to refresh before a pixel buffer has been created or after it was destroyed.
			if (pixelBufferPictureBox != null)
				pixelBufferPictureBox.Invalidate();
		}

		/// <summary>
		/// Get Viewer Events.
		/// </summary>
		/// <remarks>
		/// This method gains access to the underlying IVNCViewerEvents object being
		/// used by the VNC Viewer Control. Use this only if you understand the
		/// implications and expect the behaviour it brings.
		/// </remarks>
		/// <value>VNC Viewer Events - the underlying VNC Viewer Events implementation
		/// being used by this class</value>
		public VNCViewerSDK.IVNCViewerEvents ViewerEvents
		{
			get { return viewer; }
		}

		/// <summary>
		/// Get Viewer.
		/// </summary>
		/// <remarks>
		/// This method gains access to the underlying IVNCViewer object being
		/// used by the VNC Viewer Control. Use this only if you understand the
		/// implications and expect the behaviour it brings.
		/// </remarks>
		/// <value>VNC Viewer - the underlying VNC Viewer implementation being used
		/// by this class</value>
		public VNCViewerSDK.IVNCViewer Viewer
		{
			get { return viewer; }
		}

        /// <summary>
        /// Get the default pixel format of the VNCViewerControl.
        /// </summary>
		/// <value>The default pixel format of the VNCViewerControl.</value>
		public static PixelFormat DefaultPixelFormat
		{
			get { return PixelBuffer.DefaultPixelFormat; }
		}

		/// <summary>
		/// Determines if display updates are taking place.
		/// </summary>
		/// <permission cref="VNCViewerSDK.VNCSecurityPermission">
		/// This member demands the VNCSecurityPermission.Connect permission.
		/// </permission>
		public bool DisplayUpdatesEnabled
		{
			get { return viewer.DisplayUpdatesEnabled; }
			set { viewer.DisplayUpdatesEnabled = value; }
		}

		/// <summary>
		/// Connect to a VNC Server.
		/// </summary>
		/// <param name="serverName">
		/// The VNC Server to connect to.
		/// </param>
		/// <remarks>
		/// <para>
		/// This method starts the connection to the VNC Server.
		/// </para>
		/// </remarks>
		/// <permission cref="VNCViewerSDK.VNCSecurityPermission">
		/// This member demands the VNCSecurityPermission.Connect permission.
		/// </permission>
		public void Connect(string serverName)
		{
			viewer.Start(serverName);
		}

		/// <summary>
		/// Disconnects the connection to the VNC Server. If there is no connection, this
		/// method has no effect.
		/// </summary>
		/// <permission cref="VNCViewerSDK.VNCSecurityPermission">
		/// This member demands the VNCSecurityPermission.Connect permission.
		/// </permission>
		public void Disconnect()
		{
			viewer.Stop();
		}

		/// <summary>
		/// Sets the specified configuration parameter to the specified value.
		/// Refer to the VNC Viewer API documentation for a full list of parameters.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		/// <permission cref="VNCViewerSDK.VNCSecurityPermission">
		/// This member demands the VNCSecurityPermission.Connect permission.
		/// </permission>
		public void SetParameter(string name, string value)
		{
			viewer.SetParameter(name, value);
		}

		/// <summary>
		/// Gets the value of the specified configuration parameter.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <returns>The parameter's value</returns>
		public string GetParameter(string name)
		{
			return viewer.GetParameter(name);
		}

		/// <summary>
		/// Get a property value.
		/// </summary>
		/// <param name="property">The <see cref="VNCViewerProperty"/> to return.</param>
		/// <permission cref="VNCViewerSDK.VNCSecurityPermission">
		/// This member demands the VNCSecurityPermission.Connect permission.
		/// </permission>
		/// <returns>The value of the requested property.</returns>
		public int GetProperty(VNCViewerProperty property)
		{
			return viewer.GetProperty(property);
		}

		/// <summary>
		/// Sets the preferred pixel format to use when communicating with the VNC Server.
		/// </summary>
		/// <param name="pixelFormat">The preferred pixel format.</param>
		/// <permission cref="VNCViewerSDK.VNCSecurityPermission">
		/// This member demands the VNCSecurityPermission.Connect permission.
		/// </permission>
		public void SetPixelFormat(PixelFormat pixelFormat)
		{
			// The format is checked before the viewer is told. If it is unsupported, the exception
			// leaves both the viewer and desiredPixelFormat unchanged.
			if (!PixelBuffer.SupportedPixelFormats.ContainsKey(pixelFormat))
				throw new UnsupportedPixelFormatException(pixelFormat);

			// The viewer is updated before desiredPixelFormat, so if SetPixelFormat throws, the
			// field still reflects what the viewer was last given.
			viewer.SetPixelFormat(PixelBuffer.SupportedPixelFormats[pixelFormat]);
			desiredPixelFormat = pixelFormat;
		}

		/// <summary>
		/// Gets the pixel formats that can be used with the VNC Viewer Control.
		/// </summary>
		/// <value>An array of supported <see cref="PixelFormat"/>'s.</value>
		/// <remarks>
		/// VNCPixelFormat.Indexed8 is the only mandated pixel format that the VNC
		/// protocol supports. However, it is not the most practical format for
		/// the VNCViewerControl, as it does not allow for inline creation of images
		/// without performing an expensive colour palette lookup. This method returns
		/// a list of pixel formats that the control can use efficiently.
		/// </remarks>
		public static PixelFormat[] SupportedPixelFormats
		{
			get
			{
				List<PixelFormat> pixelFormats
					= new List<PixelFormat>(PixelBuffer.SupportedPixelFormats.Keys);
				pixelFormats.Sort(ComparePixelFormats);
				return pixelFormats.ToArray();
			}
		}

		/// <summary>Size of the server desktop when displayed in the control</summary>
		/// <remarks>
		/// During scaled rendering (i.e. when the control is sized smaller than
		/// the server's desktop width and height), the actual size that the desktop
		/// consumes on-screen may differ from the dimensions specified by
		/// this method due to Windows rounding sizes up to the nearest display pixel.
		/// This method tells you what the number of display pixels that the desktop
		/// is rendered into.
		/// </remarks>
		/// <value>Server desktop size</value>
		public Size ServerDesktopDisplaySize
		{
			get
			{
				// While no buffer exists, such as before server init or after a status change, the
				// display size is reported as 0x0.
				if (pixelBufferPictureBox != null)
					return pixelBufferPictureBox.Size;
				else
					return new Size(0,0);
			}
		}

		/// <summary>
		/// Check local clipboard and send to the VNC Server if the
		/// clipboard has changed.
		/// </summary>
		public void CheckLocalClipboard()
		{
			// lastClipboardText remembers what was last sent, so polling this method repeatedly
			// sends each distinct text only once.
			if (Clipboard.ContainsText())
			{
				string text = Clipboard.GetText();

				if (text != lastClipboardText)
				{
					viewer.SendClientCutText(text);
					lastClipboardText = text;
				}
			}
			else {
				// When the clipboard holds no text, the memory is reset. Copying the same text
				// again later is then treated as new and sent once more.
				lastClipboardText = null;
			}
		}

		/// <summary>
		/// Gets/sets the invalidation timeout.
		/// By default, regions of the server desktop that receive updates are redrawn
		/// immediately. Setting a non-zero invalidation timeout causes updated regions
		/// to be collected and redrawn together once the timeout has elapsed, which can
		/// reduce flickering and rendering work when many small updates arrive. This is
		/// useful in conjunction with the resize timeout, to ensure smooth rendering when
		/// the server desktop is scaled in the control.
		/// </summary>
		/// <value>Number of milliseconds to wait before redrawing updated regions
		/// of the server desktop.</value>
		public int InvalidationTimeout
		{
			get {
				return invalidationTimeout;
			}
			set {
				invalidationTimeout = value;
				// The interval is only changed while the timer is idle. A batch already waiting
				// keeps its old interval, and the new value is applied when
				// InvalidateServerDesktop next starts the timer. Zero or less means updates are
				// drawn immediately.
				if (value > 0 && !invalidationTimer.Enabled)
					invalidationTimer.Interval = value;
			}
		}

		/// <summary>
		/// Gets/sets the resize timeout.
		/// Set this if you intend to resize this control. If you are running this control
		/// on a slow CPU, setting the resize timeout to a non-zero value may at least
		/// make resizing possible. The timeout is the time
		/// in milliseconds after the VNC Viewer control has been resized, from which rendering is
		/// delayed until the resize completes. The control resize event is invoked far too often
		/// during the process of bringing the control to its new size.
		/// Try setting this to 500 to test the results.
		/// </summary>
		/// <value>Time to wait before calculating the pixel buffer rectangle causing
		/// re-scaling of the server's desktop.</value>
		public int ResizeTimeout
		{
			get {
				return resizeTimeout;
			}
			set {
				resizeTimeout = value;
			}
		}

		/// <summary>
		/// Resize event.
		/// Forces calculations and related work that needs to take place when the control's
		/// size is changed.
		/// </summary>
		/// <param name="e">Parameters for the Control's resize event.</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// Delay processing if resize timeout is specified
			if (resizeTimeout > 0) {
				resizeTimer.Stop();
				resizeTimer.Interval = resizeTimeout;
				resizeTimer.Start();
			}
			else {
				CalculatePixelBufferRectangle();
			}
		}

#region IVNCViewer callbacks
		/// <summary>
		/// Runs on whatever thread the viewer raises its callbacks on. BeginInvoke queues the work
		/// onto the control's UI thread without waiting, so every handler below touches controls
		/// only on that thread. The same pattern is used for every callback in this region.
		/// </summary>
		private void StatusCallback(VNCViewerSDK.IVNCViewerEvents viewer,
									VNCViewerSDK.VNCViewerStatus status,
									string closeReason)
		{
			StatusDelegate statusDelegate = new StatusDelegate(Status);
			object[] args = new object[2] { status, closeReason };
			BeginInvoke(statusDelegate, args);
		}
		/// <summary>
		/// Every status report tears down the displayed desktop and forgets the server size and
		/// pixel format. A later server init or pixel format change has to rebuild them.
		/// </summary>
		private void Status(VNCViewerSDK.VNCViewerStatus status, string closeReason)
		{
			DestroyPixelBuffer();
			serverDesktopSize = new Size(0,0);
			currentPixelFormat = PixelFormat.Undefined;
		}

		private void ServerInitCallback(VNCViewerSDK.IVNCViewerEvents viewer,
										System.Drawing.Size size,
										string desktopName,
										VNCViewerSDK.VNCPixelFormat serverNativePixelFormat)
		{
			ServerInitDelegate serverInitDelegate = new ServerInitDelegate(ServerInit);
			object[] args = new object[2] { size, serverNativePixelFormat };
			BeginInvoke(serverInitDelegate, args);
		}
		/// <summary>
		/// Called on the UI thread once the server has sent its initial desktop size and native
		/// format. The size is stored even if no buffer is created, so a later pixel format change
		/// builds the buffer at the right size.
		/// </summary>
		private void ServerInit(System.Drawing.Size size,
								VNCViewerSDK.VNCPixelFormat serverNativePixelFormat)
		{
			PixelFormat pixelFormat = PixelBuffer.ConvertPixelFormat(serverNativePixelFormat);
			serverDesktopSize = size;

			// A buffer is only built when the server's native format already matches the one
			// requested. Otherwise nothing is shown until PixelFormatChanged reports a format that
			// converts to something other than Undefined.
			if (pixelFormat == desiredPixelFormat) {
				// Create pixel buffer if pixel formats match
				CreatePixelBuffer(pixelFormat);
			}
		}

		private void PixelFormatChangedCallback(VNCViewerSDK.IVNCViewerEvents sender,
												VNCViewerSDK.VNCPixelFormat newVncPixelFormat)
		{
			PixelFormatChangedDelegate pixelFormatDelegate =
					new PixelFormatChangedDelegate(PixelFormatChanged);
			object[] args = new object[1] { newVncPixelFormat };
			BeginInvoke(pixelFormatDelegate, args);
		}
		/// <summary>
		/// Formats that ConvertPixelFormat cannot map come back as Undefined. For those, the buffer
		/// is dropped rather than drawing pixels in a layout it cannot read.
		/// </summary>
		private void PixelFormatChanged(VNCViewerSDK.VNCPixelFormat newVncPixelFormat)
		{
			PixelFormat newPixelFormat =
						PixelBuffer.ConvertPixelFormat(newVncPixelFormat);


			// (Re)Create pixel buffer if the new pixel format is usable
			if (newPixelFormat != PixelFormat.Undefined)
				CreatePixelBuffer(newPixelFormat);
			else
				DestroyPixelBuffer();
		}

		private void DesktopResizeCallback(VNCViewerSDK.IVNCViewerEvents sender,
										   System.Drawing.Size size)
		{
			DesktopResizeDelegate desktokResizeDelegate = new DesktopResizeDelegate(DesktopResize);
			object[] args = new object[1] { size };
			BeginInvoke(desktokResizeDelegate, args);
		}
		private void DesktopResize(System.Drawing.Size newSize)
		{
			// Re-render the desktop by copying it into a new buffer
			serverDesktopSize = newSize;

			if (pixelBuffer != null) {
				// The new buffer is built from the old one before the old one is destroyed, so the
				// existing picture carries over into the resized buffer. Reversing these two steps
				// would lose the current image.
				PixelBuffer newPixelBuffer = new PixelBuffer(this, pixelBuffer, serverDesktopSize);
				DestroyPixelBuffer();
				pixelBuffer = newPixelBuffer;
				// The picture box is rebuilt for the new buffer because DestroyPixelBuffer removed
				// and disposed the old one.
				pixelBufferPictureBox = new PixelBufferPixelBox(viewer, pixelBuffer);
				Controls.Add(pixelBufferPictureBox);
				CalculatePixelBufferRectangle();
			}
		}

		private void ColorMapChangedCallback(	VNCViewerSDK.IVNCViewerEvents sender,
												System.Drawing.Color[] colorMap)
		{
			ColorMapChangedDelegate colorMapDelegate = new ColorMapChangedDelegate(colorMapChanged);
			object[] args = new object[1] { colorMap };
			BeginInvoke(colorMapDelegate, args);
		}
		private void colorMapChanged(System.Drawing.Color[] colorMap)
		{
			if (pixelBuffer != null)
				pixelBuffer.colorMapChanged(colorMap);
		}
		private void ImageRectangleCallback(VNCViewerSDK.IVNCViewerEvents sender,
											System.Drawing.Rectangle rectangle,
											IntPtr pixelData,
											int pixelDataLength)
		{
			// The handler runs later on the UI thread, so the bytes are copied out of the native
			// memory now. The queued call then holds its own managed array instead of a pointer.
			byte[] pixelBytes = new byte[pixelDataLength];
			Marshal.Copy(pixelData, pixelBytes, 0, pixelDataLength);

			ImageRectangleDelegate imageRectangleDelegate = new ImageRectangleDelegate(imageRectangle);
			object[] args = new object[2] { rectangle, pixelBytes };
			BeginInvoke(imageRectangleDelegate, args);
		}
		private void imageRectangle(System.Drawing.Rectangle rectangle, byte[] pixelData)
		{
			if (pixelBuffer != null)
				pixelBuffer.imageRectangle(rectangle, pixelData);
		}

		private void CopyRectangleCallback(VNCViewerSDK.IVNCViewerEvents sender,
										   System.Drawing.Rectangle destination,
										   System.Drawing.Point source)
		{
			CopyRectangleDelegate copyRectangleDelegate = new CopyRectangleDelegate(copyRectangle);
			object[] args = new object[2] { destination, source };
			BeginInvoke(copyRectangleDelegate, args);
		}
		private void copyRectangle(System.Drawing.Rectangle destination, System.Drawing.Point source)
		{
			if (pixelBuffer != null)
				pixelBuffer.copyRectangle(destination, source);
		}

		private void FillRectangleCallback(	VNCViewerSDK.IVNCViewerEvents sender,
											System.Drawing.Rectangle rectangle,
											IntPtr pixelData,
											int pixelDataLength)
		{
			// The fill colour is copied here for the same reason as in ImageRectangleCallback: the
			// queued call runs after this callback has returned.
			byte[] pixelBytes = new byte[pixelDataLength];
			Marshal.Copy(pixelData, pixelBytes, 0, pixelDataLength);

			FillRectangleDelegate fillRectangleDelegate = new FillRectangleDelegate(fillRectangle);
			object[] args = new object[2] { rectangle, pixelBytes };
			BeginInvoke(fillRectangleDelegate, args);
		}
		private void fillRectangle(System.Drawing.Rectangle rectangle, byte[] pixel)
		{
			if (pixelBuffer != null)
				pixelBuffer.fillRectangle(rectangle, pixel);
		}

		private void ServerCutTextCallback(VNCViewerSDK.IVNCViewerEvents sender, string text)
		{
			ServerCutTextDelegate serverCutTextDelegate = new ServerCutTextDelegate(serverCutText);
			object[] args = new object[1] { text };
			BeginInvoke(serverCutTextDelegate, args);
		}
		private void serverCutText(string text)
		{
			// Null or empty server text is ignored, so the local clipboard is never cleared by the
			// server.
			if (!string.IsNullOrEmpty(text))
				Clipboard.SetText(text);
		}
#endregion

#region Delegates
		private delegate void ColorMapChangedDelegate(System.Drawing.Color[] colorMap);
		private delegate void CopyRectangleDelegate(System.Drawing.Rectangle destination, System.Drawing.Point source);
		private delegate void DesktopResizeDelegate(System.Drawing.Size newSize);
		private delegate void FillRectangleDelegate(System.Drawing.Rectangle rectangle, byte[] pixel);
		private delegate void ImageRectangleDelegate(System.Drawing.Rectangle rectangle, byte[] pixelData);
		private delegate void PixelFormatChangedDelegate(VNCViewerSDK.VNCPixelFormat newVncPixelFormat);
		private delegate void ServerCutTextDelegate(string text);
		private delegate void ServerInitDelegate(System.Drawing.Size size, VNCViewerSDK.VNCPixelFormat serverNativePixelFormat);
		private delegate void StatusDelegate(VNCViewerSDK.VNCViewerStatus status, string closeReason);
#endregion

#region Timers
		/// <summary>
		/// The timer is stopped first, so it only runs again when InvalidateServerDesktop queues a
		/// new update. The accumulated rectangle is cleared after it has been drawn.
		/// </summary>
		private void invalidationTimer_Tick(object sender, EventArgs e)
		{
			invalidationTimer.Stop();
			InvalidateServerDesktopNow(invalidRectangle);
			invalidRectangle = Rectangle.Empty;
		}

		private void resizeTimer_Tick(object sender, EventArgs e)
		{
			resizeTimer.Stop();
			CalculatePixelBufferRectangle();
		}
#endregion

#region Cleanup
		/// <summary>
		/// Finalizer (destructor) for the viewer control.
		/// </summary>
		~VNCViewerControl()
		{
			Cleanup();
		}

		/// <summary>
		/// Cleans up native resources.
		/// Called when the object is destroyed.
		/// </summary>
		private void Cleanup()
		{
			// Each block checks for null and then sets the field to null, so Cleanup can run from
			// both Dispose and the finalizer without releasing anything twice.
			if (viewer != null)
			{
				viewer.OnStatusCallback -=
					new VNCViewerSDK.VNCViewerStatusCallbackHandler(StatusCallback);
				viewer.OnServerInitCallback -=
					new VNCViewerSDK.VNCViewerServerInitCallbackHandler(ServerInitCallback);
				viewer.OnPixelFormatChangedCallback -=
					new VNCViewerSDK.VNCViewerPixelFormatChangedCallbackHandler(PixelFormatChangedCallback);
				viewer.OnDesktopResizeCallback -=
					new VNCViewerSDK.VNCViewerDesktopResizeCallbackHandler(DesktopResizeCallback);
				viewer.OnColorMapChangedCallback -=
					new VNCViewerSDK.VNCViewerColorMapChangedCallbackHandler(ColorMapChangedCallback);
				viewer.OnImageRectangleCallback -=
					new VNCViewerSDK.VNCViewerImageRectangleCallbackHandler(ImageRectangleCallback);
				viewer.OnCopyRectangleCallback -=
					new VNCViewerSDK.VNCViewerCopyRectangleCallbackHandler(CopyRectangleCallback);
				viewer.OnFillRectangleCallback -=
					new VNCViewerSDK.VNCViewerFillRectangleCallbackHandler(FillRectangleCallback);
				viewer.OnServerCutTextCallback -=
					new VNCViewerSDK.VNCViewerServerCutTextCallbackHandler(ServerCutTextCallback);

				// Callbacks are unhooked before the viewer is stopped and disposed, so no queued
				// BeginInvoke targets a control that is going away.
				viewer.Stop();
				viewer.Dispose();
				viewer = null;
			}

			if (invalidationTimer != null)
			{
				invalidationTimer.Stop();
				invalidationTimer.Dispose();
				invalidationTimer = null;
			}
			if (resizeTimer != null)
			{
				resizeTimer.Stop();
				resizeTimer.Dispose();
				resizeTimer = null;
			}
		}
#endregion

#region Screen Updates

		internal void InvalidateServerDesktop()
		{
			InvalidateServerDesktop(Rectangle.FromLTRB(0,0,serverDesktopSize.Width,serverDesktopSize.Height));
		}
		internal void InvalidateServerDesktop(Rectangle r)
		{
			if (pixelBufferPictureBox != null)
			{
				if (invalidationTimeout <= 0)
				{
					// No timeout - process updates immediately
					InvalidateServerDesktopNow(r);
				}
				else
				{
					// Updates arriving within the timeout are merged into one bounding rectangle
					// and drawn in a single pass when the timer fires.
					invalidRectangle = Rectangle.Union(invalidRectangle, r);
					// A running timer is left alone, so a steady stream of updates still gets
					// drawn every invalidationTimeout ms instead of being postponed indefinitely.
					if (!invalidationTimer.Enabled)
					{
						invalidationTimer.Interval = invalidationTimeout;
						invalidationTimer.Start();
					}
				}
			}
		}

		/// <summary>
		/// The incoming rectangle is in server desktop pixels. When the picture box is zoomed, it
		/// has to be mapped to display pixels before invalidating.
		/// </summary>
		private void InvalidateServerDesktopNow(Rectangle r)
		{
			// Scale the rectangle to the displayed size and expand it slightly
			if (pixelBufferPictureBox.Size != serverDesktopSize)
			{
				// One factor serves both axes because CalculatePixelBufferRectangle keeps the
				// desktop's aspect ratio. Example: desktop width 1920, box width 960 gives a
				// factor of 0.5.
				double scaleFactor =
					(double)pixelBufferPictureBox.Width / serverDesktopSize.Width;
				// The origin is truncated and moved back one pixel, clamped at 0, so rounding
				// never leaves a stale edge. Example: x = 101 at 0.5 gives 50 - 1 = 49.
				r.X = Math.Max((int)(r.X * scaleFactor) - 1, 0);
				r.Y = Math.Max((int)(r.Y * scaleFactor) - 1, 0);
				// The size is rounded up and grown by two pixels to cover both padded edges, but
				// never beyond the box. Example: width 11 at 0.5 gives ceil(5.5) + 2 = 8.
				r.Width = Math.Min((int)Math.Ceiling(r.Width * scaleFactor) + 2, pixelBufferPictureBox.Width);
				r.Height = Math.Min((int)Math.Ceiling(r.Height * scaleFactor) + 2, pixelBufferPictureBox.Height);
			}
			pixelBufferPictureBox.Invalidate(r);
		}
#endregion

#region Pixel Buffer Rendering
		/// <summary>
		/// The old buffer is always destroyed first, so only one picture box is ever a child of
		/// this control. The picture box's size and position are then fitted to the current control
		/// size.
		/// </summary>
		private void CreatePixelBuffer(PixelFormat pixelFormat)
		{
			DestroyPixelBuffer();
			currentPixelFormat = pixelFormat;

			if (currentPixelFormat != PixelFormat.Undefined)
			{
				pixelBuffer = new PixelBuffer(this, currentPixelFormat, serverDesktopSize);
				pixelBufferPictureBox = new PixelBufferPixelBox(viewer, pixelBuffer);
				Controls.Add(pixelBufferPictureBox);
				CalculatePixelBufferRectangle();
			}
		}

		private void DestroyPixelBuffer()
		{
			// Remove and dispose image box
			if (pixelBufferPictureBox != null)
			{
				Controls.Remove(pixelBufferPictureBox);
				// The image is detached before the box is disposed, so disposing the box does not
				// act on the pixel buffer's image. The buffer is disposed separately below.
				pixelBufferPictureBox.Image = null;
				pixelBufferPictureBox.Dispose();
				pixelBufferPictureBox = null;
			}

			if (pixelBuffer != null)
			{
				pixelBuffer.Dispose();
				pixelBuffer = null;
			}

			// Pending redraws and layout passes are cancelled because they would refer to the box
			// and buffer just released.
			invalidationTimer.Stop();
			resizeTimer.Stop();

			// The cursor is shown again in case it was hidden while over the remote desktop.
			Cursor.Show();

			currentPixelFormat = PixelFormat.Undefined;
		}

		/// <summary>
		/// Places the picture box inside the control. A desktop that fits is shown unscaled and
		/// centred. A desktop that does not fit is shrunk with its aspect ratio kept, centred along
		/// the spare axis.
		/// </summary>
		private void CalculatePixelBufferRectangle()
		{
			if (pixelBufferPictureBox != null)
			{
				Point point = new Point();
				Size size = new Size();

				if (Width >= serverDesktopSize.Width && Height >= serverDesktopSize.Height)
				{
					// Display full size
					point.X = (Width - serverDesktopSize.Width) / 2;
					point.Y = (Height - serverDesktopSize.Height) / 2;
					size = serverDesktopSize;
					pixelBufferPictureBox.SizeMode = PictureBoxSizeMode.Normal;
				}
				else
				{
					// Scaled display
					double desktopAspectRatio =
						(double)serverDesktopSize.Width / serverDesktopSize.Height;
					double windowAspectRatio = (double)Width / Height;

					// If the desktop is narrower in proportion than the control, height is the
					// limit. Example: desktop 1600x1200 (1.33) in a control 800x400 (2.0) gives
					// width 533, height 400 and x = 133.
					if (desktopAspectRatio < windowAspectRatio) {
						size.Width = (int)(Height * desktopAspectRatio);
						size.Height = Height;
						point.X = (Width - size.Width)  / 2;
						point.Y = 0;
					}
					else {
						// Otherwise width is the limit. Example: desktop 1600x900 (1.78) in a
						// control 400x400 gives width 400, height 225 and y = 87.
						size.Width = Width;
						size.Height = (int)(Width / desktopAspectRatio);
						point.X = 0;
						point.Y = (Height - size.Height) / 2;
					}

					pixelBufferPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
				}

				// Location and size are only assigned when they change, which avoids needless
				// layout and repaint of the picture box.
				if (point != pixelBufferPictureBox.Location || size != pixelBufferPictureBox.Size)
				{
					pixelBufferPictureBox.Location = point;
					pixelBufferPictureBox.Size = size;
				}
			}
		}
#endregion

#region Utility functions
		/// <summary>
		/// Orders the formats by depth, then palette before true colour (false sorts before true),
		/// then by red, green and blue maximums. The result is that SupportedPixelFormats lists the
		/// cheapest formats first.
		/// </summary>
		private static int ComparePixelFormats(PixelFormat lhs, PixelFormat rhs)
		{
			VNCViewerSDK.VNCPixelFormat lhsVNCPixelFormat = PixelBuffer.SupportedPixelFormats[lhs];
			VNCViewerSDK.VNCPixelFormat rhsVNCPixelFormat = PixelBuffer.SupportedPixelFormats[rhs];

			if (lhsVNCPixelFormat.depth != rhsVNCPixelFormat.depth)
				// Smallest depth first
				return lhsVNCPixelFormat.depth.CompareTo(rhsVNCPixelFormat.depth);

			if (lhsVNCPixelFormat.trueColorFlag != rhsVNCPixelFormat.trueColorFlag)
				// Palette formats before true colour
				return lhsVNCPixelFormat.trueColorFlag.CompareTo(rhsVNCPixelFormat.trueColorFlag);

			if (lhsVNCPixelFormat.redMax != rhsVNCPixelFormat.redMax)
				// Smallest red max first
				return lhsVNCPixelFormat.redMax.CompareTo(rhsVNCPixelFormat.redMax);

			if (lhsVNCPixelFormat.greenMax != rhsVNCPixelFormat.greenMax)
				// Smallest green max first
				return lhsVNCPixelFormat.greenMax.CompareTo(rhsVNCPixelFormat.greenMax);

			if (lhsVNCPixelFormat.blueMax != rhsVNCPixelFormat.blueMax)
				// Smallest blue max first
				return lhsVNCPixelFormat.blueMax.CompareTo(rhsVNCPixelFormat.blueMax);

			return 0;
		}

#endregion

#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Cleanup runs whether or not disposing is true, so the viewer and timers are released
			// even when only the finalizer reaches this point.
			Cleanup();

			if (disposing)
			{
				if (components != null)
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
			this.resizeTimer = new System.Windows.Forms.Timer(this.components);
			this.invalidationTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// resizeTimer
			// 
			this.resizeTimer.Tick += new System.EventHandler(this.resizeTimer_Tick);
			// 
			// invalidationTimer
			// 
			this.invalidationTimer.Interval = 10;
			this.invalidationTimer.Tick += new System.EventHandler(this.invalidationTimer_Tick);
			this.ResumeLayout(false);
		}
		#endregion
#endregion
	}
}
