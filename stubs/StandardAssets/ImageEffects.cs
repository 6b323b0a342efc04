// Stand-in for Unity's Standard Assets image effects: MenuManager and MenuManager2 import the
// namespace and use nothing from it, so it holds no effect.
namespace UnityStandardAssets.ImageEffects
{
    class Imported { }
}
