using System.Runtime.CompilerServices;

// dllsdk scrambles its blocks with Scrambeling.
[assembly: InternalsVisibleTo("dllsdk")]
