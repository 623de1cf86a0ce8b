/*
 * Stand-in for the post-processing package's GraphicsUtils helper (not the package): Destroy
 * destroys the object.
 */
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj != null) Object.DestroyImmediate(obj);
        }
    }
}
