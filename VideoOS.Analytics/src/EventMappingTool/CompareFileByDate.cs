/*
 * Sorts file paths held as strings by creation time, newest first, for non-generic sorting.
 */
using System;
using System.Collections;
using System.IO;

namespace VideoOS.Analytics.EventMappingTool
{
	public class CompareFileByDate : IComparer
	{
		int IComparer.Compare( object a, object b )
		{
			FileInfo fa = new FileInfo((string)a);
			FileInfo fb = new FileInfo((string)b);
			DateTime aDate = fa.CreationTime;
			DateTime bDate = fb.CreationTime;

			// The arguments are swapped to reverse the order: if a was created after b, the result
			// is negative and a sorts first.
			return DateTime.Compare(bDate, aDate);
		}
	}
}
