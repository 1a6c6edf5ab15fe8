// Stand-in for UnityEngine.Camera, Canvas and CanvasGroup (Unity engine, absent here): Camera.main is the enabled
// camera of an active object tagged MainCamera; it projects orthographically from Screen and orthographicSize,
// centred on its position. Rendering draws nothing; canvases and canvas groups keep their state, and a root canvas
// with a worldCamera is placed in front of it each frame (one canvas unit to a screen pixel).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

        public bool orthographic { get; set; } = true;

        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Scene.objects)
                {
                    if (go.m_Destroyed || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }

        public void Render()
        {
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            Vector2 half = HalfSize();
            return new Vector3(eye.x + (position.x / Screen.width * 2f - 1f) * half.x,
                eye.y + (position.y / Screen.height * 2f - 1f) * half.y, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            Vector2 half = HalfSize();
            return new Vector3(((position.x - eye.x) / half.x + 1f) * 0.5f * Screen.width,
                ((position.y - eye.y) / half.y + 1f) * 0.5f * Screen.height, position.z - eye.z);
        }

        // Half the view's width and height in world units.
        private Vector2 HalfSize()
        {
            return new Vector2(orthographicSize * Screen.width / Screen.height, orthographicSize);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0.3f)), new Vector3(0, 0, 1));
        }
    }

    public sealed class Canvas : Behaviour
    {
        internal static readonly List<Canvas> all = new List<Canvas>();
        private Camera m_WorldCamera;

        public Canvas()
        {
            all.Add(this);
        }

        public Camera worldCamera
        {
            get { return m_WorldCamera; }
            set
            {
                m_WorldCamera = value;
                Place();
            }
        }

        // A root canvas with a camera (Unity's "Screen Space - Camera") sits on the camera's axis, one canvas unit to
        // a screen pixel, the size of the screen: so UI elements have world positions the game can use.
        private void Place()
        {
            if (m_WorldCamera == null || m_Destroyed || gameObject.isAsset) return;
            for (Transform p = transform.parent; p != null; p = p.parent)
            {
                if (p.GetComponent<Canvas>() != null) return;
            }
            float scale = 2f * m_WorldCamera.orthographicSize / Screen.height;
            Vector3 eye = m_WorldCamera.transform.position;
            transform.position = new Vector3(eye.x, eye.y, 0);
            transform.SetLossyScale(new Vector3(scale, scale, scale));
            RectTransform rect = transform as RectTransform;
            if (rect != null) rect.sizeDelta = new Vector2(Screen.width, Screen.height);
        }

        internal static void PlaceAll()
        {
            all.RemoveAll(c => c.m_Destroyed);
            foreach (Canvas canvas in all.ToArray()) canvas.Place();
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
    }
}
