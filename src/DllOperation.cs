/*
 * Serializes use of the native library with one process-wide mutex and tracks, per thread, when
 * managed callbacks run inside an operation. Enter returns a Scope whose Dispose releases the
 * mutex; depth counts open scopes on the thread. Enter refuses to start while Report or Notify has
 * the callback flag set, so handlers cannot begin another operation.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ThermoFAST
{
    /// <summary>Creates a process-wide scope for one native flash or point search.</summary>
    public static class DllOperation
    {
        /// <summary>
        /// Ownership belongs to the acquiring thread, so a Scope must be disposed on the thread
        /// that called Enter; that thread may enter again, and depth counts each level.
        /// </summary>
        private static readonly Mutex Gate = new Mutex(false);
        [ThreadStatic] static EventWaitHandle callbackActive;
        [ThreadStatic] static int depth;

        static EventWaitHandle CallbackActive => callbackActive ?? (callbackActive = new EventWaitHandle(false,
            EventResetMode.ManualReset));

        /// <summary>Waits until no operation in this process is using the native library, then enters the operation.</summary>
        public static IDisposable Enter(CancellationToken cancellationToken = default)
        {
            if (CallbackActive.WaitOne(0))
                throw new InvalidOperationException("A native-operation callback cannot start another native operation.");

            cancellationToken.ThrowIfCancellationRequested();
            var acquired = false;
            try
            {
                try
                {
                    if (cancellationToken.CanBeCanceled)
                    {
                        // WaitAny returns the index of the signalled handle, so any result other
                        // than 0 means cancellation fired first.
                        if (WaitHandle.WaitAny(new WaitHandle[] { Gate, cancellationToken.WaitHandle }) != 0)
                            throw new OperationCanceledException(cancellationToken);
                    }
                    else Gate.WaitOne();
                    acquired = true;
                }
                catch (AbandonedMutexException) { acquired = true; }
                // Cancellation may arrive while waiting; the outer catch then releases the mutex
                // before rethrowing.
                cancellationToken.ThrowIfCancellationRequested();
                depth++;
                return new Scope();
            }
            catch { if (acquired) Gate.ReleaseMutex(); throw; }
        }

        internal static void Report<T>(Action<T> report, T value)
        {
            if (report == null) return;
            InvokeCallback(() => report(value));
        }

        internal static void Notify(Action notify)
        {
            // Outside any operation on this thread, handlers run without the flag and may still
            // call Enter.
            if (depth > 0) InvokeCallback(notify);
            else notify();
        }

        private static void InvokeCallback(Action notify)
        {
            var callback = CallbackActive;
            // A nested call leaves the reset to the outermost one, so the flag stays set until
            // that finishes.
            var nested = callback.WaitOne(0);
            if (!nested) callback.Set();
            try { notify(); }
            finally { if (!nested) callback.Reset(); }
        }

        private sealed class Scope : IDisposable
        {
            private bool disposed;
            public void Dispose()
            {
                // Repeated calls are ignored so the mutex and depth are released only once.
                if (disposed) return;
                Gate.ReleaseMutex();
                depth--;
                disposed = true;
            }
        }
    }

    internal sealed class NativeObservableCollection<T> : ObservableCollection<T>
    {
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e) => DllOperation.Notify(() => base.OnCollectionChanged(e));
        protected override void OnPropertyChanged(PropertyChangedEventArgs e) => DllOperation.Notify(() => base.OnPropertyChanged(e));
    }
}
