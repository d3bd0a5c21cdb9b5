using System;
using System.Text.RegularExpressions;
using System.Collections;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Compares strings so that digit runs compare by numeric magnitude. Both arguments must be
	/// non-null strings.
	/// </summary>
	public class StringComparer : System.Collections.IComparer  
	{
		public int Compare( Object x, Object y )  
		{
			string s1 = x as string;
			string s2 = y as string;

			if ( s1.Equals( s2 ) )
			{
				return (0);
			}

			// A crude way of extracting numerics groups from a string:
			string numericGroups = @"(\d+)";

			Regex re = new Regex( numericGroups,
				RegexOptions.Compiled );

			Match m1 = re.Match( s1 );
			Match m2 = re.Match( s2 );

			// When either string has no digits, a plain culture-aware comparison is used.
			if ( !m1.Success || !m2.Success )  // if either string contains no numerics
			{
				// then just return the normal string comparison:
				return s1.CompareTo( s2 );
			}
			else  // they both contain numbers
			{
				// Split the strings into arrays of substrings:
				string [] ssx = re.Split( s1 );
				string [] ssy = re.Split( s2 );

				string numericsX = "";
				for ( Match m = m1; m.Success; m = m.NextMatch() )
				{
					numericsX += m.ToString();
				}

				string numericsY = "";
				for ( Match m = m2; m.Success; m = m.NextMatch() )
				{
					numericsY += m.ToString();
				}

				// Step through the substrings:
				int lesser = ssx.Length;

				if ( ssx.Length > ssy.Length)
				{
					lesser = ssy.Length;
				}

				for ( int j = 0; j < lesser; j++ )
				{
					// When both pieces are empty, which happens around leading or adjacent digits,
					// they are skipped.
					if ( ssx[j].Length > 0 || ssy[j].Length > 0 )
					{
						if ( ssx[j].Length <= 0 )
						{
							return -1;
						}

						if ( ssy[j].Length <= 0 )
						{
							return 1;
						}

						// If we are at a group of numerics:
						if ( numericsX.IndexOf( ssx[j] ) >= 0 && numericsY.IndexOf( ssy[j] ) >= 0 )
						{
							// the shorter string is always less:
							if ( ssx[j].Length == ssy[j].Length )
							{
								return ssx[j].CompareTo( ssy[j] );
							}
							else if ( ssx[j].Length > ssy[j].Length )
							{
								return 1;
							}
							else
							{
								return -1;
							}
						}
						else
						{
							if ( !ssx[j].Equals( ssy[j] ) )
							{
								// Do a normal string comparison:
								return s1.CompareTo( s2 );
							}
						}
					}
				}
			}  // end else both strings contain numerics

			// Reached only when every shared piece matched. Strings that differ only in trailing
			// pieces compare equal.
			return 0;
		}
	} //End of Class.
}//End of Namespace
