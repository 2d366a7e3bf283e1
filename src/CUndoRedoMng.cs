/*
 * Keeps a bounded history of states, with m_nIndex pointing at the current one. Adding a state
 * drops everything after it, and Undo and Redo move the pointer and return the state they reach.
 */
using System;
using System.Collections;

namespace AltaRex
{
	public class CUndoRedoMng
	{
        int m_nBufMax;
        ArrayList m_lstObj;
        int m_nIndex;

		public CUndoRedoMng(int nBufMax)
		{
            m_nBufMax = nBufMax;
            m_lstObj = new ArrayList();
            m_nIndex = -1;
		}

        public void Reset()
        {
            m_lstObj.Clear();
            m_nIndex = -1;
        }

        public void AddObj(Object obj)
        {
            // With nBufMax 3: adding A, B, C, then Undo (which returns B), then adding D gives [A,
            // B, D] with index 2.
            if ((m_lstObj.Count > 0) && (m_nIndex != m_lstObj.Count-1))
            {
                m_lstObj.RemoveRange(m_nIndex+1, m_lstObj.Count - (m_nIndex+1));
            }

            m_lstObj.Add(obj);

            LimiteList();
            m_nIndex = m_lstObj.Count-1;
        }

        public Object Undo()
        {
            // Index 0 is the oldest kept state, so Undo never goes below it and returns null
            // there.
            if (m_nIndex > 0 && m_lstObj.Count > 1)
            {
                m_nIndex--;
                return m_lstObj[m_nIndex];
            }
            return null;
        }

        public Object Redo()
        {
            if (m_nIndex < m_lstObj.Count-1)
            {
                m_nIndex++;
                return m_lstObj[m_nIndex];
            }
            return null;
        }

        void LimiteList()
        {
            if (m_lstObj.Count > m_nBufMax)
            {
                m_lstObj.RemoveAt(0);
            }
        }
	}
}
