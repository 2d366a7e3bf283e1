/*
 * Batches rectangles and draws them with one outline call or one fill call per group. The sized
 * constructors preallocate a fixed array. AddRect fills that array first and sends any overflow to
 * a list created on demand. Draw renders the array and then the list.
 */
using System.Drawing;
using System.Collections;

namespace AltaRex
{
	public class CDrawRectMulti
	{
		private ArrayList		m_lst = null;
		private Brush			m_brush = null;
		private Pen				m_pen = null;
		private Rectangle[]		m_arr = null;
		private int				m_nArrIndex = 0;

		public CDrawRectMulti(Brush brush)
		{
			m_brush = brush;
			m_pen = null;
			m_lst = null;
			m_arr = null;
		}

		public CDrawRectMulti(Pen pen)
		{
			m_brush = null;
			m_pen = pen;
			m_lst = null;
			m_arr = null;
		}

		public CDrawRectMulti(Brush brush, int nb)
		{
			m_brush = brush;
			m_pen = null;
			m_lst = null;
			m_arr = new Rectangle[nb];
		}

		public CDrawRectMulti(Pen pen, int nb)
		{
			m_brush = null;
			m_pen = pen;
			m_lst = null;
			m_arr = new Rectangle[nb];
		}

		public void AddRect(Rectangle rect)
		{
			// Once the array is full, or when no array was allocated, rectangles go to the list
			// instead.
			if (m_arr != null && m_nArrIndex < (m_arr.Length))
			{
				m_arr[m_nArrIndex] = rect;
				m_nArrIndex++;
			}
			else
			{
				if (m_lst == null)
				{
					m_lst = new ArrayList();
				}
				m_lst.Add(rect);
			}
		}
		
		public void Draw(Graphics graph)
		{
			if (m_arr != null)
			{
				// Each constructor sets only one of pen and brush, so only one of these two
				// branches runs.
				if (m_pen != null)
				{
					graph.DrawRectangles(m_pen, m_arr);
				}
				if (m_brush != null)
				{
					graph.FillRectangles(m_brush, m_arr);
				}
			}
            
            if (m_lst != null && m_lst.Count > 0)
            {
			    // The list holds boxed Rectangle values, so ToArray must be given the element type
			    // to produce a Rectangle[].
			    Rectangle[] arr = (Rectangle[])m_lst.ToArray(typeof(Rectangle));
			    if (m_pen != null)
			    {
				    graph.DrawRectangles(m_pen, arr);
			    }
			    if (m_brush != null)
			    {
				    graph.FillRectangles(m_brush, arr);
			    }
            }
		}
	}
}
