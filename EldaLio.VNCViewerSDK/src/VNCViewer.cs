/*
 * Wraps one native VNC viewer handle and turns its callbacks into .NET events. The constructor
 * wraps eleven private methods as unmanaged function pointers, passes them to the SDK's create
 * call and keeps the returned handle in nativeViewer. Public methods forward to the matching sdk
 * entry point with that handle. When the native side calls back, each private callback converts
 * pointers, structs and byte buffers into managed values and invokes the event's backing field if
 * anyone subscribed. Clipboard text uses one shared encoding in both directions, and Dispose
 * releases the handle once, whether it is called directly or from the finalizer.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;

using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using Color = System.Drawing.Color;

namespace EldaLio.VNCViewerSDK
{
    /// <summary>
    /// Owns the native viewer for its lifetime and implements both the command interface and the
    /// event interface on the same object, so event senders are always this instance.
    /// </summary>
    internal class VNCViewer : IVNCViewer, IVNCViewerEvents, IDisposable
    {
        /// <summary>
        /// Each native callback signature below uses StdCall so the function pointers made from
        /// these delegates match what the native library invokes; every signature starts with the
        /// viewer and context pointers, which the managed callbacks receive but do not use.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void NativeColorMapChangedCallbackDelegate(IntPtr pViewer, IntPtr pContext, IntPtr colorMap, uint colorMapSize);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void NativeCopyRectangleCallbackDelegate(IntPtr pViewer, IntPtr pContext, ref VNCRectangle pDestination, ref VNCPoint pSource);

        /// <summary>
        /// The int result reports back to the native caller whether credentials were supplied;
        /// pUsername and pPassword point to slots the callback fills with string pointers.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int NativeCredentialsCallbackDelegate(IntPtr pViewer, IntPtr pContext, IntPtr pUsername, IntPtr pPassword);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void NativeDesktopResizeCallbackDelegate(IntPtr pViewer, IntPtr pContext, ushort width, ushort height);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void NativeFillRectangleCallbackDelegate(IntPtr pViewer, IntPtr pContext, ref VNCRectangle pRectangle, IntPtr pixelData, int pixelDataLength);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void NativeImageRectangleCallbackDelegate(IntPtr pViewer, IntPtr pContext, ref VNCRectangle pRectangle, IntPtr pixelData, int pixelDataLength);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void NativePixelFormatChangedCallbackDelegate(IntPtr pViewer, IntPtr pContext, ref VNCPixelFormat pNewPixelFormat);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void NativeServerCutTextCallbackDelegate(IntPtr pViewer, IntPtr pContext, IntPtr clipboardText, uint clipboardTextLength);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void NativeServerInitCallbackDelegate(IntPtr pViewer, IntPtr pContext, ushort width, ushort height, IntPtr desktopName, ref VNCPixelFormat pServerNativePixelFormat);

        /// <summary>
        /// Fingerprint and signature arrive as raw buffers with explicit byte lengths, so no
        /// terminator is assumed.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int NativeServerSignatureCallbackDelegate(IntPtr pViewer, IntPtr pContext, IntPtr serverName, IntPtr fingerprint, uint fingerprintLength, IntPtr signature, uint signatureLength);

        /// <summary>
        /// The last pointer carries extra detail whose layout depends on status; see
        /// nativeStatusCallback.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int NativeStatusCallbackDelegate(IntPtr pViewer, IntPtr pContext, VNCViewerStatus status, IntPtr unused);

        /// <summary>
        /// Backing fields for the public events: each holds the combined subscriber list, or null
        /// when nobody has subscribed, and the native callbacks test for null before invoking.
        /// </summary>
        private VNCViewerStatusCallbackHandler eventStatusCallbackHandler;
        private VNCViewerCredentialsCallbackHandler eventCredentialsCallbackHandler;
        private VNCViewerServerSignatureCallbackHandler eventServerSignatureCallbackHandler;
        private VNCViewerServerInitCallbackHandler eventServerInitCallbackHandler;
        private VNCViewerPixelFormatChangedCallbackHandler eventPixelFormatChangedCallbackHandler;
        private VNCViewerColorMapChangedCallbackHandler eventColorMapChangedCallbackHandler;
        private VNCViewerImageRectangleCallbackHandler eventImageRectangleCallbackHandler;
        private VNCViewerCopyRectangleCallbackHandler eventCopyRectangleCallbackHandler;
        private VNCViewerFillRectangleCallbackHandler eventFillRectangleCallbackHandler;
        private VNCViewerDesktopResizeCallbackHandler eventDesktopResizeCallbackHandler;
        private VNCViewerServerCutTextCallbackHandler eventServerCutTextCallbackHandler;

        /// <summary>
        /// These delegate instances must stay referenced for as long as the native viewer exists,
        /// because only the function pointer made from each one is handed to native code; without
        /// the field the garbage collector could reclaim the delegate while native code still calls
        /// it.
        /// </summary>
        private NativeStatusCallbackDelegate nativeStatusCallbackDelegate;
        private NativeCredentialsCallbackDelegate nativeCredentialsCallbackDelegate;
        private NativeServerSignatureCallbackDelegate nativeServerSignatureCallbackDelegate;
        private NativeServerInitCallbackDelegate nativeServerInitCallbackDelegate;
        private NativePixelFormatChangedCallbackDelegate nativePixelFormatChangedCallbackDelegate;
        private NativeColorMapChangedCallbackDelegate nativeColorMapChangedCallbackDelegate;
        private NativeImageRectangleCallbackDelegate nativeImageRectangleCallbackDelegate;
        private NativeCopyRectangleCallbackDelegate nativeCopyRectangleCallbackDelegate;
        private NativeFillRectangleCallbackDelegate nativeFillRectangleCallbackDelegate;
        private NativeDesktopResizeCallbackDelegate nativeDesktopResizeCallbackDelegate;
        private NativeServerCutTextCallbackDelegate nativeServerCutTextCallbackDelegate;

        /// <summary>
        /// Raised for every native status change, with extra text only for closed connections and
        /// authentication failures.
        /// </summary>
        public event VNCViewerStatusCallbackHandler OnStatusCallback
        {
            // Lock-free subscribe: take a snapshot, build the combined delegate, and publish it
            // only if the field still equals the snapshot; CompareExchange returns the field's
            // actual value, so a mismatch means another thread changed it and the loop retries
            // with that newer value. Every add and remove accessor below uses this same loop.
            add 
            {
                VNCViewerStatusCallbackHandler initial = eventStatusCallbackHandler;
                VNCViewerStatusCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerStatusCallbackHandler) Delegate.Combine(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventStatusCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
            // Delegate.Remove of a handler that is not in the list returns the list unchanged, so
            // the exchange succeeds and nothing is lost.
            remove
            {
                VNCViewerStatusCallbackHandler initial = eventStatusCallbackHandler;
                VNCViewerStatusCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerStatusCallbackHandler) Delegate.Remove(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventStatusCallbackHandler, proposedNew, computed);

                } while (initial != computed);
            }
        }

        /// <summary>
        /// Raised when the native side asks for a username and/or password; the handler's out
        /// values are copied into native strings.
        /// </summary>
        public event VNCViewerCredentialsCallbackHandler OnCredentialsCallback
        {
            add 
            {
                VNCViewerCredentialsCallbackHandler initial = eventCredentialsCallbackHandler;
                VNCViewerCredentialsCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerCredentialsCallbackHandler) Delegate.Combine(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventCredentialsCallbackHandler, proposedNew, computed);

                } while (initial != computed);
            }
            remove
            {
                VNCViewerCredentialsCallbackHandler initial = eventCredentialsCallbackHandler;
                VNCViewerCredentialsCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerCredentialsCallbackHandler) Delegate.Remove(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventCredentialsCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
        }

        /// <summary>
        /// Raised with the server name, fingerprint and signature bytes; whether the handler throws
        /// decides the value returned to native code.
        /// </summary>
        public event VNCViewerServerSignatureCallbackHandler OnServerSignatureCallback
        {
            add 
            {
                VNCViewerServerSignatureCallbackHandler initial = eventServerSignatureCallbackHandler;
                VNCViewerServerSignatureCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerServerSignatureCallbackHandler) Delegate.Combine(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventServerSignatureCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
            remove
            {
                VNCViewerServerSignatureCallbackHandler initial = eventServerSignatureCallbackHandler;
                VNCViewerServerSignatureCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerServerSignatureCallbackHandler) Delegate.Remove(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventServerSignatureCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
        }

        /// <summary>
        /// Raised once the server's desktop size, name and native pixel format are known.
        /// </summary>
        public event VNCViewerServerInitCallbackHandler OnServerInitCallback
        {
            add 
            {
                VNCViewerServerInitCallbackHandler initial = eventServerInitCallbackHandler;
                VNCViewerServerInitCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerServerInitCallbackHandler) Delegate.Combine(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventServerInitCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
            remove
            {
                VNCViewerServerInitCallbackHandler initial = eventServerInitCallbackHandler;
                VNCViewerServerInitCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerServerInitCallbackHandler) Delegate.Remove(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventServerInitCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
        }

        /// <summary>
        /// Raised with the new pixel format whenever the native side reports a change.
        /// </summary>
        public event VNCViewerPixelFormatChangedCallbackHandler OnPixelFormatChangedCallback
        {
            add 
            {
                VNCViewerPixelFormatChangedCallbackHandler initial = eventPixelFormatChangedCallbackHandler;
                VNCViewerPixelFormatChangedCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerPixelFormatChangedCallbackHandler) Delegate.Combine(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventPixelFormatChangedCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
            remove
            {
                VNCViewerPixelFormatChangedCallbackHandler initial = eventPixelFormatChangedCallbackHandler;
                VNCViewerPixelFormatChangedCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerPixelFormatChangedCallbackHandler) Delegate.Remove(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventPixelFormatChangedCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
        }

        /// <summary>
        /// Raised with the color map translated into Color values.
        /// </summary>
        public event VNCViewerColorMapChangedCallbackHandler OnColorMapChangedCallback
        {
            add 
            {
                VNCViewerColorMapChangedCallbackHandler initial = eventColorMapChangedCallbackHandler;
                VNCViewerColorMapChangedCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerColorMapChangedCallbackHandler) Delegate.Combine(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventColorMapChangedCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
            remove
            {
                VNCViewerColorMapChangedCallbackHandler initial = eventColorMapChangedCallbackHandler;
                VNCViewerColorMapChangedCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerColorMapChangedCallbackHandler) Delegate.Remove(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventColorMapChangedCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
        }

        /// <summary>
        /// Raised for each rectangle of pixel data; the handler receives the native pointer and
        /// byte length directly.
        /// </summary>
        public event VNCViewerImageRectangleCallbackHandler OnImageRectangleCallback
        {
            add 
            {
                VNCViewerImageRectangleCallbackHandler initial = eventImageRectangleCallbackHandler;
                VNCViewerImageRectangleCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerImageRectangleCallbackHandler) Delegate.Combine(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventImageRectangleCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
            remove
            {
                VNCViewerImageRectangleCallbackHandler initial = eventImageRectangleCallbackHandler;
                VNCViewerImageRectangleCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerImageRectangleCallbackHandler) Delegate.Remove(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventImageRectangleCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
        }

        /// <summary>
        /// Raised when a region should be copied from a source point to a destination rectangle.
        /// </summary>
        public event VNCViewerCopyRectangleCallbackHandler OnCopyRectangleCallback
        {
            add 
            {
                VNCViewerCopyRectangleCallbackHandler initial = eventCopyRectangleCallbackHandler;
                VNCViewerCopyRectangleCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerCopyRectangleCallbackHandler) Delegate.Combine(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventCopyRectangleCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
            remove
            {
                VNCViewerCopyRectangleCallbackHandler initial = eventCopyRectangleCallbackHandler;
                VNCViewerCopyRectangleCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerCopyRectangleCallbackHandler) Delegate.Remove(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventCopyRectangleCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
        }

        /// <summary>
        /// Raised for a rectangle to fill; like the image event, it passes raw native pixel memory.
        /// </summary>
        public event VNCViewerFillRectangleCallbackHandler OnFillRectangleCallback
        {
            add 
            {
                VNCViewerFillRectangleCallbackHandler initial = eventFillRectangleCallbackHandler;
                VNCViewerFillRectangleCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerFillRectangleCallbackHandler) Delegate.Combine(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventFillRectangleCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
            remove
            {
                VNCViewerFillRectangleCallbackHandler initial = eventFillRectangleCallbackHandler;
                VNCViewerFillRectangleCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerFillRectangleCallbackHandler) Delegate.Remove(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventFillRectangleCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
        }

        /// <summary>
        /// Raised with the new desktop size after a resize.
        /// </summary>
        public event VNCViewerDesktopResizeCallbackHandler OnDesktopResizeCallback
        {
            add 
            {
                VNCViewerDesktopResizeCallbackHandler initial = eventDesktopResizeCallbackHandler;
                VNCViewerDesktopResizeCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerDesktopResizeCallbackHandler) Delegate.Combine(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventDesktopResizeCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
            remove
            {
                VNCViewerDesktopResizeCallbackHandler initial = eventDesktopResizeCallbackHandler;
                VNCViewerDesktopResizeCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerDesktopResizeCallbackHandler) Delegate.Remove(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventDesktopResizeCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
        }

        /// <summary>
        /// Raised with clipboard text sent by the server, decoded with cutTextEncoding.
        /// </summary>
        public event VNCViewerServerCutTextCallbackHandler OnServerCutTextCallback
        {
            add 
            {
                VNCViewerServerCutTextCallbackHandler initial = eventServerCutTextCallbackHandler;
                VNCViewerServerCutTextCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerServerCutTextCallbackHandler) Delegate.Combine(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventServerCutTextCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
            remove
            {
                VNCViewerServerCutTextCallbackHandler initial = eventServerCutTextCallbackHandler;
                VNCViewerServerCutTextCallbackHandler computed;
                do
                {
                    computed = initial;
                    var proposedNew = (VNCViewerServerCutTextCallbackHandler) Delegate.Remove(computed, value);
                    initial = System.Threading.Interlocked.CompareExchange(ref eventServerCutTextCallbackHandler, proposedNew, computed);
                } while (initial != computed);
            }
        }

        /// <summary>
        /// Native handle; zero means creation has not succeeded or Dispose has run, and most
        /// methods turn into no-ops in that state.
        /// </summary>
        private IntPtr nativeViewer = IntPtr.Zero;

        /// <summary>
        /// Windows code page 1252 with replacement fallbacks, so characters it cannot represent are
        /// replaced with a substitute on encoding and decoding instead of throwing;
        /// SendClientCutText and nativeServerCutTextCallback both use it, so outgoing and incoming
        /// clipboard text share one byte format.
        /// </summary>
        private Encoding cutTextEncoding = Encoding.GetEncoding(1252, new EncoderReplacementFallback(), new DecoderReplacementFallback());

        /// <summary>
        /// Supplies every native entry point this class calls, plus the string helpers used for
        /// parameters and credentials.
        /// </summary>
        private VNCViewerSDK sdk;

        /// <summary>
        /// Every function pointer must be filled in before the create call, since the callback
        /// table is passed by reference only there; the struct size is sent along so the native
        /// side knows how much of the table it received.
        /// </summary>
        internal VNCViewer (VNCViewerSDK sdk, bool createDesktopWindow)
        {
            this.sdk = sdk;

            // Callback table sent to the native create call; each pair of steps below first stores
            // the delegate in its field and then takes its function pointer.
            var callbacks = new Native.Callbacks();

            nativeStatusCallbackDelegate = new NativeStatusCallbackDelegate(nativeStatusCallback);
            callbacks.pStatusCallback = Marshal.GetFunctionPointerForDelegate(nativeStatusCallbackDelegate);

            nativeCredentialsCallbackDelegate = new NativeCredentialsCallbackDelegate(nativeCredentialsCallback);
            callbacks.pCredentialsCallback = Marshal.GetFunctionPointerForDelegate(nativeCredentialsCallbackDelegate);

            nativeServerSignatureCallbackDelegate = new NativeServerSignatureCallbackDelegate(nativeServerSignatureCallback);
            callbacks.pServerSignatureCallback = Marshal.GetFunctionPointerForDelegate(nativeServerSignatureCallbackDelegate);

            nativeServerInitCallbackDelegate = new NativeServerInitCallbackDelegate(nativeServerInitCallback);
            callbacks.pServerInitCallback = Marshal.GetFunctionPointerForDelegate(nativeServerInitCallbackDelegate);

            nativePixelFormatChangedCallbackDelegate = new NativePixelFormatChangedCallbackDelegate(nativePixelFormatChangedCallback);
            callbacks.pPixelFormatChangedCallback = Marshal.GetFunctionPointerForDelegate(nativePixelFormatChangedCallbackDelegate);

            nativeColorMapChangedCallbackDelegate = new NativeColorMapChangedCallbackDelegate(nativeColorMapChangedCallback);
            callbacks.pColorMapChangedCallback = Marshal.GetFunctionPointerForDelegate(nativeColorMapChangedCallbackDelegate);

            nativeImageRectangleCallbackDelegate = new NativeImageRectangleCallbackDelegate(nativeImageRectangleCallback);
            callbacks.pImageRectangleCallback = Marshal.GetFunctionPointerForDelegate(nativeImageRectangleCallbackDelegate);

            nativeCopyRectangleCallbackDelegate = new NativeCopyRectangleCallbackDelegate(nativeCopyRectangleCallback);
            callbacks.pCopyRectangleCallback = Marshal.GetFunctionPointerForDelegate(nativeCopyRectangleCallbackDelegate);

            nativeFillRectangleCallbackDelegate = new NativeFillRectangleCallbackDelegate(nativeFillRectangleCallback);
            callbacks.pFillRectangleCallback = Marshal.GetFunctionPointerForDelegate(nativeFillRectangleCallbackDelegate);

            nativeDesktopResizeCallbackDelegate = new NativeDesktopResizeCallbackDelegate(nativeDesktopResizeCallback);
            callbacks.pDesktopResizeCallback = Marshal.GetFunctionPointerForDelegate(nativeDesktopResizeCallbackDelegate);

            nativeServerCutTextCallbackDelegate = new NativeServerCutTextCallbackDelegate(nativeServerCutTextCallback);
            callbacks.pServerCutTextCallback = Marshal.GetFunctionPointerForDelegate(nativeServerCutTextCallbackDelegate);

            // createDesktopWindow is sent as 1 or 0 because the native call takes an integer flag.
            nativeViewer = sdk.nativeViewerCreate(ref callbacks, (uint) Marshal.SizeOf(callbacks), createDesktopWindow ? 1 : 0);

            // A zero handle means creation failed; throwing here keeps a viewer without a handle
            // from reaching callers.
            if (nativeViewer == IntPtr.Zero)
                throw new ApplicationException("VNCViewerCreate() failed");
        }

        /// <summary>
        /// Finalizer path: releases the native handle if the object was never disposed explicitly.
        /// </summary>
        ~VNCViewer()
        {
            Dispose();
        }

        /// <summary>
        /// Safe to call repeatedly: the handle is zeroed right after destruction, so a second call,
        /// or the finalizer after an explicit Dispose, skips the native destroy.
        /// </summary>
        public void Dispose()
        {
            if (nativeViewer != IntPtr.Zero)
            {
                sdk.nativeViewerDestroy(nativeViewer);
                nativeViewer = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Connects to serverName; the name is wrapped in Native.StringParameter for the native
        /// call, and nothing happens once the handle is gone.
        /// </summary>
        public void Start(string serverName)
        {
            if (nativeViewer != IntPtr.Zero)
                sdk.nativeViewerStart(nativeViewer, new Native.StringParameter(serverName));
        }

        /// <summary>
        /// Stops the running connection; a no-op after Dispose.
        /// </summary>
        public void Stop()
        {
            if (nativeViewer != IntPtr.Zero)
                sdk.nativeViewerStop(nativeViewer);
        }

        /// <summary>
        /// Returns an empty string instead of calling native code when there is no handle.
        /// </summary>
        public string GetParameter(string name)
        {
            if (nativeViewer == IntPtr.Zero)
                return "";
            // The native call returns a string pointer, which sdk.ConvertAndFreeString turns into
            // the managed result.
            IntPtr pString = sdk.nativeViewerGetParameter(nativeViewer, new Native.StringParameter(name));
            return sdk.ConvertAndFreeString(pString);
        }

        /// <summary>
        /// Both name and value are wrapped as native string parameters; ignored after Dispose.
        /// </summary>
        public void SetParameter(string name, string newValue)
        {
            if (nativeViewer != IntPtr.Zero)
                sdk.nativeViewerSetParameter(nativeViewer, new Native.StringParameter(name), new Native.StringParameter(newValue));
        }

        /// <summary>
        /// Returns 0 without a handle, which DisplayUpdatesEnabled then reads as false.
        /// </summary>
        public int GetProperty(VNCViewerProperty id)
        {
            if (nativeViewer == IntPtr.Zero)
                return 0;

            return sdk.nativeViewerGetProperty(nativeViewer, id);
        }

        /// <summary>
        /// The struct is passed by reference to native code, but since the parameter is a local
        /// copy the caller's value is never changed.
        /// </summary>
        public void SetPixelFormat(VNCPixelFormat pixelFormat)
        {
            if (nativeViewer != IntPtr.Zero)
                sdk.nativeViewerSetPixelFormat(nativeViewer, ref pixelFormat);
        }

        /// <summary>
        /// Coordinates are narrowed to ushort in the default unchecked context, which keeps only
        /// the low 16 bits: X = -1 becomes 65535 and X = 70000 becomes 4464.
        /// </summary>
        public void SendPointerEvent(VNCPointerDeviceButton buttonMask, Point location)
        {
            sdk.nativeViewerSendPointerEvent(nativeViewer, buttonMask, (ushort)location.X, (ushort)location.Y);
        }

        /// <summary>
        /// Passes the license string together with its character count.
        /// </summary>
        public void SetLicense(string license)
        {
            sdk.nativeViewerSetLicense(nativeViewer, license, (uint)license.Length);
        }

        /// <summary>
        /// The getter reads the DisplayUpdatesEnabled property, treating any nonzero value as true;
        /// the setter sends the flag to native code as byte 1 or 0.
        /// </summary>
        public bool DisplayUpdatesEnabled
        {
            get { return GetProperty(VNCViewerProperty.DisplayUpdatesEnabled) != 0; }
            set { sdk.nativeViewerEnableDisplayUpdates(nativeViewer, value ? (byte)1 : (byte)0); }
        }

        /// <summary>
        /// The key event type is narrowed to a byte for the native call; keySymbol is passed
        /// unchanged.
        /// </summary>
        public void SendKeyEvent(VNCKeyEventType eventType, uint keySymbol)
        {
            sdk.nativeViewerSendKeyEvent(nativeViewer, (byte)eventType, keySymbol);
        }

        /// <summary>
        /// Encodes the text with cutTextEncoding into memory and sends the bytes with an explicit
        /// length, so no terminator is added.
        /// </summary>
        public void SendClientCutText(string text)
        {
            unsafe
            {
                // text.Length is only an initial capacity; the stream grows if the encoding needs
                // more bytes.
                using (var stm = new MemoryStream(text.Length))
                using (var writer = new StreamWriter(stm, cutTextEncoding))
                {
                    writer.Write(text);
                    // Flush is needed before reading the stream, because StreamWriter buffers
                    // characters and the stream would otherwise still be empty or short.
                    writer.Flush();
                    // GetBuffer returns the stream's underlying array, which can be longer than
                    // the written data, so stm.Length rather than the array length gives the byte
                    // count; fixed pins the array during the native call. For empty text the array
                    // is empty, so the pinned pointer is null and the length is 0.
                    fixed (byte* textBuffer = stm.GetBuffer())
                        sdk.nativeViewerSendClientCutText(nativeViewer, new IntPtr(textBuffer), (uint) stm.Length);
                }
            }
        }

        /// <summary>
        /// The extra-status pointer is read in one of two layouts: for ConnectionClosed it points
        /// to a VNCConnClose struct whose reasonString is an ANSI string, and for
        /// AuthenticationFailure it is the ANSI string itself. For every other status the handler
        /// gets null. When nobody subscribed, nothing is read at all, and the result is 0 in every
        /// case.
        /// </summary>
        private int nativeStatusCallback(IntPtr pViewer, IntPtr pContext, VNCViewerStatus status, IntPtr pMoreStatus)
        {
            if (eventStatusCallbackHandler != null)
            {
                string sMoreStatus = null;
                if (status == VNCViewerStatus.ConnectionClosed)
                {
                    VNCConnClose closeDetails = (VNCConnClose)Marshal.PtrToStructure(pMoreStatus, typeof(VNCConnClose));
                    sMoreStatus = Marshal.PtrToStringAnsi(closeDetails.reasonString);
                }
                else if (status == VNCViewerStatus.AuthenticationFailure)
                {
                    sMoreStatus = Marshal.PtrToStringAnsi(pMoreStatus);
                }
                eventStatusCallbackHandler(this, status, sMoreStatus);
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 after filling the requested slots and 1 when there is no handler or the
        /// handler throws. The two bool arguments tell the handler which of username and password
        /// the native side asked for, based on whether each slot pointer is non-zero.
        /// </summary>
        private int nativeCredentialsCallback(IntPtr pViewer, IntPtr pContext, IntPtr pUsername, IntPtr pPassword)
        {
            if (eventCredentialsCallbackHandler == null)
            {
                return 1;
            }

            try
            {
                string username, password;
                eventCredentialsCallbackHandler(this, pUsername != IntPtr.Zero, out username, pPassword != IntPtr.Zero, out password);
                
                // Each slot receives a pointer to a native copy of the string made by
                // sdk.AllocString; a slot the native side did not pass is left alone.
                if (pUsername != IntPtr.Zero)
                    Marshal.WriteIntPtr(pUsername, sdk.AllocString(username));

                if (pPassword != IntPtr.Zero)
                    Marshal.WriteIntPtr(pPassword, sdk.AllocString(password));

                return 0;
            }

            catch
            {
                // On failure the provided slots are set to zero so the native side does not read
                // an unset pointer.
                if (pUsername != IntPtr.Zero)
                    Marshal.WriteIntPtr(pUsername, IntPtr.Zero);

                if (pPassword != IntPtr.Zero)
                    Marshal.WriteIntPtr(pPassword, IntPtr.Zero);

                return 1;
            }
        }

        /// <summary>
        /// Returns 1 when there is no handler or the handler returns normally, and 0 when the
        /// handler throws.
        /// </summary>
        private int nativeServerSignatureCallback(IntPtr pViewer, IntPtr pContext, IntPtr serverName, IntPtr fingerprint, uint fingerprintLength, IntPtr signature, uint signatureLength)
        {
            if (eventServerSignatureCallbackHandler == null)
                return 1;

            // Both buffers are copied into managed arrays before the handler runs, so the
            // handler's arrays stay valid after the callback returns; a length of 0 gives an empty
            // array.
            var chFingerprint = new byte[fingerprintLength];
            Marshal.Copy(fingerprint, chFingerprint, 0, (int)fingerprintLength);

            var chSignature = new byte[signatureLength];
            Marshal.Copy(signature, chSignature, 0, (int) signatureLength);

            try
            {
                eventServerSignatureCallbackHandler(this, Marshal.PtrToStringAnsi(serverName), chFingerprint, chSignature);
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Packs width and height into a Size and decodes the desktop name as ANSI before raising
        /// the event; without a subscriber the call does nothing.
        /// </summary>
        private void nativeServerInitCallback(IntPtr pViewer, IntPtr pContext, ushort width, ushort height, IntPtr desktopName, ref VNCPixelFormat pServerNativePixelFormat)
        {
            if (eventServerInitCallbackHandler == null)
                return;

            eventServerInitCallbackHandler(this, new Size(width, height), Marshal.PtrToStringAnsi(desktopName), pServerNativePixelFormat);
        }

        /// <summary>
        /// The pixel format arrives by reference and is passed to the handler by value, so the
        /// handler gets its own copy.
        /// </summary>
        unsafe private void nativePixelFormatChangedCallback(IntPtr pViewer, IntPtr pContext, ref VNCPixelFormat pNewPixelFormat)
        {
            if (eventPixelFormatChangedCallbackHandler == null)
                return;

            eventPixelFormatChangedCallbackHandler(this, pNewPixelFormat);
        }

        /// <summary>
        /// Each color map entry takes 4 bytes, of which the first three are read as red, green and
        /// blue and the fourth is skipped. For colorMapSize 2 the entries start at offsets 0 and 4,
        /// so bytes 0-2 and 4-6 are used.
        /// </summary>
        private void nativeColorMapChangedCallback(IntPtr pViewer, IntPtr pContext, IntPtr colorMap, uint colorMapSize)
        {
            if (eventColorMapChangedCallbackHandler == null)
                return;

            var map = new Color[colorMapSize];

            for (int sourceOffset = 0, i = 0; i < colorMapSize; sourceOffset += 4, i++)
            {
                // The three-argument Color.FromArgb sets alpha to 255, so every map entry is fully
                // opaque.
                map[i] = Color.FromArgb(
                    Marshal.ReadByte(colorMap, sourceOffset),
                    Marshal.ReadByte(colorMap, sourceOffset + 1),
                    Marshal.ReadByte(colorMap, sourceOffset + 2));
            }

            eventColorMapChangedCallbackHandler(this, map);
        }

        /// <summary>
        /// The rectangle struct is converted to a System.Drawing.Rectangle, while pixelData is
        /// passed on as the native pointer with its length, without copying.
        /// </summary>
        private void nativeImageRectangleCallback(IntPtr pViewer, IntPtr pContext, ref VNCRectangle pRectangle, IntPtr pixelData, int pixelDataLength)
        {
            if (eventImageRectangleCallbackHandler != null)
                eventImageRectangleCallbackHandler(this, (Rectangle)pRectangle, pixelData, pixelDataLength);
        }

        /// <summary>
        /// Destination rectangle and source point are both converted to System.Drawing types before
        /// the handler is called.
        /// </summary>
        private void nativeCopyRectangleCallback(IntPtr pViewer, IntPtr pContext, ref VNCRectangle pDestination, ref VNCPoint pSource)
        {
            if (eventCopyRectangleCallbackHandler != null)
                eventCopyRectangleCallbackHandler(this, (Rectangle)pDestination, (Point)pSource);
        }

        /// <summary>
        /// Same conversion as the image callback: the rectangle is converted, and the raw pixel
        /// pointer and byte length are passed through unchanged.
        /// </summary>
        private void nativeFillRectangleCallback(IntPtr pViewer, IntPtr pContext, ref VNCRectangle pRectangle, IntPtr pixelData, int pixelDataLength)
        {
            if (eventFillRectangleCallbackHandler != null)
                eventFillRectangleCallbackHandler(this, (Rectangle)pRectangle, pixelData, pixelDataLength);
        }

        /// <summary>
        /// Width and height are ushort, so the Size handed to subscribers ranges from 0 to 65535 in
        /// each dimension.
        /// </summary>
        private void nativeDesktopResizeCallback(IntPtr pViewer, IntPtr pContext, ushort width, ushort height)
        {
            if (eventDesktopResizeCallbackHandler != null)
                eventDesktopResizeCallbackHandler(this, new Size(width, height));
        }

        /// <summary>
        /// The String constructor decodes exactly clipboardTextLength bytes from the pointer with
        /// cutTextEncoding, so the native text needs no terminator and undecodable bytes are
        /// replaced rather than causing an error.
        /// </summary>
        unsafe private void nativeServerCutTextCallback(IntPtr pViewer, IntPtr pContext, IntPtr clipboardText, uint clipboardTextLength)
        {
            if (eventServerCutTextCallbackHandler != null)
            {
                eventServerCutTextCallbackHandler(this, new String ((sbyte *) clipboardText, 0, (int) clipboardTextLength, cutTextEncoding));
            }
        }
    }
}
