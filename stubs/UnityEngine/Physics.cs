// A stand-in for the Unity engine's physics: bodies and colliders, with no collision detection.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse
    }

    /// <summary>
    /// A body with a mass of 1 that gravity pulls down and its velocity moves.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        private Vector3 force;

        /// <summary>
        /// A force acts over the next physics step; an impulse changes the velocity at once.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse)
            {
                velocity += force;
            }
            else
            {
                this.force += force;
            }
        }

        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            AddForce(new Vector3(x, y, z), mode);
        }

        /// <summary>
        /// One physics step: the forces and gravity change the velocity, which moves the object.
        /// </summary>
        internal void Step()
        {
            velocity += force * Time.deltaTime;
            if (useGravity)
            {
                velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
            }
            transform.position += velocity * Time.deltaTime;
            force = new Vector3();
        }
    }

    /// <summary>
    /// Marks an object as something to touch; the host sends the contacts.
    /// </summary>
    public class Collider : Component
    {
    }
}
