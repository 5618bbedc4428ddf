// Stand-in for the Unity engine, not the real thing: only the members that the game's scripts
// call, plus what the example needs to do the engine's part. Each engine call that a player would
// notice is reported as a line on standard output, errors on standard error.
using System;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        // Unity would also send Awake here; the example calls it by name, as the scene load does.
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            return new T { gameObject = this };
        }
    }

    public class MonoBehaviour
    {
        public GameObject gameObject;

        public static void Destroy(GameObject obj)
        {
            Console.WriteLine("Destroy: " + obj.name);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            Console.WriteLine("DontDestroyOnLoad: " + target.name);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        // Raised when the game asks to quit, so the host can stop.
        public static event Action quitting;

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            quitting?.Invoke();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Raised after each load, so the host can bring in what the new scene holds.
        public static event Action sceneLoaded;

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex.ToString());
        }

        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("LoadScene: " + sceneName);
            sceneLoaded?.Invoke();
        }
    }
}
