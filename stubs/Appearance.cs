// Stand-in for the outside base library: appearance settings, their resolved data and the enums
// that the elements use. Written from the tree's own callers; it is not the original library.
using System;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Shared;

namespace Infragistics.Win
{
	/// <summary>
	/// Border styles of an element.
	/// </summary>
	public enum UIElementBorderStyle
	{
		/// <summary>Use the default.</summary>
		Default,
		/// <summary>No border.</summary>
		None,
		/// <summary>Solid line.</summary>
		Solid,
		/// <summary>Dotted line.</summary>
		Dotted,
		/// <summary>Dashed line.</summary>
		Dashed,
		/// <summary>Sunken 3D border.</summary>
		Inset,
		/// <summary>Raised 3D border.</summary>
		Raised,
		/// <summary>Thin sunken border.</summary>
		InsetSoft,
		/// <summary>Thin raised border.</summary>
		RaisedSoft
	}

	/// <summary>
	/// A boolean setting that can be left to its default.
	/// </summary>
	public enum DefaultableBoolean
	{
		/// <summary>Use the default.</summary>
		Default,
		/// <summary>True.</summary>
		True,
		/// <summary>False.</summary>
		False
	}

	/// <summary>
	/// Vertical alignment.
	/// </summary>
	public enum VAlign
	{
		/// <summary>Use the default.</summary>
		Default,
		/// <summary>Top.</summary>
		Top,
		/// <summary>Middle.</summary>
		Middle,
		/// <summary>Bottom.</summary>
		Bottom
	}

	/// <summary>
	/// Horizontal alignment.
	/// </summary>
	public enum HAlign
	{
		/// <summary>Use the default.</summary>
		Default,
		/// <summary>Left.</summary>
		Left,
		/// <summary>Center.</summary>
		Center,
		/// <summary>Right.</summary>
		Right
	}

	/// <summary>
	/// The appearance properties that an element asks to have resolved.
	/// </summary>
	[Flags]
	public enum AppearancePropFlags
	{
		/// <summary>Back color.</summary>
		BackColor = 0x01,
		/// <summary>Fore color.</summary>
		ForeColor = 0x02,
		/// <summary>Border color.</summary>
		BorderColor = 0x04,
		/// <summary>Font settings.</summary>
		FontData = 0x08,
		/// <summary>Horizontal image alignment.</summary>
		ImageHAlign = 0x10,
		/// <summary>Vertical image alignment.</summary>
		ImageVAlign = 0x20,
		/// <summary>Background image.</summary>
		ImageBackground = 0x40,
		/// <summary>Everything that drawing uses.</summary>
		AllRender = 0x7F
	}

	/// <summary>
	/// Ids of the appearance properties, sent in change notifications.
	/// </summary>
	public enum AppearancePropIds
	{
		/// <summary>BackColor.</summary>
		BackColor,
		/// <summary>ForeColor.</summary>
		ForeColor,
		/// <summary>BorderColor.</summary>
		BorderColor,
		/// <summary>Font settings.</summary>
		FontData,
		/// <summary>ImageHAlign.</summary>
		ImageHAlign,
		/// <summary>ImageVAlign.</summary>
		ImageVAlign,
		/// <summary>ImageBackground.</summary>
		ImageBackground
	}

	/// <summary>
	/// Resolved appearance values that an element draws with.
	/// </summary>
	[Serializable]
	public struct AppearanceData
	{
		private Color backColor;
		private Color foreColor;
		private Color borderColor;
		private DefaultableBoolean fontBold;
		private DefaultableBoolean fontItalic;
		private DefaultableBoolean fontUnderline;
		private string fontName;
		private float fontSize;
		private HAlign imageHAlign;
		private VAlign imageVAlign;
		private Image imageBackground;

		/// <summary>Background color.</summary>
		public Color BackColor { get { return this.backColor; } set { this.backColor = value; } }

		/// <summary>Text color.</summary>
		public Color ForeColor { get { return this.foreColor; } set { this.foreColor = value; } }

		/// <summary>Border and line color.</summary>
		public Color BorderColor { get { return this.borderColor; } set { this.borderColor = value; } }

		/// <summary>Bold font.</summary>
		public DefaultableBoolean FontBold { get { return this.fontBold; } set { this.fontBold = value; } }

