// Stand-ins for namespaces the scripts name only in `using`: the engine's UI and social
// platforms, a JSON helper and the rating prompt's library. Compiled into the game itself.
namespace UnityEngine.UI { }
namespace UnityEngine.SocialPlatforms { }
namespace MiniJSON { }
namespace MIVEFEN.Rater.Implementation { }
namespace MIVEFEN.Rater.Model { }
