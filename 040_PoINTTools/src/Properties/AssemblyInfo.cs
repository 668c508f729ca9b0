using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("LogViewer.Tests")]
