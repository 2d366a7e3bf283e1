/*
 * Runs callbacks on one background thread that polls a single pending-task slot every 100 ms.
 * SetNextTaskOverwrite fills the slot and PopNextTask empties it, both under a lock on this
 * instance. A task that is set before the worker takes it is replaced, not queued. The worker runs
 * cbNext and then cbNextEnd with the same state, and StopThread ends the loop by clearing
 * m_bRunning.
 */
using System;

using System.Threading;

namespace AltaRex
{
	public class CThreadPoolTask
	{
		private Thread m_thread;

		bool m_bRunning;


        WaitCallback m_cbNext;
        Object m_objStateNext;
        WaitCallback m_cbNextEnd;
        
        public CThreadPoolTask()
        {
            m_thread = new Thread(new ThreadStart(Run));
            m_bRunning = true;

            m_cbNext = null;
            m_objStateNext = null;
            m_cbNextEnd = null;
        }

        public void StartThread()
        {
            if (m_thread.IsAlive)
            {
                return;
            }

            m_bRunning = true;
            // A thread that has finished cannot be started again, so a new one is created after a
            // stop.
            if (m_thread.ThreadState != ThreadState.Unstarted)
            {
                m_thread = new Thread(new ThreadStart(Run));
            }
            m_thread.Start();
        }

        public void StopThread()
        {
            if (!m_thread.IsAlive)
            {
                return;
            }

            int iCount = 0;
            m_bRunning = false;

            // Waits up to 100 × 100 ms, about ten seconds, for a running callback and the loop to
            // end before aborting.
            while (m_thread.IsAlive && iCount < 100)
            {
                iCount++;
                Thread.Sleep(100);
            }

            if (m_thread.IsAlive)
            {
                m_thread.Abort();
            }
        }

        /// <summary>
        /// Passing a null cbNext clears any pending task, because PopNextTask treats null as empty.
        /// </summary>
        public void SetNextTaskOverwrite(WaitCallback cbNext, Object objState, WaitCallback cbNextEnd)
        {
            lock (this)
            {
                m_cbNext = cbNext;
                m_objStateNext = objState;
                m_cbNextEnd = cbNextEnd;
            }
        }

        private void PopNextTask(out WaitCallback cbNext, out Object objState, out WaitCallback cbNextEnd)
        {
            lock (this)
            {
                if (m_cbNext != null)
                {
                    cbNext = m_cbNext;
                    objState = m_objStateNext;
                    cbNextEnd = m_cbNextEnd;

                    m_cbNext = null;
                    m_objStateNext = null; 
                    m_cbNextEnd = null;
                }
                else
                {
                    cbNext = null;
                    objState = null;
                    cbNextEnd = null;
                }
            }
        }

		private void Run()
		{
            WaitCallback cbNext = null;
            WaitCallback cbNextEnd = null;

			while (m_bRunning)
			{
                Object objState;
                PopNextTask(out cbNext, out objState, out cbNextEnd);
                if (cbNext != null)
                {
                    // While a callback runs on the worker, no new task is taken, and a StopThread
                    // call takes effect only after it returns.
                    cbNext(objState);
                    if (cbNextEnd != null)
                    {
                        cbNextEnd(objState);
                    }
                    cbNext = null;
                    cbNextEnd = null;
                    objState = null;
                }

                Thread.Sleep(100);
			}
		}



	}
}
