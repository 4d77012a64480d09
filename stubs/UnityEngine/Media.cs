// A stand-in for the Unity engine's sound and art: nothing is played or drawn.
namespace UnityEngine
{
    /// <summary>
    /// A sound; Play only marks it as played, for the host to show.
    /// </summary>
    public class AudioSource : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    /// <summary>
    /// Draws an object with its own material.
    /// </summary>
    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Material
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// A blank placeholder picture with a name.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }
}
