using System;

namespace AltaRex
{
	/// <summary>
	/// An indexed collection of objects shown and edited in an APListBlock (sequences, frames,
	/// tiles, the movie's component stock).
	/// </summary>
	public interface IAPCollection
	{
		/// <summary>
		/// Retrieve the number of objects.
		/// </summary>
		/// <returns></returns>
		int CountObj();

		/// <summary>
		/// Retrieve the object at index i.
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		object GetObj(int i);

		/// <summary>
		/// Delete the object at index i (a fixed collection may do nothing).
		/// </summary>
		/// <param name="i"></param>
		void DeleteObj(int i);

		/// <summary>
		/// Add a new object and retrieve its index, or -1 if the collection can't grow.
		/// </summary>
		/// <returns></returns>
		int AddNewObj();

		/// <summary>
		/// Put an object at index i and retrieve the index where it is.
		/// </summary>
		/// <param name="i"></param>
		/// <param name="obj"></param>
		/// <returns></returns>
		int SetObj(int i, object obj);
	}
}
