/*
 * Times nested sections. StartTag pushes a start time and a label onto a static stack, and EndTag
 * pops the newest one and writes its elapsed milliseconds to Trace as "*** label :: ms".
 */
using System;
using System.Diagnostics;

namespace AltaRex
{
    public class FCProfiler
    {
        private struct STimer
        {
            public DateTime m_dStart;
            public string m_strText;
        };

        static private STimer[] m_arrTimer = new STimer[12];
        static private int m_iStart = 0;

        public static void StartTag(string str)
        {
                // The stack starts with 12 slots and doubles each time it fills.
                if (m_iStart >= m_arrTimer.Length)
                    Array.Resize(ref m_arrTimer, m_arrTimer.Length * 2);
                m_arrTimer[m_iStart].m_dStart = DateTime.Now;
                m_arrTimer[m_iStart].m_strText = str;
                m_iStart++;
        }

        public static void EndTag()
        {
            // An EndTag with no open tag does nothing.
            if (m_iStart > 0)
            {
                m_iStart--;
                TimeSpan tsDuration = (DateTime.Now - m_arrTimer[m_iStart].m_dStart);
                Trace.WriteLine("*** " + m_arrTimer[m_iStart].m_strText + " :: " + tsDuration.TotalMilliseconds);
            }
        }
    }
}
