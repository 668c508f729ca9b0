/*
 * Declares a disposable recorder exposing a source path and recording to a target path.
 */
using System;

namespace Publisher.Tools
{
	internal interface IRecorder : IDisposable
	{
		void Record(string targetPath);
		string SourcePath
		{
			get;
		}
	}
}
