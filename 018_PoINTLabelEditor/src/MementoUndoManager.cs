using System;
using System.Collections.Generic;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// A memento undo manager implementation.
	/// </summary>
	internal class MementoUndoManager : IUndoManager, IDisposable
	{
		#region I. Attributes

		private const int maxUndoSteps = 150;

		private Stack<LabelMemento> undoStack;

		private Stack<LabelMemento> redoStack;

		#endregion I. Attributes

		#region II. Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="MementoUndoManager"/> class.
		/// </summary>
		public MementoUndoManager()
		{
			undoStack = new Stack<LabelMemento>();
			redoStack = new Stack<LabelMemento>();
		}

		#endregion II. Constructor

		#region III. Properties

		/// <summary>
		/// Gets a value indicating whether [can undo].
		/// </summary>
		/// <value><c>true</c> if [WHAT can undo]; otherwise, <c>false</c>.
		/// </value>
		public bool CanUndo
		{
			get
			{
				// The top of the undo stack is the current state, so one entry is only the base
				// and can't be undone; at least two are needed.
				if (undoStack.Count <= 1)
					return false;

				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [can redo].
		/// </summary>
		/// <value><c>true</c> if [WHAT can redo]; otherwise, <c>false</c>.
		/// </value>
		public bool CanRedo
		{
			get
			{
				if (redoStack.Count <= 0)
					return false;

				return true;
			}
		}

		#endregion III. Properties

		#region IV. Methods

		/// <summary>
		/// We undo
		/// </summary>
		public void Undo()
		{
			// Moving the top to the redo stack makes the entry below it the current state that
			// Memento returns.
			if (CanUndo)
				redoStack.Push(undoStack.Pop());
		}

		/// <summary>
		/// We redo.
		/// </summary>
		public void Redo()
		{
			if (CanRedo)
				undoStack.Push(redoStack.Pop());
		}

		/// <summary>
		/// Resets this instance.
		/// </summary>
		public void Reset()
		{
			undoStack.Clear();
			redoStack.Clear();
		}

		/// <summary>
		/// Do the change.
		/// </summary>
		public void Do(LabelMemento memento)
		{
			// Trimming waits for 160 entries, not 150, so the array copy runs once every ten
			// changes instead of on every change.
			if (undoStack.Count >= maxUndoSteps + 10)
			{
				LabelMemento[] undoItems = undoStack.ToArray();

				undoStack.Clear();

				// ToArray lists the newest entry first, so pushing indices 148 down to 0 keeps the
				// 149 newest in their order; with the push below the stack holds 150.
				for (int i = maxUndoSteps - 2; i >= 0; i--)
					undoStack.Push(undoItems[i]);
			}
		
			// Dropped entries are not disposed here, unlike in Dispose.
			undoStack.Push(memento);

			// As soon as change was made the
			// Redo will be emptied because the 
			// new changes are the base for more changes now.
			redoStack.Clear();
			// Shrinks the redo stack's storage, which a long series of undos may have grown.
			redoStack.TrimExcess();
		}

		/// <summary>
		/// The actual memento we are based on.
		/// </summary>
		public LabelMemento Memento
		{
			// Throws InvalidOperationException when the undo stack is empty, which is the state
			// after Reset or before the first Do.
			get { return undoStack.Peek(); }
		}

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			// Disposes every stored memento, so none may still be in use after this call.
			while (undoStack.Count > 0)
				undoStack.Pop().Dispose();

			while (redoStack.Count > 0)
				redoStack.Pop().Dispose();
		}
		#endregion IV. Methods
	}
}
