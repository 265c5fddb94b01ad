using System;
using System.Collections;

namespace Rss
{
	/// <summary>
	/// Used to collect exceptions.
	/// </summary>
	[Serializable]
	public class ExceptionCollection : CollectionBase
	{
		private Exception lastException;

		/// <summary>
		/// Gets or sets the exception at the specified index.
		/// </summary>
		public Exception this[int index]
		{
			get
			{ 
				return (Exception)List[index];
			}
			set
			{
				List[index] = value;
			}	
		}

		/// <summary>
		/// Adds the exception to the collection.
		/// If the exception has not been added, it returns the index at which the exception was added.
		/// Otherwise, it returns -1.
		/// </summary>
		public int Add(Exception exception)
		{
			// Duplicates are found by message text, not by reference, so two different exceptions
			// with the same message count as one and the second returns -1.
			foreach (Exception e in List)
			{	
				// avoid adding the same exception.
				if (e.Message == exception.Message) return -1;
			}

			// Only set for an exception that was actually added. Insert and the indexer setter
			// skip the message check and leave this unchanged.
			lastException = exception;
			return List.Add(exception);
		}

		/// <summary>
		/// Checks to see if the specified exception is in the collection.
		/// </summary>
		public bool Contains(Exception exception)
		{	
			// Matches by reference, so this can return false for an exception that Add rejected as
			// a duplicate message.
			return List.Contains(exception);
		}

		/// <summary>
		/// Copies the collection into the specified exception array at the specified index.
		/// </summary>
		public void CopyTo(Exception[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Returns the index of the specified collection, otherwise returns -1.
		/// </summary>
		public int IndexOf(Exception exception)
		{
			return List.IndexOf(exception);
		}

		/// <summary>
		/// Inserts the specified exception at the specified index.
		/// </summary>
		public void Insert(int index, Exception exception)
		{	
			List.Insert(index, exception);
		}

		/// <summary>
		/// Removes the specified exception from the collection.
		/// </summary>
		public void Remove(Exception exception)
		{
			List.Remove(exception);
		}

		/// <summary>
		/// Returns the last exception.
		/// </summary>
		public Exception LastException
		{
			get 
			{ 
				return lastException;
			}
		}
	}
}
