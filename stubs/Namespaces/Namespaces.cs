// Stand-in for the namespaces that scPopup.ShopPurchases' using lines name and no type of the game comes from (outside
// libraries that are not here): empty to the game, so that the using lines resolve. A namespace shows in an
// assembly only through a type, so each holds one internal marker.
namespace DesignPatterns { internal static class Marker { } }
namespace FastAES { internal static class Marker { } }
namespace ExtensionMethods { internal static class Marker { } }