		/// <summary>Italic font.</summary>
		public DefaultableBoolean FontItalic { get { return this.fontItalic; } set { this.fontItalic = value; } }

		/// <summary>Underlined font.</summary>
		public DefaultableBoolean FontUnderline { get { return this.fontUnderline; } set { this.fontUnderline = value; } }

		/// <summary>Font family name.</summary>
		public string FontName { get { return this.fontName; } set { this.fontName = value; } }

		/// <summary>Font size in points; 0 keeps the base size.</summary>
		public float FontSize { get { return this.fontSize; } set { this.fontSize = value; } }

		/// <summary>Horizontal image alignment.</summary>
		public HAlign ImageHAlign { get { return this.imageHAlign; } set { this.imageHAlign = value; } }

		/// <summary>Vertical image alignment.</summary>
		public VAlign ImageVAlign { get { return this.imageVAlign; } set { this.imageVAlign = value; } }

		/// <summary>Image drawn stretched behind the element.</summary>
		public Image ImageBackground { get { return this.imageBackground; } set { this.imageBackground = value; } }

		/// <summary>
		/// Creates the font that the font settings describe on top of baseFont, or null when no font
		/// setting is made. The caller disposes it.
		/// </summary>
		public Font CreateFont( Font baseFont )
		{
			if ( null == this.fontName && this.fontSize <= 0 &&
				DefaultableBoolean.Default == this.fontBold &&
				DefaultableBoolean.Default == this.fontItalic &&
				DefaultableBoolean.Default == this.fontUnderline )
				return null;

			FontStyle style = baseFont.Style;
			style = Apply( style, FontStyle.Bold, this.fontBold );
			style = Apply( style, FontStyle.Italic, this.fontItalic );
			style = Apply( style, FontStyle.Underline, this.fontUnderline );

			return new Font( null != this.fontName ? this.fontName : baseFont.Name,
				this.fontSize > 0 ? this.fontSize : baseFont.SizeInPoints, style );
		}

		private static FontStyle Apply( FontStyle style, FontStyle flag, DefaultableBoolean setting )
		{
			if ( DefaultableBoolean.True == setting )
				return style | flag;

			if ( DefaultableBoolean.False == setting )
				return style & ~flag;

			return style;
		}
	}

