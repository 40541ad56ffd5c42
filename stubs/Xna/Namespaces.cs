// Stand-in for XNA 3.1: the first commit's using lines name these namespaces, of which this project
// calls nothing; a namespace needs a type to exist in an assembly, so each holds an internal marker.
namespace Microsoft.Xna.Framework.Audio { internal static class NamespaceMarker { } }
namespace Microsoft.Xna.Framework.GamerServices { internal static class NamespaceMarker { } }
namespace Microsoft.Xna.Framework.Media { internal static class NamespaceMarker { } }
