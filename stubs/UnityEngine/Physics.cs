// Stand-in for the Unity engine's Physics: no simulation runs. Raycast tests the ray against the
// enabled box colliders of active objects on the layers of the mask and reports the nearest.
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float nearest = maxDistance;
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    float distance;
                    Vector3 point;
                    if (box.enabled && HitBox(ray, box, out distance, out point) && distance <= nearest)
                    {
                        nearest = distance;
                        hitInfo.m_Collider = box;
                        hitInfo.m_Point = point;
                        hitInfo.m_Distance = distance;
                        found = true;
                    }
                }
            }
            return found;
        }

        /// <summary>Slab test in the box's own space, so its rotation and scale count.</summary>
        private static bool HitBox(Ray ray, BoxCollider box, out float distance, out Vector3 point)
        {
            distance = 0f;
            point = Vector3.zero;
            Transform t = box.transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = box.center - box.size * 0.5f;
            Vector3 max = box.center + box.size * 0.5f;
            float tMin = 0f;
            float tMax = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : (axis == 1 ? o.y : o.z);
                float da = axis == 0 ? d.x : (axis == 1 ? d.y : d.z);
                float mina = axis == 0 ? min.x : (axis == 1 ? min.y : min.z);
                float maxa = axis == 0 ? max.x : (axis == 1 ? max.y : max.z);
                if (Mathf.Abs(da) < 1e-8f)
                {
                    if (oa < mina || oa > maxa)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (mina - oa) / da;
                float t2 = (maxa - oa) / da;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            point = t.TransformPoint(o + d * tMin);
            distance = Vector3.Distance(ray.origin, point);
            return true;
        }
    }
}
