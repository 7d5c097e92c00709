// Stand-in for outside namespaces that the game's files import but use nothing from: Prime31
// (OneSignalClass), SimpleJSON (ContinueGame), Stores (ProfileSingleton, ScoreBookResponse),
// Smart2DSplash.Animation (GameWithFriendsController). A namespace with no type is not seen by
// another assembly, so each holds one internal marker type.
namespace Prime31 { internal static class NamespaceMarker { } }
namespace SimpleJSON { internal static class NamespaceMarker { } }
namespace Stores { internal static class NamespaceMarker { } }
namespace Smart2DSplash.Animation { internal static class NamespaceMarker { } }
