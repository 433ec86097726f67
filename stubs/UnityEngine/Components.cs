// Stand-in for the Unity engine: the built-in components that src/ uses. There is no physics simulation,
// rendering or asset loading; sounds, vibrations, triggers and particles are written to Engine.Log.
namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    // Mass 1; bodies do not move or collide by themselves, only forces change their velocity.
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;

        public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);
        public void AddForce(Vector3 force, ForceMode mode) => velocity = Push(velocity, force, mode);
        public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.rotation * force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity = Push(angularVelocity, torque, mode);

        Vector3 Push(Vector3 v, Vector3 f, ForceMode mode) =>
            isKinematic ? v : v + (mode == ForceMode.Impulse ? f : f * Time.fixedDeltaTime);
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
    }

    public class Collision
    {
        public Collision(GameObject gameObject) => this.gameObject = gameObject;

        public GameObject gameObject { get; }
    }

    public class Animator : Component
    {
        public float speed = 1;

        public void SetTrigger(string name) => Engine.Log.Add($"trigger {name} on {gameObject.name}");
    }

    public class ParticleSystem : Component
    {
        public void Play() => Engine.Log.Add("particles on " + gameObject.name);
    }

    // A portrait screen of 1080 x 1920 pixels seen through a 60-degree vertical field of view.
    public class Camera : Component
    {
        public static Camera main => FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float height = p.z * (float)System.Math.Tan(System.Math.PI / 6), width = height * 1080 / 1920;
            return transform.position + transform.rotation * new Vector3((p.x / 540 - 1) * width, (p.y / 960 - 1) * height, p.z);
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (AudioListener.volume > 0)
            {
                Engine.Log.Add("heard " + clip.name);
            }
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Handheld
    {
        public static void Vibrate() => Engine.Log.Add("felt vibration");
    }
}
