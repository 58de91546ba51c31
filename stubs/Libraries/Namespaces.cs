// Stand-in for namespaces that the game's files name in using lines only: the engine's navigation
// (UnityEngine.AI) and DOTween's core. A namespace is seen outside its assembly only with a type in it.
namespace UnityEngine.AI
{
    internal static class Namespace
    {
    }
}

namespace DG.Tweening.Core
{
    internal static class Namespace
    {
    }
}

namespace DG.Tweening.Core.Enums
{
    internal static class Namespace
    {
    }
}
