// Stand-in for Unity's UnityEngine.UI namespace, which the scripts name but don't use.
namespace UnityEngine.UI
{
}
