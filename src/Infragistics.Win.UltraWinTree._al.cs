/*
 * Declares a class-level attribute that stores a component name through its base and reports one
 * fixed, shared list of three product entries for license lookups made through the base type.
 */
using System;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// Lists the products the tree component is licensed with.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	internal sealed class UltraLicenseAttribute: UltraLicenseBaseAttribute
	{
		internal UltraLicenseAttribute( string componentName ) 
			: base( componentName )
		{
		}

		/// <summary>
		/// Static, so it is built once and shared by every instance of the attribute.
		/// </summary>
		private static UltraProductInfoBase[] licensedWithProducts =
		{
			new UltraProductInfo("UltraWinTree", "Infragistics.UltraWinTree.NET", "3501", new Guid("{8339401F-EC75-43ED-8378-8409D686FC48}"), true, 1, 0),
			new UltraProductInfo("UltraWinSuite", "Infragistics.UltraWinSuite.NET", "8101", new Guid("{45D15D75-8828-4224-B4BB-15C6F3144D34}"), true, 1, 0),
			new UltraProductInfo("NetAdvantage Suite", "Infragistics.NET.Advantage", "8401", new Guid("{2353EDA0-6995-4113-807F-9EB2D7E31649}"), true, 1, 0),
		};

		public override UltraProductInfoBase[] GetLicensedWithProducts()
		{
			// Returns the field itself, so every caller gets the same array instance.
			return licensedWithProducts;
		}
	}
}
