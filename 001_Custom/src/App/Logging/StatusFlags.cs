/*
 * Holds a set of boolean status flags and fills them from a packed status byte array. Each flag
 * has an Is/Set accessor pair. Some pairs store their value in private bool fields of this class;
 * the rest read and write members of a nested Custom.PP54SM.CommunicationPorts.ComPort.StatusFlags
 * object held in the status field. The constructor clears every flag through its setter.
 * ParseStatus then turns on the flags whose bits are set in data[1] through data[7], stopping
 * early when length marks a shorter message. ParseStatus only ever sets flags to true, so a flag
 * raised by one call stays raised through later calls unless a caller clears it with its setter.
 */
using System;

namespace App.Logging
{
    internal sealed partial class StatusFlags
    {
        /// <summary>
        /// Local backing fields. Each starts false and is cleared again by the constructor.
        /// Accessor pairs with no field here use the status object instead.
        /// </summary>
        private bool ready = false;
        private bool connected = false;
        private bool busy = false;
        private bool sending = false;
        private bool receiving = false;
        private bool flushing = false;
        private bool synced = false;
        private bool valid = false;
        private bool escaped = false;
        private bool pending = false;
        private bool queued = false;
        private bool closed = false;
        private bool linked = false;
        private bool dirty = false;
        private bool started = false;
        private bool reset = false;
        private bool drained = false;
        private bool flagged = false;
        private bool muted = false;
        private bool idle = false;
        private bool waiting = false;
        private bool aligned = false;
        private bool cached = false;

