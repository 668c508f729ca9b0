namespace PoINT.LabelEditor
{
	/// <summary>
	/// The interface an undo manager has to provide.
	/// </summary>
	public interface IUndoManager
	{
		#region I. Properties

		/// <summary>
		/// Gets a value indicating whether we can do undo anything.
		/// </summary>
		/// <value><c>true</c> if this instance can undo; otherwise, <c>false</c>.</value>
		bool CanUndo { get; }

		/// <summary>
		/// Gets a value indicating whether we can do a redo of something.
		/// </summary>
		/// <value><c>true</c> if this instance can redo; otherwise, <c>false</c>.</value>
		bool CanRedo { get; }

		#endregion

		#region II. Public methods

		/// <summary>
		/// Does the undo.
		/// </summary>
		void Undo();

		/// <summary>
		/// Does the redo.
		/// </summary>
		void Redo();

		/// <summary>
		/// We reset this instance.
		/// </summary>
		void Reset();

		#endregion
	}
}
