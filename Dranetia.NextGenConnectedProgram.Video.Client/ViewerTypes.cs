using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.NextGenConnectedProgram.Video.Client
{
    /// <summary>
    /// The viewer's own names for the C-CURE grid types; Unknown until the viewer sits in a view.
    /// </summary>
    public enum GridTypeExtension
    {
        Unknown,
        NotInGrid,
        Grid1X1,
        Grid1X5,
        Grid2X2,
        Grid2X8,
        Grid3X3,
        Grid4X4
    }

    public enum StreamStates
    {
        Stopped,
        Play,
        Paused,
        FastForward,
        FastReverse
    }

    /// <summary>
    /// One part of a multipart snapshot answer.
    /// </summary>
    public class ImageByteArray
    {
        public ImageByteArray(byte[] bytes, HttpContentHeaders headers)
        {
            Bytes = bytes;
            Headers = headers;
        }

        public byte[] Bytes { get; private set; }

        public HttpContentHeaders Headers { get; private set; }
    }

    public static class AsyncHelpers
    {
        /// <summary>
        /// Runs an async method to its end on the calling thread. Its continuations are queued to
        /// this thread and run here, so an await that returns to the caller's context (the UI
        /// thread) does not deadlock.
        /// </summary>
        public static T RunSync<T>(Func<Task<T>> task)
        {
            var previous = SynchronizationContext.Current;
            var context = new QueueContext();
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                var t = task();
                t.ContinueWith(_ => context.Complete(), TaskScheduler.Default);
                context.Run();
                return t.GetAwaiter().GetResult();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private sealed class QueueContext : SynchronizationContext
        {
            private readonly BlockingCollection<KeyValuePair<SendOrPostCallback, object>> _queue =
                new BlockingCollection<KeyValuePair<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback d, object state)
            {
                try
                {
                    _queue.Add(new KeyValuePair<SendOrPostCallback, object>(d, state));
                }
                catch (InvalidOperationException)
                {
                    // Posted after the task ended: run it on the thread pool instead.
                    ThreadPool.QueueUserWorkItem(_ => d(state));
                }
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                d(state);
            }

            public void Complete()
            {
                _queue.CompleteAdding();
            }

            public void Run()
            {
                foreach (var item in _queue.GetConsumingEnumerable())
                    item.Key(item.Value);
            }
        }
    }
}
