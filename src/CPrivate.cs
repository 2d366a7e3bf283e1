/*
 * Lets the holder of the matching CPrivateAccess token prove identity; CheckPrivate compares by
 * reference.
 */
namespace AltaRex
{
    public class CPrivateAccess
    {
        public CPrivateAccess()
        {
        }
    }

	public class CPrivate
	{
		protected CPrivateAccess m_privateAccess = null;

		public CPrivate()
		{
			m_privateAccess = new CPrivateAccess();
		}

		public bool CheckPrivate(CPrivateAccess id)
		{
			return (m_privateAccess == id);
		}
	}
}
