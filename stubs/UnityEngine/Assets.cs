// Stand-in for the game engine's API (UnityEngine): art, text resources and sound. Art is a blank
// placeholder that has a name only; a sound is printed when it plays.
using System;
using System.IO;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.txt beside the program; null where there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return typeof(T) == typeof(TextAsset) && File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = path } as T : null;
        }
    }

    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip { get; set; }

        public void Play()
        {
            Console.WriteLine("Sound: " + clip.name + " playing");
        }

        public void Stop()
        {
            Console.WriteLine("Sound: " + clip.name + " stopped");
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("Sound: " + clip.name);
        }
    }
}
