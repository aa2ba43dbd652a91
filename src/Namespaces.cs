// Namespaces the scripts' using lines name and that hold nothing of the game's.
namespace TorriRo { }
namespace PushNotification { }
namespace PowerUps { }
namespace AssemblyCSharp { }
