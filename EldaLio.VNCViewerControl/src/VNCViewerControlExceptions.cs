using System;
using System.Drawing.Imaging;
using EldaLio.VNCViewerSDK;

namespace EldaLio.VNCViewerControl
{
    /// <summary>
    /// Base class for VNCViewerControl exceptions.
    /// </summary>
    public class VNCViewerControlException : ApplicationException
    {
        /// <summary>
        /// Both constructors pass the reason straight to the base, so the message is exactly the
        /// reason given.
        /// </summary>
        public VNCViewerControlException(string reason) : base(reason) {}
        public VNCViewerControlException(string reason, Exception inner) : base(reason, inner) {}
    }

    /// <summary>
    /// Exception signalling that the server has requested authentication. This
    /// exception is only thrown when a custom (non-default) authentication handler
    /// has been added by methods on the VNC viewer.
    /// </summary>
    /// <seealso cref="EldaLio.VNCViewerControl.VNCViewerControl.AddNoAuthAuthenticationHandler"/>
    /// <seealso cref="EldaLio.VNCViewerControl.VNCViewerControl.AddVNCAuthenticationHandler"/>
    /// <seealso cref="EldaLio.VNCViewerControl.VNCViewerControl.AddIdentityAuthenticationHandler"/>
    public class AuthenticationRequiredException : VNCViewerControlException {

        /// <summary>
        /// The message is fixed. Which handler caused the exception can only be carried by the
        /// inner exception.
        /// </summary>
        private const string text = "The VNC server requires you to authenticate yourself.";

        public AuthenticationRequiredException()
        : base(text) {}

        public AuthenticationRequiredException(Exception inner)
        : base(text, inner) {}
    }

    /// <summary>
    /// Signals that the SDK does not support the requested pixel format for the
    /// pixel buffer. This exception will thrown to signal that the server's pixel
    /// format in a setPixelFormat message is not one that is supported; or when a
    /// pixel format selected by the viewer is unsupported.
    /// </summary>
    public class UnsupportedPixelFormatException : VNCViewerControlException {

        /// <summary>
        /// The message is formatted with the format's ToString, so either type of pixel format can
        /// be named in it.
        /// </summary>
        public UnsupportedPixelFormatException(PixelFormat pixelFormat)
        : base(String.Format(text, pixelFormat)){}

        public UnsupportedPixelFormatException(PixelFormat pixelFormat, Exception inner)
        : base(String.Format(text, pixelFormat), inner) { }

        public UnsupportedPixelFormatException(VNCPixelFormat pixelFormat)
        : base(String.Format(text, pixelFormat)) { }

        public UnsupportedPixelFormatException(VNCPixelFormat pixelFormat, Exception inner)
        : base(String.Format(text, pixelFormat), inner) { }

        private const string text = "VNCViewerControl does not support the pixel format {0}.";

    }

    /// <summary>
    /// Signals that the System.Drawing.Bitmap implementation does not support any pixel 
    /// formats.
    /// </summary>
    public class NoSupportedPixelFormatsException : VNCViewerControlException {
        /// <summary>
        /// Thrown from the static constructor of PixelBuffer, so the runtime reports it as a
        /// TypeInitializationException wrapping this one.
        /// </summary>
        private const string text = "The System.Drawing.Bitmap implementation does not support any pixel formats that are usable by the RFB protocol.";
        public NoSupportedPixelFormatsException() : base(text) {}
        public NoSupportedPixelFormatsException(Exception inner) : base(text, inner)  {}
    }

    /// <summary>
    /// Signals that a VNC viewer control was put into an illegal state by running
    /// an operation while the VNC viewer was running (for example, starting an
    /// operation that expects the viewer to be stopped).
    /// </summary>
    public class IllegalOperationWhileRunningException : VNCViewerControlException {
        private const string text = "This operation is not allowed while the VNC viewer is running.";

        public IllegalOperationWhileRunningException()
        : base(text) { }

        public IllegalOperationWhileRunningException(Exception inner)
        : base(text, inner) { }
    }
}
