/*
 * Snapshots a label's diameters, description, background color, print preview and element list at
 * construction, for restoring on undo. Dispose releases the snapshot's own preview and picture
 * elements, so the memento should not be used afterwards.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// Memento pattern, used for undo after editing current label
	/// </summary>
	internal class LabelMemento : IDisposable
	{
		#region Constructor

		public LabelMemento (Label label) : this (label, null)
		{
		}

		public LabelMemento (Label label, PropertyChangedEventArgs args)
		{
			outerDiameterInTenthOfMm = label.OuterDiameterInTenthOfMillimeter;
			innerDiameterInTenthOfMm = label.InnerDiameterInTenthOfMillimeter;
			description = label.Description;
			backgroundColor = label.BackgroundColor;
			if (label.PrintPreview != null)
			{
				// The picture bytes are cloned so the snapshot keeps its own byte array,
				// unaffected by later edits to the live label's preview.
				printPreview = new LabelPrintPreview ((byte[]) label.PrintPreview.PictureData.Clone ());
			}
			elementList.AddRange (Label.CopyElementList (label.LabelElements));
			eventArgs = args;
		}

		#endregion

		#region IDisposable Members

		public void Dispose ()
		{
			if (printPreview != null)
			{
				printPreview.Dispose ();
				printPreview = null;
			}
			foreach (ILabelElement element in elementList)
			{
				// Only picture elements are disposed; any other element is simply dropped from the
				// list by the Clear below.
				if (element is LabelPictureElement)
				{
					((LabelPictureElement)element).Dispose ();
				}
			}
			elementList.Clear ();
		}

		#endregion

		#region Properties
		public uint OuterDiameter		{ get { return outerDiameterInTenthOfMm; } }
		public uint InnerDiameter		{ get { return innerDiameterInTenthOfMm; } }
		public String Description		{ get  { return description; } }
		public Color BackgroundColor	{ get {return backgroundColor;} }
		/// <summary>
		/// Each call returns a new array, so callers cannot change the memento's list itself,
		/// though the elements are shared.
		/// </summary>
		public ILabelElement[] LabelElements { get { return elementList.ToArray (); } }
		public LabelPrintPreview PrintPreview	{ get { return printPreview; } }
		#endregion

		#region member variables
		uint outerDiameterInTenthOfMm = 1190;
		uint innerDiameterInTenthOfMm = 210;
		String description;
		Color backgroundColor = new Color();
		List<ILabelElement> elementList = new List<ILabelElement> ();
		LabelPrintPreview printPreview;
		PropertyChangedEventArgs eventArgs;
		#endregion
	}
}
