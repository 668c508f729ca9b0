using System;
using System.Drawing;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// A text on the label: a static text, or a variable text, date/time or serial number
	/// filled in at print time.
	/// </summary>
	[Serializable]
	public class LabelTextElement : BasicLabelElement, ILabelTextElement
	{
		#region I. Attributes

		private ContentAlignment alignment = ContentAlignment.TopLeft;
		private bool automaticSizeAdaption;
		private Color backgroundColor;
		private bool circular;
		private uint fieldNumber;
		private string formatString = string.Empty;
		private int formatCulture;
		private LOGFONT logFont = new LOGFONT();
		private uint minSerialNumberDigits;
		private bool mirrored;
		private string text = string.Empty;
		private Color textColor = Color.Black;
		private LabelTextType type = LabelTextType.StaticText;
		private bool wrapText;

		#endregion I. Attributes

		#region II. Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="LabelTextElement"/> class.
		/// </summary>
		public LabelTextElement()
		{
			logFont.lfFaceName = "Arial";
		}

		#endregion II. Constructor

		#region III. Properties

		/// <summary>
		/// Gets or sets the text alignment within the elements size.
		/// </summary>
		public ContentAlignment Alignment
		{
			get { return alignment; }
			set { SetValue(ref alignment, value, PropertyTypeChanged.Alignment); }
		}

		/// <summary>
		/// Gets or sets whether size should be adapted to the text.
		/// </summary>
		public bool AutomaticSizeAdaption
		{
			get { return automaticSizeAdaption; }
			set { SetValue(ref automaticSizeAdaption, value, PropertyTypeChanged.TextSizeAdaption); }
		}

		/// <summary>
		/// Gets or sets the color of the background.
		/// </summary>
		public Color BackgroundColor
		{
			get { return backgroundColor; }
			set { SetValue(ref backgroundColor, value, PropertyTypeChanged.BackgroundColor); }
		}

		/// <summary>
		/// Gets or sets whether the text is printed clockwise circular.
		/// </summary>
		public bool Circular
		{
			get { return circular; }
			set { SetValue(ref circular, value, PropertyTypeChanged.TextCircular); }
		}

		/// <summary>
		/// Gets or sets the number of the variable field.
		/// </summary>
		public uint FieldNumber
		{
			get { return fieldNumber; }
			set { SetValue(ref fieldNumber, value, PropertyTypeChanged.FieldNumber); }
		}

		/// <summary>
		/// Gets or sets format of serial number or date/time printing.
		/// </summary>
		public string FormatString
		{
			get { return formatString; }
			set { SetValue(ref formatString, value, PropertyTypeChanged.FormatString); }
		}

		/// <summary>
		/// Gets or sets the format culture.
		/// </summary>
		public int FormatCulture
		{
			get { return formatCulture; }
			set { SetValue(ref formatCulture, value, PropertyTypeChanged.FormatCulture); }
		}

		/// <summary>
		/// Gets or sets the log font. Setting it always tells of a change, because the fields
		/// of the font in hand may have been changed in place.
		/// </summary>
		public LOGFONT LogFont
		{
			get { return logFont; }
			set
			{
				logFont = value;
				OnChanged(PropertyTypeChanged.Font);
			}
		}

		/// <summary>
		/// Gets or sets the minimum count of serial number digits.
		/// </summary>
		public uint MinSerialNumberDigits
		{
			get { return minSerialNumberDigits; }
			set { SetValue(ref minSerialNumberDigits, value, PropertyTypeChanged.MinSerialNumber); }
		}

		/// <summary>
		/// Gets or sets whether to print mirrored.
		/// </summary>
		public bool Mirrored
		{
			get { return mirrored; }
			set { SetValue(ref mirrored, value, PropertyTypeChanged.TextMirrored); }
		}

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		public string Text
		{
			get { return text; }
			set { SetValue(ref text, value, PropertyTypeChanged.Text); }
		}

		/// <summary>
		/// Gets or sets the color of the text.
		/// </summary>
		public Color TextColor
		{
			get { return textColor; }
			set { SetValue(ref textColor, value, PropertyTypeChanged.TextColor); }
		}

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		public LabelTextType Type
		{
			get { return type; }
			set { SetValue(ref type, value, PropertyTypeChanged.TextType); }
		}

		/// <summary>
		/// Gets or sets whether text is printed with wrap enabled.
		/// </summary>
		public bool WrapText
		{
			get { return wrapText; }
			set { SetValue(ref wrapText, value, PropertyTypeChanged.TextWrapping); }
		}

		#endregion III. Properties
	}
}
