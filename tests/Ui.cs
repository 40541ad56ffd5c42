/*
 * Keeps one background STA thread that runs queued actions one at a time, in the order they were
 * queued. Run queues a body, blocks the caller until it finishes, and then rethrows any exception
 * on the caller's thread with its original stack trace. PumpUntil is meant to be called from
 * inside those bodies to process window messages while waiting. Because Windows Forms controls
 * belong to the thread that creates them, every test shares this single thread.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace ModelViewer.Tests
{
    /// <summary>
    /// Runs Windows Forms work on one long-lived UI thread, as a program's main thread would be.
    /// </summary>
    static class Ui
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            var thread = new Thread(() =>
            {
                // GetConsumingEnumerable blocks while the queue is empty, so the thread waits for
                // work and never ends on its own.
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            // As a background thread, it does not keep the test process alive.
            thread.IsBackground = true;
            // Windows Forms requires a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action body)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    // The exception is caught so the shared thread survives a failing test, and
                    // done is set in every case so Run does not hang.
                    try { body(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            // ExceptionDispatchInfo keeps the original stack trace when the exception is rethrown.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Pumps messages until the condition holds or the time is up; returns the condition.</summary>
        public static bool PumpUntil(Func<bool> condition, int milliseconds = 5000)
        {
            var clock = Stopwatch.StartNew();
            // The condition is checked before each pump, so if it already holds, no messages are
            // processed; a call such as PumpUntil(() => false, 200) just pumps for 200 ms.
            while (!condition() && clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            // The condition is tested once more, so one that becomes true just as time runs out
            // still returns true.
            return condition();
        }
    }
}
