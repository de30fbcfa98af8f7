// Stand-in for Unity's Camera.ScreenPointToRay: the ray from the near plane through a screen point.
namespace UnityEngine
{
    public partial class Camera
    {
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(pos.x, pos.y, farClipPlane));
            return new Ray(near, far - near);
        }
    }
}
