// Stand-in for the namespace UnityEngine.SceneManagement (Unity engine, absent here): the code only imports it; the
// one scene is the one the host builds.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
