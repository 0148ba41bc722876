// Declarations of the outside namespaces that the game's scripts import and use nothing from.
// A namespace reaches another assembly only through a type, so each holds one internal marker.
namespace ClientCommon { class Imported { } }
namespace Connect { class Imported { } }
namespace Connector { class Imported { } }
namespace DashFire { class Imported { } }
namespace JALVEDOR.Protocol.HTTP { class Imported { } }
namespace IFacebook { class Imported { } }
namespace com.tapjoy { class Imported { } }
namespace MixpanelExtensionMethods { class Imported { } }
