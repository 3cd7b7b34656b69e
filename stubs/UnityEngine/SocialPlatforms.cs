// Stand-in for the engine's social platform namespace: CrossPromoAssets names it and uses nothing from it.
namespace UnityEngine.SocialPlatforms.Impl
{
}
