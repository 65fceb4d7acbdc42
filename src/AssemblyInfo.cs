using System;
using System.Runtime.CompilerServices;

[assembly: CLSCompliant( true )]
[assembly: InternalsVisibleTo( "UltraWinTree.Tests" )]
