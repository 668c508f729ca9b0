using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("PoINT.ClusterSvc.Tests")]