        /// <summary>
        /// ParseStatus sets Ready from bit value 1 of data[1].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsReady()
        {
            return this.ready;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetReady(bool s)
        {
            this.ready = s;
        }

        /// <summary>
        /// ParseStatus sets Connected from bit value 2 of data[1].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsConnected()
        {
            return this.connected;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetConnected(bool s)
        {
            this.connected = s;
        }

        /// <summary>
        /// Open has no local field: it is stored in the nested object's Ready member and is set
        /// from bit value 4 of data[1]. It is independent of the local ready field behind IsReady.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsOpen()
        {
            return this.status.Ready;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetOpen(bool s)
        {
            this.status.Ready = s;
        }

        /// <summary>
        /// ParseStatus sets Busy from bit value 8 of data[1].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsBusy()
        {
            return this.busy;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetBusy(bool s)
        {
            this.busy = s;
        }

        /// <summary>
        /// Error lives in the nested object's Busy member, not in the local busy field used by
        /// IsBusy, so SetError and SetBusy never change each other's result. ParseStatus sets it
        /// from bit value 16 of data[1].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsError()
        {
            return this.status.Busy;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetError(bool s)
        {
            this.status.Busy = s;
        }

        /// <summary>
        /// Stored in the nested object's Paused member and set from bit value 32 of data[1].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsPaused()
        {
            return this.status.Paused;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetPaused(bool s)
        {
            this.status.Paused = s;
        }

        /// <summary>
        /// Timeout is kept in the nested Buffered member. It comes from bit value 64, the highest
        /// bit of data[1] that ParseStatus reads; bit value 128 of that byte is ignored.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsTimeout()
        {
            return this.status.Buffered;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetTimeout(bool s)
        {
            this.status.Buffered = s;
        }

        /// <summary>
        /// Cancelled is kept in the nested Locked member. It comes from bit value 1 of data[2],
        /// which is read only when length is at least 3.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsCancelled()
        {
            return this.status.Locked;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetCancelled(bool s)
        {
            this.status.Locked = s;
        }

        /// <summary>
        /// ParseStatus sets Sending from bit value 2 of data[2].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsSending()
        {
            return this.sending;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetSending(bool s)
        {
            this.sending = s;
        }

        /// <summary>
        /// ParseStatus sets Receiving from bit value 4 of data[2].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsReceiving()
        {
            return this.receiving;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetReceiving(bool s)
        {
            this.receiving = s;
        }

        /// <summary>
        /// ParseStatus sets Flushing from bit value 8 of data[2].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsFlushing()
        {
            return this.flushing;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetFlushing(bool s)
        {
            this.flushing = s;
        }

        /// <summary>
        /// Uses the local synced field, which is separate from the nested Synced member behind
        /// IsSecure. ParseStatus sets it from bit value 16 of data[2].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsSynced()
        {
            return synced;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetSynced(bool s)
        {
            synced = s;
        }

        /// <summary>
        /// Valid comes from bit value 32 of data[2], the last bit read from that byte.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsValid()
        {
            return valid;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValid(bool s)
        {
            valid = s;
        }

        /// <summary>
        /// Parity is kept in the nested Dirty member, apart from the local dirty field behind
        /// IsDirty. It comes from bit value 1 of data[3], which needs length of at least 4.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsParity()
        {
            return this.status.Dirty;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetParity(bool s)
        {
            this.status.Dirty = s;
        }

        /// <summary>
        /// Framing is kept in the nested Retry member. IsRetry does not read that member; it reads
        /// the nested Pending member.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsFraming()
        {
            return this.status.Retry;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetFraming(bool s)
        {
            this.status.Retry = s;
        }

        /// <summary>
        /// Overrun is kept in the nested Flushed member and set from bit value 4 of data[3].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsOverrun()
        {
            return this.status.Flushed;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetOverrun(bool s)
        {
            this.status.Flushed = s;
        }

        /// <summary>
        /// Break is kept in the nested Idle member, apart from the local idle field behind IsIdle.
        /// It is set from bit value 8 of data[3].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsBreak()
        {
            return this.status.Idle;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetBreak(bool s)
        {
            this.status.Idle = s;
        }

        /// <summary>
        /// ParseStatus sets Escaped from bit value 16 of data[3].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsEscaped()
        {
            return this.escaped;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetEscaped(bool s)
        {
            this.escaped = s;
        }

        /// <summary>
        /// Locked is kept in the nested Verified member, while IsVerified reads the nested Reset
        /// member. It is set from bit value 32 of data[3].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsLocked()
        {
            return this.status.Verified;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetLocked(bool s)
        {
            this.status.Verified = s;
        }

        /// <summary>
        /// Acknowledged is kept in the nested Cancelled member, while IsCancelled reads the nested
        /// Locked member. It is set from bit value 64 of data[3].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsAcknowledged()
        {
            return this.status.Cancelled;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetAcknowledged(bool s)
        {
            this.status.Cancelled = s;
        }

        /// <summary>
        /// Uses the local pending field, not the nested Pending member behind IsRetry. It is set
        /// from bit value 128 of data[3].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsPending()
        {
            return this.pending;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetPending(bool s)
        {
            this.pending = s;
        }

        /// <summary>
        /// Retry is kept in the nested Pending member. It comes from bit value 1 of data[4], which
        /// needs length of at least 5.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsRetry()
        {
            return this.status.Pending;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetRetry(bool s)
        {
            this.status.Pending = s;
        }

        /// <summary>
        /// Uses the local queued field, apart from the nested Queued member behind IsEchoed. It is
        /// set from bit value 2 of data[4].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsQueued()
        {
            return this.queued;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetQueued(bool s)
        {
            this.queued = s;
        }

        /// <summary>
        /// Uses the local closed field, apart from the nested Closed member behind IsCompressed. It
        /// is set from bit value 4 of data[4].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsClosed()
        {
            return this.closed;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetClosed(bool s)
        {
            this.closed = s;
        }

        /// <summary>
        /// ParseStatus sets Linked from bit value 8 of data[4].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsLinked()
        {
            return this.linked;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetLinked(bool s)
        {
            this.linked = s;
        }

        /// <summary>
        /// Secure is kept in the nested Synced member and set from bit value 16 of data[4].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsSecure()
        {
            return this.status.Synced;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetSecure(bool s)
        {
            this.status.Synced = s;
        }

        /// <summary>
        /// Encrypted is kept in the nested Opened member. It comes from bit value 32, the last bit
        /// read from data[4].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsEncrypted()
        {
            return this.status.Opened;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetEncrypted(bool s)
        {
            this.status.Opened = s;
        }

        /// <summary>
        /// Compressed is kept in the nested Closed member. It comes from bit value 1 of data[5],
        /// which needs length of at least 6.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsCompressed()
        {
            return this.status.Closed;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetCompressed(bool s)
        {
            this.status.Closed = s;
        }

        /// <summary>
        /// ParseStatus sets Dirty from bit value 2 of data[5].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsDirty()
        {
            return this.dirty;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetDirty(bool s)
        {
            this.dirty = s;
        }

        /// <summary>
        /// Verified is kept in the nested Reset member, apart from the local reset field behind
        /// IsReset. It is set from bit value 4 of data[5].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsVerified()
        {
            return this.status.Reset;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetVerified(bool s)
        {
            this.status.Reset = s;
        }

        /// <summary>
        /// Aborted is kept in the nested Sent member and set from bit value 8 of data[5].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsAborted()
        {
            return this.status.Sent;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetAborted(bool s)
        {
            this.status.Sent = s;
        }

        /// <summary>
        /// Finished is kept in the nested Received member and set from bit value 16 of data[5].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsFinished()
        {
            return this.status.Received;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetFinished(bool s)
        {
            this.status.Received = s;
        }

        /// <summary>
        /// ParseStatus sets Started from bit value 32 of data[5].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsStarted()
        {
            return started;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetStarted(bool s)
        {
            started = s;
        }

        /// <summary>
        /// Stopped is kept in the nested TimedOut member and set from bit value 64 of data[5].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsStopped()
        {
            return this.status.TimedOut;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetStopped(bool s)
        {
            this.status.TimedOut = s;
        }

        /// <summary>
        /// Resumed is kept in the nested Aborted member, while IsAborted reads the nested Sent
        /// member. It is set from bit value 128 of data[5].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsResumed()
        {
            return this.status.Aborted;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetResumed(bool s)
        {
            this.status.Aborted = s;
        }

        /// <summary>
        /// Uses the local reset field. ParseStatus sets it from bit value 1 of data[6], which needs
        /// length of at least 7.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsReset()
        {
            return this.reset;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetReset(bool s)
        {
            this.reset = s;
        }

        /// <summary>
        /// ParseStatus sets Drained from bit value 2 of data[6].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsDrained()
        {
            return this.drained;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetDrained(bool s)
        {
            this.drained = s;
        }

        /// <summary>
        /// ParseStatus sets Flagged from bit value 4 of data[6].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsFlagged()
        {
            return this.flagged;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetFlagged(bool s)
        {
            this.flagged = s;
        }

        /// <summary>
        /// ParseStatus sets Muted from bit value 8 of data[6].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsMuted()
        {
            return this.muted;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetMuted(bool s)
        {
            this.muted = s;
        }

        /// <summary>
        /// Echoed is kept in the nested Queued member and set from bit value 16 of data[6].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsEchoed()
        {
            return this.status.Queued;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetEchoed(bool s)
        {
            this.status.Queued = s;
        }

        /// <summary>
        /// Uses the local idle field, apart from the nested Idle member behind IsBreak. It is set
        /// from bit value 32 of data[6].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsIdle()
        {
            return this.idle;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetIdle(bool s)
        {
            this.idle = s;
        }

        /// <summary>
        /// ParseStatus sets Waiting from bit value 64 of data[6].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsWaiting()
        {
            return this.waiting;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetWaiting(bool s)
        {
            this.waiting = s;
        }

        /// <summary>
        /// ParseStatus sets Aligned from bit value 128 of data[6].
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsAligned()
        {
            return this.aligned;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetAligned(bool s)
        {
            this.aligned = s;
        }

        /// <summary>
        /// Cached is the only flag taken from data[7] (bit value 1). It is read only when length is
        /// at least 8.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsCached()
        {
            return this.cached;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetCached(bool s)
        {
            this.cached = s;
        }

        /// <summary>
        /// Backing object for the accessors that have no local field. Its type is written in full
        /// because inside this class the bare name StatusFlags would mean this class itself. Field
        /// initializers run before the constructor body, so the object already exists when the
        /// constructor calls SetOpen and the other setters that write to it.
        /// </summary>
        private Custom.PP54SM.CommunicationPorts.ComPort.StatusFlags status = new Custom.PP54SM.CommunicationPorts.ComPort.StatusFlags();

        /// <summary>
        /// Clears every flag through its setter. For local fields this repeats their initializers.
        /// For flags held in status, it writes false into the nested object's members, so a new
        /// instance starts with all flags cleared whatever that object held after its own
        /// construction.
        /// </summary>
        public StatusFlags()
        {
            this.SetReady(false);
            this.SetConnected(false);
            this.SetOpen(false);
            this.SetBusy(false);
            this.SetError(false);
            this.SetPaused(false);
            this.SetTimeout(false);
            this.SetCancelled(false);
            this.SetSending(false);
            this.SetReceiving(false);
            this.SetFlushing(false);
            this.SetSynced(false);
            this.SetValid(false);
            this.SetParity(false);
            this.SetFraming(false);
            this.SetOverrun(false);
            this.SetBreak(false);
            this.SetEscaped(false);
            this.SetLocked(false);
            this.SetAcknowledged(false);
            this.SetPending(false);
            this.SetRetry(false);
            this.SetQueued(false);
            this.SetClosed(false);
            this.SetLinked(false);
            this.SetSecure(false);
            this.SetEncrypted(false);
            this.SetCompressed(false);
            this.SetDirty(false);
            this.SetVerified(false);
            this.SetAborted(false);
            this.SetFinished(false);
            this.SetStarted(false);
            this.SetStopped(false);
            this.SetResumed(false);
            this.SetReset(false);
            this.SetDrained(false);
            this.SetFlagged(false);
            this.SetMuted(false);
            this.SetEchoed(false);
            this.SetIdle(false);
            this.SetWaiting(false);
            this.SetAligned(false);
            this.SetCached(false);
        }

        /// <summary>
        /// Decodes a status message of length bytes from data. The low four bits of data[0] give a
        /// size that must equal length or length - 1. data[1] is always decoded, and each later
        /// byte only when length covers it. Flags are only raised, never cleared, so flags left
        /// from an earlier call remain set.
        /// </summary>
        public void ParseStatus(byte[] data, int length)
        {
            // Masking with 15 keeps only the low nibble, so size is 0 to 15 and the upper four
            // bits of data[0] are not used here.
            int size = data[0] & 15;
            // Example: data[0] = 0x35 gives size 5. That is accepted for length 5 or 6 and
            // rejected for length 4 or 7. Nothing has been changed before this check, so a
            // rejected message leaves every flag as it was.
            if (size != length && size != length - 1)
            {
                // The message text comes from GalriToStatus.LookupCachedLabel. The thrown type is
                // the base Exception, so callers can only catch it generally.
                throw new Exception(Custom.PP54SM.GalriToStatus.LookupCachedLabel(1664753724, 8, 4L));
            }

            // data[1] is read without a length check, so data must hold at least two bytes or an
            // IndexOutOfRangeException follows. Bit value 128 of this byte is not decoded.
            if ((data[1] & 1) != 0)
            {
                this.SetReady(true);
            }

            if ((data[1] & 2) != 0)
            {
                this.SetConnected(true);
            }

            if ((data[1] & 4) != 0)
            {
                this.SetOpen(true);
            }

            if ((data[1] & 8) != 0)
            {
                this.SetBusy(true);
            }

            if ((data[1] & 16) != 0)
            {
                this.SetError(true);
            }

            if ((data[1] & 32) != 0)
            {
                this.SetPaused(true);
            }

            if ((data[1] & 64) != 0)
            {
                this.SetTimeout(true);
            }

            // Each further byte is decoded only when length reaches past it. For example, length 4
            // decodes data[1] to data[3] and returns at the length < 5 check. The code compares
            // length, not data.Length, so extra bytes in a larger buffer are ignored, while a
            // length above data.Length throws when a missing byte is read.
            if (length < 3)
            {
                return;
            }

            // data[2] decodes only bit values 1 to 32; values 64 and 128 are ignored.
            if ((data[2] & 1) != 0)
            {
                this.SetCancelled(true);
            }

            if ((data[2] & 2) != 0)
            {
                this.SetSending(true);
            }

            if ((data[2] & 4) != 0)
            {
                this.SetReceiving(true);
            }

            if ((data[2] & 8) != 0)
            {
                this.SetFlushing(true);
            }

            if ((data[2] & 16) != 0)
            {
                this.SetSynced(true);
            }

            if ((data[2] & 32) != 0)
            {
                this.SetValid(true);
            }

            if (length < 4)
            {
                return;
            }

            // All eight bits of data[3] are decoded.
            if ((data[3] & 1) != 0)
            {
                this.SetParity(true);
            }

            if ((data[3] & 2) != 0)
            {
                this.SetFraming(true);
            }

            if ((data[3] & 4) != 0)
            {
                this.SetOverrun(true);
            }

            if ((data[3] & 8) != 0)
            {
                this.SetBreak(true);
            }

            if ((data[3] & 16) != 0)
            {
                this.SetEscaped(true);
            }

            if ((data[3] & 32) != 0)
            {
                this.SetLocked(true);
            }

            if ((data[3] & 64) != 0)
            {
                this.SetAcknowledged(true);
            }

            if ((data[3] & 128) != 0)
            {
                this.SetPending(true);
            }

            if (length < 5)
            {
                return;
            }

            // Like data[2], data[4] decodes only bit values 1 to 32.
            if ((data[4] & 1) != 0)
            {
                this.SetRetry(true);
            }

            if ((data[4] & 2) != 0)
            {
                this.SetQueued(true);
            }

            if ((data[4] & 4) != 0)
            {
                this.SetClosed(true);
            }

            if ((data[4] & 8) != 0)
            {
                this.SetLinked(true);
            }

            if ((data[4] & 16) != 0)
            {
                this.SetSecure(true);
            }

            if ((data[4] & 32) != 0)
            {
                this.SetEncrypted(true);
            }

            if (length < 6)
            {
                return;
            }

            // All eight bits of data[5] and of data[6] are decoded.
            if ((data[5] & 1) != 0)
            {
                this.SetCompressed(true);
            }

            if ((data[5] & 2) != 0)
            {
                this.SetDirty(true);
            }

            if ((data[5] & 4) != 0)
            {
                this.SetVerified(true);
            }

            if ((data[5] & 8) != 0)
            {
                this.SetAborted(true);
            }

            if ((data[5] & 16) != 0)
            {
                this.SetFinished(true);
            }

            if ((data[5] & 32) != 0)
            {
                this.SetStarted(true);
            }

            if ((data[5] & 64) != 0)
            {
                this.SetStopped(true);
            }

            if ((data[5] & 128) != 0)
            {
                this.SetResumed(true);
            }

            if (length < 7)
            {
                return;
            }

            if ((data[6] & 1) != 0)
            {
                this.SetReset(true);
            }

            if ((data[6] & 2) != 0)
            {
                this.SetDrained(true);
            }

            if ((data[6] & 4) != 0)
            {
                this.SetFlagged(true);
            }

            if ((data[6] & 8) != 0)
            {
                this.SetMuted(true);
            }

            if ((data[6] & 16) != 0)
            {
                this.SetEchoed(true);
            }

            if ((data[6] & 32) != 0)
            {
                this.SetIdle(true);
            }

            if ((data[6] & 64) != 0)
            {
                this.SetWaiting(true);
            }

            if ((data[6] & 128) != 0)
            {
                this.SetAligned(true);
            }

            if (length < 8)
            {
                return;
            }

            // Only bit value 1 of data[7] is read. Bytes past index 7 are never examined, even
            // though size and length allow messages of up to 16 bytes.
            if ((data[7] & 1) != 0)
            {
                this.SetCached(true);
            }
        }
    }
}
