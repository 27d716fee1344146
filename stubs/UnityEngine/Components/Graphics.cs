// Stand-in for Unity's Graphics, GL and StaticBatchingUtility: blits and batching draw nothing;
// GL.GetGPUProjectionMatrix answers as on OpenGL ES (the matrix unchanged).
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }

        public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets)
        {
        }
    }

    public static class GL
    {
        public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture)
        {
            return proj;
        }
    }

    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot)
        {
        }
    }
}
