using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("LabelEditor")]
