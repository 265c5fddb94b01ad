using System;

namespace Rss
{
	/// <summary>
	/// A class containing global variables for default parameters
	/// </summary>
	[Serializable]
	public class RssDefault
	{
		/// <summary>
		/// Default for all string parameters
		/// </summary>
		public const String String = "";
		
		/// <summary>
		/// Default for all integer parameters
		/// </summary>
		public const int Int = -1;
		
		/// <summary>
		/// Default for all Single (float) parameters
		/// </summary>
		public const Single Float = Single.MinValue;
		
		/// <summary>
		/// Default for all System.DateTime parameters;
		/// </summary>
		public readonly static DateTime DateTime = System.DateTime.MinValue;
		
		/// <summary>
		/// Default for all System.Uri parameters
		/// </summary>
		public readonly static Uri Uri = new Uri ("gopher://rss-net.sf.net");
		
		/// <summary>
		/// Utility function to return a proper value for a string to avoid exceptions
		/// </summary>
		/// <param name="input">String to check</param>
		/// <returns>Default if string isn't set or input if it is</returns>
		public static String Check (String input)
		{
			// Null becomes the shared default string; any other value, empty included, is returned
			// unchanged.
			if (input == null)
				return RssDefault.String;
			else
				return input;
		}

		/// <summary>
		/// Utility function to return a proper value for an integer to avoid exceptions
		/// </summary>
		/// <param name="input">Integer to check</param>
		/// <returns>Default if integer isn't set or input if it is set</returns>
		public static int Check (System.Int32 input)
		{
			// Every value below -1 collapses to -1, so Check(-5) gives -1 while 0 and up pass
			// through.
			if (input < RssDefault.Int)
				return RssDefault.Int;
			else
				return input;
		}
		
		/// <summary>
		/// Utility function to return a proper value for an URI to avoid exceptions
		/// </summary>
		/// <param name="input">URI to check</param>
		/// <returns>Default if URI isn't set or input if it is set</returns>
		public static Uri Check (Uri input)
		{
			// Null becomes the single shared default Uri instance; non-null values are returned as
			// given.
			if (input == null)
				return RssDefault.Uri;
			else
				return input;
		}
	}
}
