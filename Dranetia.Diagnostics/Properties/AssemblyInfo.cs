using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Dranetia.Tests")]