	/// <summary>
	/// A set of appearance settings; unset values are left to whatever is resolved after it.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class Appearance : SubObjectBase
	{
		private AppearanceData data;

		/// <summary>Background color.</summary>
		public Color BackColor
		{
			get { return this.data.BackColor; }
			set { this.data.BackColor = value; this.NotifyPropChange( AppearancePropIds.BackColor ); }
		}

		/// <summary>Text color.</summary>
		public Color ForeColor
		{
			get { return this.data.ForeColor; }
			set { this.data.ForeColor = value; this.NotifyPropChange( AppearancePropIds.ForeColor ); }
		}

		/// <summary>Border and line color.</summary>
		public Color BorderColor
		{
			get { return this.data.BorderColor; }
			set { this.data.BorderColor = value; this.NotifyPropChange( AppearancePropIds.BorderColor ); }
		}

		/// <summary>Bold font.</summary>
		public DefaultableBoolean FontBold
		{
			get { return this.data.FontBold; }
			set { this.data.FontBold = value; this.NotifyPropChange( AppearancePropIds.FontData ); }
		}

		/// <summary>Italic font.</summary>
		public DefaultableBoolean FontItalic
		{
			get { return this.data.FontItalic; }
			set { this.data.FontItalic = value; this.NotifyPropChange( AppearancePropIds.FontData ); }
		}

		/// <summary>Underlined font.</summary>
		public DefaultableBoolean FontUnderline
		{
			get { return this.data.FontUnderline; }
			set { this.data.FontUnderline = value; this.NotifyPropChange( AppearancePropIds.FontData ); }
		}

		/// <summary>Font family name.</summary>
		public string FontName
		{
			get { return this.data.FontName; }
			set { this.data.FontName = value; this.NotifyPropChange( AppearancePropIds.FontData ); }
		}

		/// <summary>Font size in points; 0 keeps the base size.</summary>
		public float FontSize
		{
			get { return this.data.FontSize; }
			set { this.data.FontSize = value; this.NotifyPropChange( AppearancePropIds.FontData ); }
		}

		/// <summary>Horizontal image alignment.</summary>
		public HAlign ImageHAlign
		{
			get { return this.data.ImageHAlign; }
			set { this.data.ImageHAlign = value; this.NotifyPropChange( AppearancePropIds.ImageHAlign ); }
		}

		/// <summary>Vertical image alignment.</summary>
		public VAlign ImageVAlign
		{
			get { return this.data.ImageVAlign; }
			set { this.data.ImageVAlign = value; this.NotifyPropChange( AppearancePropIds.ImageVAlign ); }
		}

		/// <summary>Image drawn stretched behind the element.</summary>
		public Image ImageBackground
		{
			get { return this.data.ImageBackground; }
			set { this.data.ImageBackground = value; this.NotifyPropChange( AppearancePropIds.ImageBackground ); }
		}

		/// <summary>
		/// Copies the values that this appearance sets into data, for each requested property that is
		/// still unset there, and removes the resolved properties from requestedProps.
		/// </summary>
		public void MergeData( ref AppearanceData data, ref AppearancePropFlags requestedProps )
		{
			if ( 0 != ( requestedProps & AppearancePropFlags.BackColor ) && !this.data.BackColor.IsEmpty )
			{
				data.BackColor = this.data.BackColor;
				requestedProps &= ~AppearancePropFlags.BackColor;
			}

			if ( 0 != ( requestedProps & AppearancePropFlags.ForeColor ) && !this.data.ForeColor.IsEmpty )
			{
				data.ForeColor = this.data.ForeColor;
				requestedProps &= ~AppearancePropFlags.ForeColor;
			}

			if ( 0 != ( requestedProps & AppearancePropFlags.BorderColor ) && !this.data.BorderColor.IsEmpty )
			{
				data.BorderColor = this.data.BorderColor;
				requestedProps &= ~AppearancePropFlags.BorderColor;
			}

			// Font settings combine: each one is taken from the first appearance that sets it.
			if ( 0 != ( requestedProps & AppearancePropFlags.FontData ) )
			{
				if ( DefaultableBoolean.Default == data.FontBold )
					data.FontBold = this.data.FontBold;
				if ( DefaultableBoolean.Default == data.FontItalic )
					data.FontItalic = this.data.FontItalic;
				if ( DefaultableBoolean.Default == data.FontUnderline )
					data.FontUnderline = this.data.FontUnderline;
				if ( null == data.FontName )
					data.FontName = this.data.FontName;
				if ( data.FontSize <= 0 )
					data.FontSize = this.data.FontSize;
			}

			if ( 0 != ( requestedProps & AppearancePropFlags.ImageHAlign ) && HAlign.Default != this.data.ImageHAlign )
			{
				data.ImageHAlign = this.data.ImageHAlign;
				requestedProps &= ~AppearancePropFlags.ImageHAlign;
			}

			if ( 0 != ( requestedProps & AppearancePropFlags.ImageVAlign ) && VAlign.Default != this.data.ImageVAlign )
			{
				data.ImageVAlign = this.data.ImageVAlign;
				requestedProps &= ~AppearancePropFlags.ImageVAlign;
			}

			if ( 0 != ( requestedProps & AppearancePropFlags.ImageBackground ) && null != this.data.ImageBackground )
			{
				data.ImageBackground = this.data.ImageBackground;
				requestedProps &= ~AppearancePropFlags.ImageBackground;
			}
		}

		/// <summary>
		/// Takes every value of the source appearance.
		/// </summary>
		public void CopyFrom( Appearance source )
		{
			this.data = source.data;
			this.NotifyPropChange( AppearancePropIds.BackColor );
		}

		/// <summary>
		/// Clears every value.
		/// </summary>
		public void Reset()
		{
			this.CopyFrom( new Appearance() );
		}

		/// <summary>
		/// Returns true when any value is set.
		/// </summary>
		public bool ShouldSerialize()
		{
			return !this.data.Equals( new AppearanceData() );
		}

		/// <summary>
		/// Shows "(Set)" in a property grid when a value is set.
		/// </summary>
		public override string ToString()
		{
			return this.ShouldSerialize() ? "(Set)" : "";
		}
	}
}
