using System;
using System.Globalization;
using System.Resources;

namespace Infragistics.Shared
{
	/// <summary>
	/// Looks up the assembly's strings (strings.resx) by key.
	/// </summary>
	internal sealed class SR
	{
		private static ResourceManager resources = new ResourceManager( "Infragistics.Win.UltraWinTree.strings", typeof( SR ).Assembly );

		private SR()
		{
		}

		/// <summary>
		/// Returns the string for the key, formatted with the arguments when there are any.
		/// </summary>
		public static string GetString( string name, params object[] args )
		{
			string value = resources.GetString( name, CultureInfo.CurrentUICulture );

			if ( null == value || null == args || 0 == args.Length )
				return value;

			return string.Format( CultureInfo.CurrentCulture, value, args );
		}
	}
}
