// Stand-in for the Unity engine's camera: a perspective view along the transform's forward, field
// of view 60 degrees (vertical), aspect Screen.width / Screen.height, with the screen's origin at
// the bottom left. Nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float FieldOfView = 60f;

        /// <summary>The first enabled Camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        static float HalfHeight { get { return (float)System.Math.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad); } }
        static float Aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The pixel the position shows at; z is its distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Rotate(Quaternion.Inverse(transform.rotation), position - transform.position);
            float x = v.x / (v.z * HalfHeight * Aspect), y = v.y / (v.z * HalfHeight);
            return new Vector3((x + 1) * 0.5f * Screen.width, (y + 1) * 0.5f * Screen.height, v.z);
        }

        /// <summary>The ray from the camera through that pixel.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = (position.x / Screen.width * 2 - 1) * HalfHeight * Aspect, y = (position.y / Screen.height * 2 - 1) * HalfHeight;
            return new Ray(transform.position, transform.TransformDirection(new Vector3(x, y, 1)));
        }
    }
}
