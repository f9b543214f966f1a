/*
 * Wraps a native document that takes input images, classifies and processes them, and exposes the
 * recognized fields, validations and classification values read from its own property map. The
 * Fields and Validations sub-maps are loaded on first use and cached until Clear. When the
 * constructor flag is set, the first subscription to NewFieldEvent or NewValidationEvent starts a
 * background thread. That thread polls the native document and raises the matching event on
 * itself. Removing the last handler of both events stops the thread through a lock-guarded
 * shutdown flag. Custom handlers are wrapped in proxies and registered in a store bound to the
 * document handle, and Field at the end is a document item whose setters require it to be
 * writeable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Threading;

namespace Calrefen.ID
{
    public class Document : Map
    {
        /// <summary>
        /// Milliseconds unsubscribe waits for the event thread; after that it is left running and
        /// abandoned. Dispose waits until the thread has exited.
        /// </summary>
        internal static readonly int TIMEOUT_THREAD_JOIN = 5000;
        /// <summary>
        /// Timeout in milliseconds for each native event poll. Shutdown is checked only after a
        /// poll returns no event, so a stop request takes effect at the first empty poll, each poll
        /// waiting up to this long.
        /// </summary>
        internal static readonly int TIMEOUT_WAIT_FOR_EVENT = 500;

        /// <summary>
        /// Handlers of both delegate types run on the event thread, not on the thread that
        /// subscribed.
        /// </summary>
        public delegate void NewFieldHandler(object sender, NewFieldEventArgs args);
        public delegate void NewValidationHandler(object sender, NewValidationEventArgs args);

        /// <summary>
        /// Set from the constructor's flag. When false the polling thread is never started, so
        /// subscribed handlers are never called.
        /// </summary>
        private bool _UseLegacyEvents = false;

        /// <summary>
        /// Caches of the Fields and Validations sub-maps. Null means not loaded yet or reset by
        /// Clear.
        /// </summary>
        private Map _Fields = null;
        private Map _Validations = null;

        /// <summary>
        /// Bound to this document's handle at construction. It holds the callbacks set through the
        /// SetCustom methods.
        /// </summary>
        private CustomInterface.CustomInterfaceStore _CustInterfaceStore;

        /// <summary>
        /// Incremented on every add, even for a handler already subscribed, and decremented only on
        /// an effective remove. The thread stops only when this count and the validation count are
        /// both zero.
        /// </summary>
        private int _NewFieldEventCount = 0;
        private event NewFieldHandler _NewFieldEvent = null;

        private int _NewValidationEventCount = 0;
        private event NewValidationHandler _NewValidationEvent = null;

        /// <summary>
        /// Read by the event thread and written by unsubscribe or Dispose on other threads, so
        /// every access goes through _lockShutdown.
        /// </summary>
        private bool shutdown
        {
            get
            {
                lock (this._lockShutdown)
                {
                    return this._shutdown;
                }
            }
            set
            {
                lock (this._lockShutdown)
                {
                    this._shutdown = value;
                }
            }
        }

        /// <summary>
        /// The current polling thread. It is null before the first subscription and after the
        /// thread has been stopped.
        /// </summary>
        internal Thread EventThread { get { return this._eventThread; } }
        private Thread _eventThread = null;
        private object _lockShutdown = new object();
        private bool _shutdown = false;

        /// <summary>
        /// Creates the native document and passes false as the unmanaged flag, so Dispose destroys
        /// this handle. The event thread is not started here but on the first subscription.
        /// </summary>
        public Document(bool startEventThread = true) : base(IDNativeGenerated.IDCreateDocument(), false)
        {
            this._UseLegacyEvents = startEventThread;
            _CustInterfaceStore = new CustomInterface.CustomInterfaceStore(Handle);
        }


        public override void Dispose()
        {
            // The thread is captured before _WaitForEventThread clears the field, so it can still
            // be joined below without a timeout.
            Thread eventThread = this._eventThread;
            this._WaitForEventThread();
            // The join is skipped when Dispose runs on the event thread itself, since a thread
            // joining itself would block forever.
            if (eventThread != null && eventThread != Thread.CurrentThread)
            {
                eventThread.Join();
            }
            if (!this._Unmanaged)
            {
                // Zeroing the handle after destroying it makes a second Dispose call skip the
                // native destroy.
                if (this.Handle != System.IntPtr.Zero)
                {
                    IDNativeGenerated.IDDestroyHandle(this.Handle);
                    this.Handle = System.IntPtr.Zero;
                }
            }
        }

        private void _StartEventThread()
        {
            // Starts at most one thread. Further subscriptions while it runs only add handlers.
            if (_UseLegacyEvents && _eventThread == null)
            {
                _eventThread = new Thread(pollEvents) { Name = "ID.Document.EventThread" };
                _eventThread.Start();
            }
        }

        private void _WaitForEventThread()
        {
            // shutdown is reset to false only once the thread has exited, so an abandoned thread
            // still stops at its next empty poll.
            if (_eventThread != null && _eventThread.IsAlive)
            {
                // Set before joining so the loop exits at its next empty poll.
                this.shutdown = true;

                // Join returns true only when the thread ended within TIMEOUT_THREAD_JOIN.
                if (_eventThread.Join(TIMEOUT_THREAD_JOIN))
                {
                    this.shutdown = false;
                }
                // Cleared whether or not the join succeeded, so a later subscription starts a new
                // thread.
                _eventThread = null;
            }
        }

        /// <summary>
        /// Runs on the event thread. It waits for one native event at a time and dispatches it to
        /// the field or validation handlers until shutdown is set and a poll finds nothing.
        /// </summary>
        private void pollEvents()
        {
            while (true)
            {
                // Note: not pooling inside the loop to ensure that IDNextEvent() can not fail because of
                // non-existing members in the event map
                using (Map map = new Map(IDNativeGenerated.IDCreateEvent(), false))
                {
                    // Any exception from a poll, a lookup or a handler is caught and discarded, so
                    // the loop keeps polling.
                    try
                    {
                        // Blocks up to TIMEOUT_WAIT_FOR_EVENT and fills the event map. The result
                        // is a flag set telling whether the event concerns a field or a
                        // validation.
                        Calrefen.ID.EventResult result = IDNativeGenerated.IDDocumentNextEvent(Handle, map.Handle, TIMEOUT_WAIT_FOR_EVENT);

                        if ( result == EventResult.NoEvent )
                        {
                            // Shutdown is checked only here, so events still queued are dispatched
                            // before the loop ends.
                            if (this.shutdown)
                            {
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // The event's Name is the key looked up in the document's Fields or
                        // Validations map.
                        string name = map.GetPropertyString("Name");

                        // The field flag is tested first, so a result carrying both flags would
                        // only reach the field handler because of the else.
                        if ((result & EventResult.Field) == EventResult.Field && _NewFieldEvent != null)
                        {
                            Field field = GetField(name);
                            // No event is raised when the name is not found in the map.
                            if (field != null)
                            {
                                _NewFieldEvent(this, new NewFieldEventArgs(field));
                            }
                        }
                        else if ((result & EventResult.Validation) == EventResult.Validation && _NewValidationEvent != null)
                        {
                            Validation validation = GetValidation(name);
                            if (validation != null)
                            {
                                _NewValidationEvent(this, new NewValidationEventArgs(validation));
                            }
                        }

                    }
                    catch
                    {
                    }

                }
            }
        }

        /// <summary>
        /// Subscribing also starts the polling thread when events are enabled and no thread is
        /// running.
        /// </summary>
        public event NewFieldHandler NewFieldEvent
        {
            add
            {
                this._NewFieldEvent += value;
                _NewFieldEventCount++;
                _StartEventThread();
            }
            remove
            {
                NewFieldHandler before = this._NewFieldEvent;
                this._NewFieldEvent -= value;
                // Only a handler that was actually removed decrements the counter.
                if (before != this._NewFieldEvent)
                {
                    _NewFieldEventCount--;
                }
                // The thread is stopped only after the last handler of both events is gone.
                if (_NewFieldEventCount == 0 && _NewValidationEventCount == 0)
                {
                    _WaitForEventThread();
                }
            }
        }

        public event NewValidationHandler NewValidationEvent
        {
            add
            {
                this._NewValidationEvent += value;
                _NewValidationEventCount++;
                _StartEventThread();
            }
            remove
            {
                NewValidationHandler before = this._NewValidationEvent;
                this._NewValidationEvent -= value;
                if (before != this._NewValidationEvent)
                {
                    _NewValidationEventCount--;
                }
                if (_NewFieldEventCount == 0 && _NewValidationEventCount == 0)
                {
                    _WaitForEventThread();
                }
            }
        }

        /// <summary>
        /// The cached sub-maps are dropped before the native clear, so the next Fields or
        /// Validations access reloads them from the cleared document.
        /// </summary>
        public void Clear()
        {
            _Fields = null;
            _Validations = null;
            Helper.Assert(IDNativeGenerated.IDDocumentClear(Handle));
        }

        public void AddInputImage(ImageData img, LightSource light)
        {
            // A null image fails with InvalidArgument before reaching native code.
            Helper.Assert(img != null, Result.InvalidArgument, "Image object is null");
            Helper.Assert(IDNativeGenerated.IDDocumentAddInputImage(Handle, img.Handle, light));
        }

        /// <summary>
        /// Passes an explicit index with the image to the extended native call, which the other
        /// overload does not do.
        /// </summary>
        public void AddInputImage(ImageData img, int index, LightSource light)
        {
            Helper.Assert(img != null, Result.InvalidArgument, "Image object is null");
            Helper.Assert(IDNativeGenerated.IDDocumentAddInputImageEx(Handle, img.Handle, index, light));
        }

        public ClassificationState ClassifyInput()
        {
            // The native call receives Failed by reference and may overwrite it with the actual
            // state.
            ClassificationState state = ClassificationState.Failed;
            Helper.Assert(IDNativeGenerated.IDDocumentClassifyInput(Handle, ref state));

            return state;
        }

        /// <summary>
        /// Loaded on first access and cached. If the document has no Fields entry, null is returned
        /// and not cached, so each access asks again.
        /// </summary>
        public Map Fields
        {
            get
            {
                if (_Fields == null)
                {
                    _Fields = GetMap("Fields");
                }

                return _Fields;
            }
        }

        public Map Validations
        {
            get
            {
                if (_Validations == null)
                {
                    _Validations = GetMap("Validations");
                }

                return _Validations;
            }
        }

        /// <summary>
        /// Returns null when there is no Fields map, unlike FieldNames, which yields an empty
        /// sequence. The list is a snapshot of the keys at call time.
        /// </summary>
        public List<string> GetFieldNames()
        {
            if (Fields == null)
            {
                return null;
            }
            return Fields.Keys.ToList();
        }

        public List<string> GetValidationNames()
        {
            if (Validations == null)
            {
                return null;
            }
            return Validations.Keys.ToList();
        }

        /// <summary>
        /// Lazy: keys are read from the native map while the caller enumerates.
        /// </summary>
        public IEnumerable<string> FieldNames
        {
            get
            {
                if (Fields == null)
                {
                    return Enumerable.Empty<string>();
                }
                return Fields.Keys;
            }
        }

        public IEnumerable<string> ValidationNames
        {
            get
            {
                if (Validations == null)
                {
                    return Enumerable.Empty<string>();
                }
                return Validations.Keys;
            }
        }

        public void Perform(PerformSettings options)
        {
            // A null settings object is passed to native code as a zero pointer.
            Helper.Assert(IDNativeGenerated.IDDocumentPerform(this.Handle, options != null ? options.Handle : System.IntPtr.Zero));
        }

        public void Perform()
        {
            // Runs every perform type. The temporary settings are disposed right after the
            // synchronous call returns.
            using (PerformSettings settings = new PerformSettings() { PerformFlags = PerformType.All })
            {
                Perform(settings);
            }
        }

        /// <summary>
        /// Builds a new Field on each call from the document handle and the key's property record.
        /// It returns null when Fields or the key is missing.
        /// </summary>
        public Field GetField(string name)
        {
            if (Fields == null)
            {
                return null;
            }
            PropertyInfo info = Fields.GetPropertyInfo(name);
            if (info == null)
            {
                return null;
            }
            return new Field(Handle, info);
        }

        public Validation GetValidation(string name)
        {
            if (Validations == null)
            {
                return null;
            }
            PropertyInfo info = Validations.GetPropertyInfo(name);
            if (info == null)
            {
                return null;
            }
            return new Validation(Handle, info);
        }

        /// <summary>
        /// Reads one image of the document by key and light source through Helper.
        /// </summary>
        public System.Drawing.Image GetImage(string key, LightSource light)
        {
            return Helper.IDDocumentImageGetEx(Handle, key, light);
        }

        /// <summary>
        /// Options are passed like in Perform, as a zero pointer when null.
        /// </summary>
        public void StartAsync(PerformSettings options = null)
        {
            Helper.Assert(IDNativeGenerated.IDDocumentStartAsync(Handle, options != null ? options.Handle : System.IntPtr.Zero));
        }

        public void InputFinishedAsync(PerformType inputFlags)
        {
            Helper.Assert(IDNativeGenerated.IDDocumentInputFinishedAsync(Handle, inputFlags));
        }

        public void AllInputFinishedAsync()
        {
            Helper.Assert(IDNativeGenerated.IDDocumentAllInputFinishedAsync(Handle));
        }

        public void AbortAsync()
        {
            Helper.Assert(IDNativeGenerated.IDDocumentAbortAsync(Handle));
        }

        public bool WaitAsyncComplete(int timeoutMs)
        {
            // Returns false when Helper.Assert reports that the native wait ended with Timeout,
            // and true otherwise.
            return !Helper.Assert(IDNativeGenerated.IDDocumentWaitAsyncComplete(Handle, timeoutMs), Result.Timeout);
        }

        public bool WaitAsyncComplete(int timeoutMs, bool handleAborted)
        {
            // With handleAborted, Aborted is accepted like Timeout, so an aborted run also yields
            // false.
            if (handleAborted)
                return !Helper.Assert(IDNativeGenerated.IDDocumentWaitAsyncComplete(Handle, timeoutMs), Result.Timeout, Result.Aborted);
            return !Helper.Assert(IDNativeGenerated.IDDocumentWaitAsyncComplete(Handle, timeoutMs), Result.Timeout);
        }

        public bool WaitAsyncAborted(int timeoutMs)
        {
            // Uses the same native wait but accepts only Aborted, so it returns false when the run
            // was aborted.
            return !Helper.Assert(IDNativeGenerated.IDDocumentWaitAsyncComplete(Handle, timeoutMs), Result.Aborted);
        }

        /// <summary>
        /// The has* properties report whether a key exists. This lets callers tell a missing value
        /// from the default that the getters below return.
        /// </summary>
        public bool hasClassificationName
        {
            get
            {
                return hasProperty("Classification.Name");
            }
        }

        public bool hasCountryCode
        {
            get
            {
                return hasProperty("Classification.CountryCode");
            }
        }

        public bool hasType
        {
            get
            {
                return hasProperty("Classification.Type");
            }
        }

        public bool hasGeneration
        {
            get
            {
                return hasProperty("Classification.Generation");
            }
        }

        public bool hasVariant
        {
            get
            {
                return hasProperty("Classification.Variant");
            }
        }

        public bool hasClassificationState
        {
            get
            {
                return hasProperty("ClassificationStateEnum");
            }
        }

        public bool hasFirstScanFrontSide
        {
            get
            {
                return hasProperty("isFirstFront");
            }
        }

        public bool hasFirstRotation
        {
            get
            {
                return hasProperty("FirstRotation");
            }
        }

        public bool hasFlippedRotation
        {
            get
            {
                return hasProperty("FlippedRotation");
            }
        }

        public bool hasExpired
        {
            get
            {
                return hasProperty("isExpired");
            }
        }

        public bool hasAuthenticationResult
        {
            get
            {
                return hasProperty("Authentication.ResultEnum");
            }
        }

        public string ClassificationName
        {
            get
            {
                return GetPropertyString("Classification.Name");
            }
        }

        public string CountryCode
        {
            get
            {
                return GetPropertyString("Classification.CountryCode");
            }
        }

        public string Type
        {
            get
            {
                return GetPropertyString("Classification.Type");
            }
        }

        public string Generation
        {
            get
            {
                return GetPropertyString("Classification.Generation");
            }
        }

        public string Variant
        {
            get
            {
                return GetPropertyString("Classification.Variant");
            }
        }

        public ClassificationState ClassificationState
        {
            get
            {
                // Falls back to Failed when the key is missing.
                return (ClassificationState)GetPropertyInt("ClassificationStateEnum", (int)ClassificationState.Failed);
            }
        }

        public bool isFirstScanFrontSide
        {
            get
            {
                // Defaults to true when the key is missing.
                return GetPropertyBool("isFirstFront", true);
            }
        }


        public Rotation FirstRotation
        {
            get
            {
                // Maps the stored degrees to Rotation. A missing key reads as 0, and any value
                // other than 90, 180 or 270, such as 45, also gives Rot0.
                int rot = GetPropertyInt("FirstRotation", 0);
                switch (rot)
                {
                    case 90: return Rotation.Rot90;
                    case 180: return Rotation.Rot180;
                    case 270: return Rotation.Rot270;
                    default: return Rotation.Rot0;
                }
            }
        }

        public Rotation FlippedRotation
        {
            get
            {
                int rot = GetPropertyInt("FlippedRotation", 0);
                switch (rot)
                {
                    case 90: return Rotation.Rot90;
                    case 180: return Rotation.Rot180;
                    case 270: return Rotation.Rot270;
                    default: return Rotation.Rot0;
                }
            }
        }

        public bool isExpired
        {
            get
            {
                return GetPropertyBool("isExpired", false);
            }
        }

        /// <summary>
        /// Stored as a native document property. It is unrelated to the constructor flag that
        /// controls the event thread.
        /// </summary>
        public bool LegacyMode
        {
            get
            {
                return GetPropertyBool("LegacyMode", false);
            }
            set
            {
                SetProperty("LegacyMode", value);
            }
        }

        public bool InfoCountryCodeIsoCompliant
        {
            get
            {
                return GetPropertyBool("InfoCountryCodeIsoCompliant", false);
            }
            set
            {
                SetProperty("InfoCountryCodeIsoCompliant", value);
            }
        }

        public bool ShowLicenseInfos
        {
             get
            {
                return GetPropertyBool("ShowLicenseInfos", false);
            }
            set
            {
                SetProperty("ShowLicenseInfos", value);
            }
        }

        public ValidationResult AuthenticationResult
        {
            get
            {
                // Falls back to NotChecked when the key is missing.
                return (ValidationResult)GetPropertyInt("Authentication.ResultEnum", (int)ValidationResult.NotChecked);
            }
        }
        
        /// <summary>
        /// Registers the handler in the store as given, without a proxy.
        /// </summary>
        public void SetCustomFunction(CustomInterfaceType type, CustomHandler function)
        {
            this._CustInterfaceStore.SetFunction(type, function);
        }

        public void SetCustomFieldHandler(CustomFieldHandler handler)
        {
            // Null removes the field handler. Otherwise the handler is wrapped in a proxy bound to
            // this document's handle before it is registered, and the two methods below follow the
            // same pattern.
            if (handler == null)
            {
                this._CustInterfaceStore.UnsetFunction(CustomInterfaceType.Field);
                return;
            }
            this._CustInterfaceStore.SetFunction(CustomInterfaceType.Field, new CustomInterface.ProxyItemField(this.Handle, handler));
        }

        public void SetCustomValidationHandler(CustomValidationHandler handler)
        {
            if (handler == null)
            {
                this._CustInterfaceStore.UnsetFunction(CustomInterfaceType.Validation);
                return;
            }
            this._CustInterfaceStore.SetFunction(CustomInterfaceType.Validation, new CustomInterface.ProxyItemValidation(this.Handle, handler));
        }

        public void SetCustomPerformTypeFinishedHandler(CustomPerformTypeFinishedHandler handler)
        {
            if (handler == null)
            {
                this._CustInterfaceStore.UnsetFunction(CustomInterfaceType.PerformTypeFinished);
                return;
            }
            this._CustInterfaceStore.SetFunction(CustomInterfaceType.PerformTypeFinished, new CustomInterface.ProxyItemPerformTypeFinished(this.Handle, handler));
        }
    }

    /// <summary>
    /// A document item for one recognized field. Each setter checks _writeable and fails with
    /// AccessDenied before changing the property.
    /// </summary>
    public class Field : DocItem
    {
        public Field()
        {
        }

        internal Field(global::System.IntPtr dochandle, PropertyInfo info) : base(dochandle, info)
        {
        }

        internal Field(global::System.IntPtr dochandle, global::System.IntPtr handle) : base(dochandle, handle)
        {
        }

        public FieldType Type
        {
            get
            {
                // Unknown when TypeEnum is missing.
                return (FieldType)GetPropertyInt("TypeEnum", (int)FieldType.Unknown);
            }
            set
            {
                Helper.Assert(_writeable, Result.AccessDenied, "Item not writeable");
                SetProperty("TypeEnum", (int)value);
            }
        }

        public string Text
        {
            get
            {
                return GetPropertyString("Text");
            }
            set
            {
                Helper.Assert(_writeable, Result.AccessDenied, "Item not writeable");
                SetProperty("Text", value);
            }
        }

        public byte[] Data
        {
            get
            {
                return GetPropertyBlob("Data");
            }
            set
            {
                Helper.Assert(_writeable, Result.AccessDenied, "Item not writeable");
                SetProperty("Data", value);
            }
        }
    }
}
