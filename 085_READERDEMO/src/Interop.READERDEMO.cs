/*
 * Receives reader event callbacks through the ILorbevelReaderEvents interface and passes each one
 * to a matching public delegate field. Code outside this class assigns handlers to those fields. A
 * callback whose field is null is dropped without effect. Arguments pass through unchanged, and
 * each handler runs synchronously on whatever thread made the callback, so any exception it throws
 * goes back to that caller. The attributes expose no class interface of its own to COM, only the
 * interfaces it implements, and mark the class hidden in type libraries.
 */
namespace READERDEMO {
    
    // Event sink helper class declaration
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class ILorbevelReaderEvents_SinkHelper : ILorbevelReaderEvents {
        /// <summary>
        /// There is one field per interface method. A field may hold a combined delegate, in which
        /// case every attached handler runs in order. Assigning a field replaces any earlier
        /// handlers, while += adds to them.
        /// </summary>
        public ILorbevelReaderEvents_OnNotificationOpticalEventHandler m_OnNotificationOpticalDelegate;
        public ILorbevelReaderEvents_OnNotificationRFIDEventHandler m_OnNotificationRFIDDelegate;
        public ILorbevelReaderEvents_OnResultReadyEventHandler m_OnResultReadyDelegate;
        public ILorbevelReaderEvents_OnPassiveAuthenticationEventHandler m_OnPassiveAuthenticationDelegate;
        public ILorbevelReaderEvents_OnTerminalAuthenticationEventHandler m_OnTerminalAuthenticationDelegate;
        public ILorbevelReaderEvents_OnProcessingFinishedEventHandler m_OnProcessingFinishedDelegate;
        public ILorbevelReaderEvents_OnRFIDRequestEventHandler m_OnRFIDRequestDelegate;
        public ILorbevelReaderEvents_OnResultReadyXMLEventHandler m_OnResultReadyXMLDelegate;
        public ILorbevelReaderEvents_OnProcessingStartedEventHandler m_OnProcessingStartedDelegate;
        public ILorbevelReaderEvents_OnImageReadyEventHandler m_OnImageReadyDelegate;
        public ILorbevelReaderEvents_OnVideoDetectionFrameEventHandler m_OnVideoDetectionFrameDelegate;
        public ILorbevelReaderEvents_OnExtPortraitRequestEventHandler m_OnExtPortraitRequestDelegate;
        public ILorbevelReaderEvents_OnLiveCaptureStartedEventHandler m_OnLiveCaptureStartedDelegate;
        
        /// <summary>
        /// Starts at zero, and nothing in this class reads or changes it. It is public, so code
        /// outside the class can store a value here.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create a sink. Setting
        /// the fields to zero and null repeats the runtime defaults. Every callback stays unhandled
        /// until a delegate is assigned.
        /// </summary>
        internal ILorbevelReaderEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnNotificationOpticalDelegate = null;
            this.m_OnNotificationRFIDDelegate = null;
            this.m_OnResultReadyDelegate = null;
            this.m_OnPassiveAuthenticationDelegate = null;
            this.m_OnTerminalAuthenticationDelegate = null;
            this.m_OnProcessingFinishedDelegate = null;
            this.m_OnRFIDRequestDelegate = null;
            this.m_OnResultReadyXMLDelegate = null;
            this.m_OnProcessingStartedDelegate = null;
            this.m_OnImageReadyDelegate = null;
            this.m_OnVideoDetectionFrameDelegate = null;
            this.m_OnExtPortraitRequestDelegate = null;
            this.m_OnLiveCaptureStartedDelegate = null;
        }
        
        /// <summary>
        /// Every callback method follows this pattern. If the field is null the event is ignored.
        /// Otherwise the delegate is called with the same arguments, and the method returns once it
        /// finishes.
        /// </summary>
        public void OnNotificationOptical(int a, int b) {
            if ((this.m_OnNotificationOpticalDelegate != null)) {
                this.m_OnNotificationOpticalDelegate(a, b);
            }
        }
        
        public void OnNotificationRFID(int a, int b) {
            if ((this.m_OnNotificationRFIDDelegate != null)) {
                this.m_OnNotificationRFIDDelegate(a, b);
            }
        }
        
        public void OnResultReady(int a) {
            if ((this.m_OnResultReadyDelegate != null)) {
                this.m_OnResultReadyDelegate(a);
            }
        }
        
        /// <summary>
        /// The object parameters are handed on as they are, with no cast or conversion here, so the
        /// handler must know their runtime types.
        /// </summary>
        public void OnPassiveAuthentication(object a, object b, object c) {
            if ((this.m_OnPassiveAuthenticationDelegate != null)) {
                this.m_OnPassiveAuthenticationDelegate(a, b, c);
            }
        }
        
        public void OnTerminalAuthentication(int a, object b, object c) {
            if ((this.m_OnTerminalAuthenticationDelegate != null)) {
                this.m_OnTerminalAuthenticationDelegate(a, b, c);
            }
        }
        
        /// <summary>
        /// A callback with no arguments, like this one, only signals that something happened. The
        /// handler gets no data from the call.
        /// </summary>
        public void OnProcessingFinished() {
            if ((this.m_OnProcessingFinishedDelegate != null)) {
                this.m_OnProcessingFinishedDelegate();
            }
        }
        
        public void OnRFIDRequest(object a) {
            if ((this.m_OnRFIDRequestDelegate != null)) {
                this.m_OnRFIDRequestDelegate(a);
            }
        }
        
        public void OnResultReadyXML(int a, object b) {
            if ((this.m_OnResultReadyXMLDelegate != null)) {
                this.m_OnResultReadyXMLDelegate(a, b);
            }
        }
        
        public void OnProcessingStarted() {
            if ((this.m_OnProcessingStartedDelegate != null)) {
                this.m_OnProcessingStartedDelegate();
            }
        }
        
        public void OnImageReady(int a, int b) {
            if ((this.m_OnImageReadyDelegate != null)) {
                this.m_OnImageReadyDelegate(a, b);
            }
        }
        
        public void OnVideoDetectionFrame(int a, object b, object c) {
            if ((this.m_OnVideoDetectionFrameDelegate != null)) {
                this.m_OnVideoDetectionFrameDelegate(a, b, c);
            }
        }
        
        public void OnExtPortraitRequest() {
            if ((this.m_OnExtPortraitRequestDelegate != null)) {
                this.m_OnExtPortraitRequestDelegate();
            }
        }
        
        /// <summary>
        /// This is the last of the thirteen callbacks. Adding a member to the interface also
        /// requires a method here, because the class must implement all of it. Following this
        /// pattern, that means a new delegate field as well.
        /// </summary>
        public void OnLiveCaptureStarted() {
            if ((this.m_OnLiveCaptureStartedDelegate != null)) {
                this.m_OnLiveCaptureStartedDelegate();
            }
        }
    }
}
