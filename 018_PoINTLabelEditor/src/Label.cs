using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// A label: its disc's diameters, its background and its elements from the bottom layer to
	/// the top one. Every change is kept as a memento, so it can be undone and redone.
	/// </summary>
	[Serializable]
	public class Label : ILabel, IUndoManager
	{
		#region I. Attributes

		private string description;
		private uint outerDiameterInTenthOfMillimeter = 1190;
		private uint innerDiameterInTenthOfMillimeter = 210;
		private Color backgroundColor;
		private List<ILabelElement> elementList = new List<ILabelElement>();
		private LabelPrintPreview printPreview;
		private int[] attractorsX = new int[0];
		private int[] attractorsY = new int[0];

		[NonSerialized]
		private MementoUndoManager undoManager;

		#endregion I. Attributes

		#region II. Constructor

		/// <summary>
		/// Initializes a new, empty instance of the <see cref="Label"/> class.
		/// </summary>
		/// <param name="description">The label's description.</param>
		public Label(string description)
		{
			this.description = description;
			StartEditing();
		}

		#endregion II. Constructor

		#region III. Properties

		/// <summary>
		/// Label's description.
		/// </summary>
		public string Description
		{
			get { return description; }
			set { SetValue(ref description, value, PropertyTypeChanged.Description); }
		}

		/// <summary>
		/// The label's outer diameter in tenth of millimeter.
		/// </summary>
		public uint OuterDiameterInTenthOfMillimeter
		{
			get { return outerDiameterInTenthOfMillimeter; }
			set { SetValue(ref outerDiameterInTenthOfMillimeter, value, PropertyTypeChanged.OuterDiameter); }
		}

		/// <summary>
		/// The label's inner diameter in tenth of millimeter.
		/// </summary>
		public uint InnerDiameterInTenthOfMillimeter
		{
			get { return innerDiameterInTenthOfMillimeter; }
			set { SetValue(ref innerDiameterInTenthOfMillimeter, value, PropertyTypeChanged.InnerDiameter); }
		}

		/// <summary>
		/// The label's background color.
		/// </summary>
		public Color BackgroundColor
		{
			get { return backgroundColor; }
			set { SetValue(ref backgroundColor, value, PropertyTypeChanged.BackgroundColor); }
		}

		/// <summary>
		/// The elements from the bottom layer to the top one.
		/// </summary>
		public ILabelElement[] LabelElements
		{
			get { return elementList.ToArray(); }
		}

		/// <summary>
		/// Label's print preview. Setting it is no change of the label.
		/// </summary>
		public LabelPrintPreview PrintPreview
		{
			get { return printPreview; }
			set { printPreview = value; }
		}

		/// <summary>
		/// The attractors in X direction. They are not part of the undo history.
		/// </summary>
		public int[] AttractorsX
		{
			get { return attractorsX; }
			set
			{
				attractorsX = value;
				RaiseLabelChanged(this, new PropertyChangedEventArgs(PropertyTypeChanged.AttractorsX));
			}
		}

		/// <summary>
		/// The attractors in Y direction. They are not part of the undo history.
		/// </summary>
		public int[] AttractorsY
		{
			get { return attractorsY; }
			set
			{
				attractorsY = value;
				RaiseLabelChanged(this, new PropertyChangedEventArgs(PropertyTypeChanged.AttractorsY));
			}
		}

		/// <summary>
		/// Whether any element is filled in at print time.
		/// </summary>
		public bool ContainsVariableFields
		{
			get
			{
				foreach (ILabelElement element in elementList)
				{
					ILabelTextElement textElement = element as ILabelTextElement;
					ILabelPictureElement pictureElement = element as ILabelPictureElement;

					if (((textElement != null) && (textElement.Type != LabelTextType.StaticText))
						|| ((pictureElement != null) && (pictureElement.Type == LabelPictureType.Variable)))
					{
						return true;
					}
				}
				return false;
			}
		}

		#endregion III. Properties

		#region IV. Element methods

		/// <summary>
		/// Adds the given label element at the top position.
		/// </summary>
		public void AddElement(ILabelElement newElement)
		{
			InsertElement(newElement, (uint)elementList.Count);
		}

		/// <summary>
		/// Inserts the element at the given layer position.
		/// </summary>
		public void InsertElement(ILabelElement newElement, uint layerNo)
		{
			if ((newElement == null) || (layerNo > elementList.Count))
			{
				throw new LabelEditorException(ErrorCodes.IllegalParameter);
			}
			elementList.Insert((int)layerNo, newElement);
			newElement.Changed += new PropertyChangedEventHandler(RecordChange);
			RecordChange(newElement, new PropertyChangedEventArgs(PropertyTypeChanged.ElementAdded));
		}

		/// <summary>
		/// Removes the given element.
		/// </summary>
		/// <returns><c>true</c> if the element was on the label.</returns>
		public bool RemoveElement(ILabelElement element)
		{
			bool removed = elementList.Remove(element);

			if (removed)
			{
				element.Changed -= new PropertyChangedEventHandler(RecordChange);
				RecordChange(element, new PropertyChangedEventArgs(PropertyTypeChanged.ElementRemoved));
			}
			return removed;
		}

		/// <summary>
		/// Moves an element to a given layer.
		/// </summary>
		public void MoveElementToLayer(ILabelElement element, uint layerNo)
		{
			int index = elementList.IndexOf(element);

			if (index < 0)
			{
				throw new LabelEditorException(ErrorCodes.ElemNotFound);
			}
			if (layerNo >= elementList.Count)
			{
				throw new LabelEditorException(ErrorCodes.IllegalParameter);
			}
			elementList.RemoveAt(index);
			elementList.Insert((int)layerNo, element);
			RecordChange(element, new PropertyChangedEventArgs(PropertyTypeChanged.ElementLayerChanged));
		}

		/// <summary>
		/// Makes a deep copy of the elements, which shares nothing with them, not even the
		/// picture data.
		/// </summary>
		/// <param name="elements">The elements to copy.</param>
		/// <returns>The copies.</returns>
		public static ILabelElement[] CopyElementList(ILabelElement[] elements)
		{
			BinaryFormatter formatter = new BinaryFormatter();

			using (MemoryStream stream = new MemoryStream())
			{
				formatter.Serialize(stream, elements);
				stream.Seek(0, SeekOrigin.Begin);
				return (ILabelElement[])formatter.Deserialize(stream);
			}
		}

		#endregion IV. Element methods

		#region V. Undo

		/// <summary>
		/// Gets a value indicating whether a change can be undone.
		/// </summary>
		bool IUndoManager.CanUndo
		{
			get { return undoManager.CanUndo; }
		}

		/// <summary>
		/// Gets a value indicating whether an undone change can be redone.
		/// </summary>
		bool IUndoManager.CanRedo
		{
			get { return undoManager.CanRedo; }
		}

		/// <summary>
		/// Undoes the last change.
		/// </summary>
		void IUndoManager.Undo()
		{
			if (undoManager.CanUndo)
			{
				undoManager.Undo();
				Restore(undoManager.Memento);
			}
		}

		/// <summary>
		/// Redoes the last undone change.
		/// </summary>
		void IUndoManager.Redo()
		{
			if (undoManager.CanRedo)
			{
				undoManager.Redo();
				Restore(undoManager.Memento);
			}
		}

		/// <summary>
		/// Forgets all changes; the state after the next change is the one undo goes back to.
		/// </summary>
		void IUndoManager.Reset()
		{
			undoManager.Reset();
		}

		/// <summary>
		/// Takes over the state a memento holds, with copies of its elements, so the memento
		/// stays as it is for a later redo or undo.
		/// </summary>
		private void Restore(LabelMemento memento)
		{
			outerDiameterInTenthOfMillimeter = memento.OuterDiameter;
			innerDiameterInTenthOfMillimeter = memento.InnerDiameter;
			description = memento.Description;
			backgroundColor = memento.BackgroundColor;
			printPreview = null;
			if (memento.PrintPreview != null)
			{
				printPreview = new LabelPrintPreview((byte[])memento.PrintPreview.PictureData.Clone());
			}
			foreach (ILabelElement element in elementList)
			{
				element.Changed -= new PropertyChangedEventHandler(RecordChange);
			}
			elementList = new List<ILabelElement>(CopyElementList(memento.LabelElements));
			foreach (ILabelElement element in elementList)
			{
				element.Changed += new PropertyChangedEventHandler(RecordChange);
			}
		}

		/// <summary>
		/// Listens to the elements and keeps the current state as the base of the undo history.
		/// </summary>
		private void StartEditing()
		{
			foreach (ILabelElement element in elementList)
			{
				element.Changed += new PropertyChangedEventHandler(RecordChange);
			}
			undoManager = new MementoUndoManager();
			undoManager.Do(new LabelMemento(this));
		}

		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			StartEditing();
		}

		#endregion V. Undo

		#region VI. Change handling

		private void SetValue<T>(ref T field, T value, PropertyTypeChanged propertyType)
		{
			if (!object.Equals(field, value))
			{
				field = value;
				RecordChange(this, new PropertyChangedEventArgs(propertyType));
			}
		}

		private void RecordChange(object sender, PropertyChangedEventArgs args)
		{
			undoManager.Do(new LabelMemento(this, args));
			RaiseLabelChanged(sender, args);
		}

		private void RaiseLabelChanged(object sender, PropertyChangedEventArgs args)
		{
			if (LabelChanged != null)
			{
				LabelChanged(sender, args);
			}
		}

		/// <summary>
		/// Raised on every change of the label or one of its elements; the sender is the
		/// label or the element.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler LabelChanged;

		#endregion VI. Change handling

		#region VII. IDisposable

		/// <summary>
		/// Disposes the undo history, the pictures and the print preview.
		/// </summary>
		public void Dispose()
		{
			undoManager.Dispose();
			foreach (ILabelElement element in elementList)
			{
				if (element is IDisposable)
				{
					((IDisposable)element).Dispose();
				}
			}
			if (printPreview != null)
			{
				printPreview.Dispose();
			}
		}

		#endregion VII. IDisposable
	}
}
