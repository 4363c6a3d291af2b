// Stand-in for the namespaces that scPopup.4's using lines name and no type of the game comes from (outside
// libraries that are not here): empty to the game, so that the using lines resolve. A namespace shows in an
// assembly only through a type, so each holds one internal marker.
namespace extOSA { internal static class Marker { } }
namespace extOSA.CORE { internal static class Marker { } }
namespace extOSA.DEBUGGING { internal static class Marker { } }
namespace extOSA.EXAMPLES.SimpleContacts { internal static class Marker { } }
namespace extOSA.EXAMPLES.Common { internal static class Marker { } }
namespace extOSA.EXAMPLES.FancyGrid { internal static class Marker { } }
namespace extOSA.EXAMPLES.FB { internal static class Marker { } }
namespace extOSA.EXAMPLES.HorizontalSnapped { internal static class Marker { } }
namespace extOSA.EXAMPLES.MultiSelect { internal static class Marker { } }
namespace extOSA.EXAMPLES.Variable_Size { internal static class Marker { } }
namespace extOSA.GUI { internal static class Marker { } }
namespace extOSA.MECANIM { internal static class Marker { } }
namespace extOSA.OPTIMIZATION { internal static class Marker { } }
namespace extOSA.SCROLLBAR { internal static class Marker { } }
namespace DesignPatterns { internal static class Marker { } }
namespace FastAES { internal static class Marker { } }
namespace ExtensionMethods { internal static class Marker { } }
