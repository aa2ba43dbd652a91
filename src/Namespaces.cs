// Namespaces the scripts' using lines name and that hold nothing of the game's.
namespace Magic.Matrix { }
namespace TorriRo { }
namespace PushNotification { }
namespace PowerUps { }
namespace AssemblyCSharp { }
