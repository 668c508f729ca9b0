using System.Drawing;
using System.Runtime.InteropServices;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// Label text element.
	/// </summary>
	public interface ILabelTextElement
	{
		#region I. Properties

		/// <summary>
		/// Gets or sets the text alignment within the elements size.
		/// </summary>
		ContentAlignment Alignment { get; set; }

		/// <summary>
		/// Gets or sets whether size should be adapted in case that the text would not be fully visible.
		/// </summary>
		bool AutomaticSizeAdaption { get; set; }

		/// <summary>
		/// Gets or sets the color of the background.
		/// </summary>
		Color BackgroundColor { get; set; }

		/// <summary>
		/// Gets or sets wheter text will be printed clockwise circular or not.
		/// </summary>
		bool Circular { get; set; }
		
		/// <summary>
		/// In case of a serial number field the field number refers
		/// to the serial number format. In case of a text label the
		/// field number refers to the list of variable text strings.
		/// </summary>
		uint FieldNumber { get; set; }
		
		/// <summary>
		/// Gets or sets format of serial number or date/time printing.
		/// </summary>
		string FormatString { get; set; }

		/// <summary>
		/// Gets or sets the format culture.
		/// </summary>
		int FormatCulture { get; set; }

		/// <summary>
		/// Gets or sets the log font of the text element.
		/// </summary>
		LOGFONT LogFont { get; set; }

		/// <summary>
		/// Gets or sets the minimum count of serial number valid for
		/// inserting zeros before the number to achieve minimum digits.
		///
		/// If the GS1 was given at SetLabel time the MinSerialnumberDigits
		/// refers to the according AI number.
		/// </summary>
		uint MinSerialNumberDigits { get; set; }
		
		/// <summary>
		/// Gets or sets whether to print mirrored or not.
		/// </summary>
		bool Mirrored { get; set; }
		
		/// <summary>
		/// Originated from the original Text but this one may change at print time.
		/// If variable text is defined this value will instead use the
		/// <see cref="FieldNumber" />th element defined therein as text instead of
		/// this property's value.
		/// </summary>
		string Text { get; set; }
		/// <summary>
		/// Gets or sets the color of the text.
		/// </summary>
		Color TextColor { get; set; }
		
		/// <summary>
		/// Gets the type.
		/// </summary>
		LabelTextType Type { get; set; }

		/// <summary>
		/// Gets or sets whether text should be printed with wrap enabled.
		/// </summary>
		bool WrapText { get; set; }

		#endregion I. Properties
	}
}
